/*
 * Describes one added cash or bank voucher entry for an audit view. It holds both the upper-case
 * voucher columns and a second set of entry fields, and each is set independently.
 */
using System;

namespace Model
{
    public class AuditCashBkAddSC
    {
        public DateTime DVOUCHERDT { get; set; }
        public string CVOUCHERNO { get; set; }
        public string CBANKCODE { get; set; }
        public string CEXCHANGE { get; set; }
        public string CBRANCHCODE { get; set; }
        public double NPRODUCTCODE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CCRDR { get; set; }
        /// <summary>
        /// NDEBIT and NCREDIT are doubles while Debit and Credit below are decimals. C# needs an
        /// explicit cast between the two types, and a double such as 0.1 has no exact decimal form.
        /// </summary>
        public double NDEBIT { get; set; }
        public double NCREDIT { get; set; }
        public string CCLIENTBANKNAME { get; set; }
        public string CACNUMBER { get; set; }
        public string CCHEQUENUMBER { get; set; }
        public string CDESCRIPTION1 { get; set; }
        public string CDESCRIPTION2 { get; set; }
        public string CDESCRIPTION3 { get; set; }
        public string CDESCRIPTION4 { get; set; }
        public string CRECEIVEDBRANCHCODE { get; set; }
        public double NIMPORTFROM { get; set; }
        public DateTime DENTRYDATE { get; set; }
        public string COPERATOR { get; set; }
        public double NCASHBANKTYPE { get; set; }
        public int Entryno { get; set; }
        public string Voucher { get; set; }
        public string AccountCode { get; set; }
        public string AccountTitle { get; set; }
        /// <summary>
        /// EntryDate and EntryDate2 are non-nullable, so unset values read as DateTime.MinValue;
        /// EntryDate3 is text with no tie to them.
        /// </summary>
        public DateTime EntryDate { get; set; }
        public DateTime EntryDate2 { get; set; }
        public string EntryDate3 { get; set; }
        public string ReferenceNo { get; set; }
        public decimal Credit { get; set; }
        public decimal Debit { get; set; }
        public DateTime AddedOn { get; set; }
        public string AddedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
        public string ModifiedBy { get; set; }
        public string EntryDescription { get; set; }
        public string UserName { get; set; }
    }
}
