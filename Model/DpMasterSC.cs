/*
 * Holds one depository master row: names, address, contacts, firm and internal codes, status
 * strings and a few numeric fields. Every member is an auto-property with no checks.
 */
namespace Model
{
    public class DpMasterSC
    {
        public string Depository { get; set; }
        public string DepositoryName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        /// <summary>
        /// PinCode, NROWNUMBER, lsref, mainaccno and aadhaarNumber are ints that read 0 until set.
        /// </summary>
        public int PinCode { get; set; }
        public string State { get; set; }
        public string FirmNumber { get; set; }
        public string InternalCode { get; set; }
        public string DpCode { get; set; }
        public string ContactPerson1 { get; set; }
        public string ContactPerson2 { get; set; }
        public string OfficeTelephone1 { get; set; }
        public string OfficeTelephone2 { get; set; }
        public string OfficeTelephone3 { get; set; }
        public string Fax { get; set; }
        public string Mobile { get; set; }
        public string Pager { get; set; }
        public int NROWNUMBER { get; set; }
        public string Membership { get; set; }
        public string Defaulter { get; set; }
        public string Fareflect { get; set; }
        public string CODE { get; set; }
        public int lsref { get; set; }
        public int mainaccno { get; set; }
        public int aadhaarNumber { get; set; }
        public string aadhaarename { get; set; }
        /// <summary>
        /// depository and dpcode differ from Depository and DpCode only by case. C# treats them as
        /// separate properties, so each pair must be set on its own.
        /// </summary>
        public string depository { get; set; }
        public string dpcode { get; set; }
        public string desc1 { get; set; }
    }
}
