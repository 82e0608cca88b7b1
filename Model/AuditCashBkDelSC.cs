/*
 * Describes one deleted cash or bank voucher entry for an audit trail. It holds the entry's
 * identity and amounts, who added, changed, deleted and posted it and when, and the voucher's
 * account, cheque and description fields.
 */
using System;

namespace Model
{
    public class AuditCashBkDelSC
    {
        public int Entryno { get; set; }
        public string Voucher { get; set; }
        public string AccountCode { get; set; }
        public string AccountTitle { get; set; }
        public DateTime EntryDate { get; set; }
        public DateTime EntryDate2 { get; set; }
        public string EntryDate3 { get; set; }
        public string ReferenceNo { get; set; }
        /// <summary>
        /// Credit and Debit are decimals while NVOUCHERCREDIT is a double, so moving a value
        /// between them needs an explicit cast.
        /// </summary>
        public decimal Credit { get; set; }
        public decimal Debit { get; set; }
        public DateTime AddedOn { get; set; }
        public string AddedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
        public string ModifiedBy { get; set; }
        /// <summary>
        /// All the stamp dates are non-nullable DateTime, so an action that never happened reads as
        /// DateTime.MinValue, not null.
        /// </summary>
        public DateTime DeletedOn { get; set; }
        public string DeletedBy { get; set; }
        public DateTime PostedOn { get; set; }
        public string PostedBy { get; set; }
        public string EntryDescription { get; set; }
        public string UserName { get; set; }
        public string CCASHBANKVOUCHER { get; set; }
        public string CACCOUNTCODE { get; set; }
        public DateTime DVOUCHERDATE { get; set; }
        public double NVOUCHERCREDIT { get; set; }
        public string CVOUCHERDRCR { get; set; }
        public double NVOUCHERORDER { get; set; }
        public string CRECEIVEDCHQNO { get; set; }
        public string CPREVYEAR { get; set; }
        public string CBANKCODE { get; set; }
        public string CACNUMBER { get; set; }
        public string CDESCRIPTION1 { get; set; }
        public string CDESCRIPTION2 { get; set; }
        public string CDESCRIPTION3 { get; set; }
        public string CDESCRIPTION4 { get; set; }
        public string CMAKERCHEQUER { get; set; }
        public string CENTRYPASSED { get; set; }
        public string CSTATUSFLAG { get; set; }
        public double NCASHBANKTYPE { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        /// <summary>
        /// The machine IP is plain text with no format check.
        /// </summary>
        public string CMACHINEIP { get; set; }
    }
}
