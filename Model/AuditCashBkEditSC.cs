/*
 * Describes one edited cash or bank voucher for an audit trail. Besides the generic entry fields
 * and the Editedfrom and Editedinto text, it holds the voucher as paired old and new values. The
 * pairs cover date, codes, cheque numbers, totals, reconciliation, print state and maker-checker
 * state. A change is found by comparing each pair; nothing here compares them or keeps them
 * consistent.
 */
using System;

namespace Model
{
    public class AuditCashBkEditSC
    {
        public int Entryno { get; set; }
        public string Voucher { get; set; }
        public string AccountCode { get; set; }
        public string AccountTitle { get; set; }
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
        public DateTime PostedOn { get; set; }
        public string PostedBy { get; set; }
        public string EntryDescription { get; set; }
        public string UserName { get; set; }
        public string Editedfrom { get; set; }
        public string Editedinto { get; set; }
        public string CCASHBANKVOUCHER { get; set; }
        /// <summary>
        /// The old and new dates are non-nullable, so an unset side reads as DateTime.MinValue and
        /// looks like a change when compared with a side that is set.
        /// </summary>
        public DateTime DOLDCASHBANKVOUCHERDATE { get; set; }
        public DateTime DNEWCASHBANKVOUCHERDATE { get; set; }
        public string COLDCASHBANKCODE { get; set; }
        public string CNEWCASHBANKCODE { get; set; }
        public string COLDCLIENTCODE { get; set; }
        public string CNEWCLIENTCODE { get; set; }
        public string COLDEXCHANGE { get; set; }
        public string CNEWEXCHANGE { get; set; }
        public double NOLDPRODUCTCODE { get; set; }
        public double NNEWPRODUCTCODE { get; set; }
        public string COLDBRANCHCODE { get; set; }
        public string CNEWBRANCHCODE { get; set; }
        /// <summary>
        /// String pairs compare ordinally with ==, so null and an empty string count as different,
        /// and so do values that differ only in case or spacing.
        /// </summary>
        public string COLDISSUEDCHEQUENO { get; set; }
        public string CNEWISSUEDCHEQUENO { get; set; }
        /// <summary>
        /// Totals, debits and credits are doubles, so two sides reached by different sums can
        /// differ slightly; for example, 0.1 plus 0.2 against 0.3 makes an exact == report a
        /// change.
        /// </summary>
        public double NOLDVOUCHERTOTAL { get; set; }
        public double NNEWVOUCHERTOTAL { get; set; }
        /// <summary>
        /// Bank reconciliation is an int on both sides, so an unset value reads as 0.
        /// </summary>
        public int NOLDBANKRECO { get; set; }
        public int NNEWBANKRECO { get; set; }
        public string COLDCHEQUEPRINTED { get; set; }
        public string CNEWCHEQUEPRINTED { get; set; }
        public string COLDVOUCHERDRCR { get; set; }
        public string CNEWVOUCHERDRCR { get; set; }
        public double NOLDVOUCHERDEBIT { get; set; }
        public double NNEWVOUCHERDEBIT { get; set; }
        public double NOLDVOUCHERCREDIT { get; set; }
        public double NNEWVOUCHERCREDIT { get; set; }
        public string COLDCLIENTBANKCODE { get; set; }
        public string CNEWCLIENTBANKCODE { get; set; }
        public string COLDBANKACCOUNTNUMBER { get; set; }
        public string CNEWBANKACCOUNTNUMBER { get; set; }
        public string COLDRECEIVEDCHQNO { get; set; }
        public string CNEWRECEIVEDCHQNO { get; set; }
        public double NOLDCASHBANKTYPE { get; set; }
        public double NNEWCASHBANKTYPE { get; set; }
        public string COLDMAKERCHEQUER { get; set; }
        public string CNEWMAKERCHEQUER { get; set; }
        public string COLDENTRYPASSED { get; set; }
        public string CNEWENTRYPASSED { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public string CMACHINEIP { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
    }
}
