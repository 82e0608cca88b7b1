/*
 * Holds one debarment record: the party's names, address and PAN, the debarment period, the order
 * details, and the users who raised and approved it.
 */
using System;

namespace Model
{
    public class DebarredEnitity
    {
        public string FirmNumber { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string AccountName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public string PinCode { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        /// <summary>
        /// StartDate, EndDate, orderdate and dateofbirth are non-nullable DateTime. An unknown date
        /// reads DateTime.MinValue, so test for that value rather than null. Nothing here requires
        /// StartDate to come before EndDate.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string PANNumber { get; set; }
        public string Reason { get; set; }
        /// <summary>
        /// NROWNUMBER is an int that starts at 0, and the class never assigns it itself.
        /// </summary>
        public int NROWNUMBER { get; set; }
        public string DebarredCode { get; set; }
        public string debarmentactionby { get; set; }
        public string otherdebarmentactionby { get; set; }
        public string debarredentrybasis { get; set; }
        public string ordersource { get; set; }
        public string orderno { get; set; }
        public DateTime orderdate { get; set; }
        /// <summary>
        /// penalty is held as a string, so a caller must parse any amount.
        /// </summary>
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
