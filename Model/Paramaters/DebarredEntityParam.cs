/*
 * Carries one debarred-entity record as public auto-properties with no constructor, logic or
 * validation. Every value stays at its type default until a caller assigns it: strings start null,
 * and the four DateTime fields start at DateTime.MinValue.
 */
using System;

namespace Model.Paramaters
{
    /// <summary>DebarredEntityParam: the values DAL and BLL set and read on it.</summary>
    public class DebarredEntityParam
    {
        public string DebarredCode { get; set; }
        public string panNumber { get; set; }
        public string FirmNumber { get; set; }
        public string AccountName { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string address3 { get; set; }
        public string city { get; set; }
        public string pincode { get; set; }
        public string phone1 { get; set; }
        public string phone2 { get; set; }
        /// <summary>
        /// startDate, endDate, orderdate and dateofbirth are non-nullable, so an absent date cannot
        /// be stored as null and reads back as DateTime.MinValue. Nothing here checks that endDate
        /// falls after startDate.
        /// </summary>
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public string reason { get; set; }
        public string debarmentactionby { get; set; }
        public string otherdebarmentactionby { get; set; }
        public string debarredentrybasis { get; set; }
        public string ordersource { get; set; }
        public string orderno { get; set; }
        public DateTime orderdate { get; set; }
        public string penalty { get; set; }
        public string clientcode { get; set; }
        public string bankaccountnumber { get; set; }
        public string registrationnumber { get; set; }
        public DateTime dateofbirth { get; set; }
        public string raisedby { get; set; }
        public string approvedby { get; set; }
        public string remarks { get; set; }
    }
}
