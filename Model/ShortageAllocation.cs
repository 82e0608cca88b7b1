/*
 * A wide row of auto-properties with no logic, mixing int quantities, text codes and one DateTime.
 * Totals and mismatch values are stored rather than derived, so whoever fills the object must keep
 * them consistent.
 */
using System;

namespace Model
{
    /// <summary>ShortageAllocation: the values the BLL sets and reads on it.</summary>
    public class ShortageAllocation
    {
        public string cScripcode { get; set; }
        public string cExchcode { get; set; }
        public string BookType { get; set; }
        public string cBooktypecode { get; set; }
        /// <summary>
        /// An int. Copying from a long such as SettelmentParam.invallan overflows above
        /// int.MaxValue, and copying from the text ShortageDeliveryEntity.Settlement needs parsing.
        /// </summary>
        public int nVallan { get; set; }
        public string ScripName { get; set; }
        public int ProductCode { get; set; }
        public int nIntSell { get; set; }
        public int nMarketsell { get; set; }
        public string cOperation { get; set; }
        public string cBsedownloadcode { get; set; }
        public string cNsesymbol { get; set; }
        public string cNseseries { get; set; }
        public string cClientcode { get; set; }
        public string ClientName { get; set; }
        public int nIntBuy { get; set; }
        public int nMarketBuy { get; set; }
        /// <summary>
        /// Several values appear twice under different names or casing, such as FAMILY and Family,
        /// DEALERCODE and DealerCode, or CTEAMLEADER and TeamLeader. Each is a separate property,
        /// so filling one leaves its twin null.
        /// </summary>
        public string CTERMCODE { get; set; }
        public string FAMILY { get; set; }
        public string BranchCode { get; set; }
        public string SUBFAMILY { get; set; }
        public string DEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string LASClient { get; set; }
        public string IsinCode { get; set; }
        public string Family { get; set; }
        public string SubFamily { get; set; }
        public string DealerCode { get; set; }
        public string TeamLeader { get; set; }
        public string IntroducerCode { get; set; }
        public string RelationShipCode { get; set; }
        public string Mobile { get; set; }
        public string Indicator { get; set; }
        public string Value { get; set; }
        public string STDNo { get; set; }
        public string TEL1 { get; set; }
        public string TEL2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string BuySell { get; set; }
        public string PowerOfAttorney { get; set; }
        public string SMSMessage { get; set; }
        public int DeliveryQty { get; set; }
        public int InwardP { get; set; }
        public int InwardD { get; set; }
        /// <summary>
        /// TotalIn is a stored int, not a sum. With InwardP at 10 and InwardD at 5, TotalIn stays 0
        /// until it is assigned 15, and TotalOut follows the same rule.
        /// </summary>
        public int TotalIn { get; set; }
        public int OutwardP { get; set; }
        public int OutwardD { get; set; }
        public int TotalOut { get; set; }
        /// <summary>
        /// Likewise stored. Nothing recomputes MisMatch when DeliveryQty or the in and out values
        /// change.
        /// </summary>
        public int MisMatch { get; set; }
        public string cBsecode { get; set; }
        public string CODE { get; set; }
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string FIBSTYPE { get; set; }
        public string BRCODE { get; set; }
        public string SUBCODE { get; set; }
        public string GROUPCODE { get; set; }
        public string CRESTRICT { get; set; }
        public int NSTOCKEXCHANGE { get; set; }
        public string CINVESTORGROUP { get; set; }
        public string CCURDEALERCODE { get; set; }
        /// <summary>
        /// Not nullable, so an unset value reads DateTime.MinValue rather than null.
        /// </summary>
        public DateTime tdPayoutDate { get; set; }
    }
}
