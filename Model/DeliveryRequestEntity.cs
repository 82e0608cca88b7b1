/*
 * Holds one delivery request row: token, date, client and scrip, available and requested
 * quantities, market values, two pairs of depository code and id, and status fields.
 */
using System;

namespace Model
{
    /// <summary>DeliveryRequestEntity: the values DAL and BLL set and read on it.</summary>
    public class DeliveryRequestEntity
    {
        public string CombineDP { get; set; }
        public int TokenNo { get; set; }
        public DateTime TransactionDate { get; set; }
        public string ClientCode { get; set; }
        public string ScripCode { get; set; }
        /// <summary>
        /// AvailableQty is an int while RequestQty is a double, so comparing them widens the int to
        /// double.
        /// </summary>
        public int AvailableQty { get; set; }
        public double RequestQty { get; set; }
        public double MarketRate { get; set; }
        /// <summary>
        /// dpcode and dpid are separate from CLDPCode and CLDPID, so setting one pair leaves the
        /// other pair unchanged.
        /// </summary>
        public string dpcode { get; set; }
        public string dpid { get; set; }
        public string Remark { get; set; }
        public string Status { get; set; }
        public string ActiveFlag { get; set; }
        public string ScripName { get; set; }
        public int ProductCode { get; set; }
        public double NewMarketValue { get; set; }
        public string CLDPCode { get; set; }
        public string CLDPID { get; set; }
    }
}
