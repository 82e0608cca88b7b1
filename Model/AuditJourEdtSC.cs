/*
 * Holds one journal-edit record with no logic. The upper-case block records old/new pairs for
 * exchange, product, account, date, four description lines, the debit/credit marker, voucher
 * amounts and journal type. A per-entry block follows with decimal Debit and Credit and audit
 * stamps. Editedfrom and Editedinto close the record as plain strings. Because nothing links the
 * blocks, the per-entry values and the NOLD/NNEW voucher amounts can disagree.
 */
using System;

namespace Model
{
    public class AuditJourEdtSC
    {
        public string CJOURNALNUMBER { get; set; }
        public string COLDEXCHANGE { get; set; }
        public string CNEWEXCHANGE { get; set; }
        public double NOLDPRODUCTCODE { get; set; }
        public double NNEWPRODUCTCODE { get; set; }
        public string COLDACCOUNTCODE { get; set; }
        public string CNEWACCOUNTCODE { get; set; }
        public DateTime DOLDJOURNALDATE { get; set; }
        public DateTime DNEWJOURNALDATE { get; set; }
        /// <summary>
        /// Four description lines are kept as separate old/new pairs; a change to any one line
        /// shows only in its own pair.
        /// </summary>
        public string COLDJOURNALDESCRIPTION1 { get; set; }
        public string CNEWJOURNALDESCRIPTION1 { get; set; }
        public string COLDJOURNALDESCRIPTION2 { get; set; }
        public string CNEWJOURNALDESCRIPTION2 { get; set; }
        public string COLDJOURNALDESCRIPTION3 { get; set; }
        public string CNEWJOURNALDESCRIPTION3 { get; set; }
        public string COLDJOURNALDESCRIPTION4 { get; set; }
        public string CNEWJOURNALDESCRIPTION4 { get; set; }
        public string COLDJOURNALDRCR { get; set; }
        public string CNEWJOURNALDRCR { get; set; }
        /// <summary>
        /// These voucher amounts are doubles while Debit and Credit below are decimals. Converting
        /// between them needs an explicit cast, and double cannot hold 0.1 exactly.
        /// </summary>
        public double NOLDVOUCHERCREDIT { get; set; }
        public double NNEWVOUCHERCREDIT { get; set; }
        public double NOLDVOUCHERDEBIT { get; set; }
        public double NNEWVOUCHERDEBIT { get; set; }
        public double NOLDJOURNALTYPE { get; set; }
        public double NNEWJOURNALTYPE { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public string CMACHINEIP { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        public int Entryno { get; set; }
        public string Voucher { get; set; }
        public string AccountCode { get; set; }
        public string AccountTitle { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public DateTime EntryDate { get; set; }
        public DateTime AddedOn { get; set; }
        public string AddedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime PostedOn { get; set; }
        public string PostedBy { get; set; }
        public string EntryDescription { get; set; }
        public string VoucherDescription { get; set; }
        /// <summary>
        /// Editedfrom and Editedinto are free strings with no tie to the typed pairs above.
        /// </summary>
        public string Editedfrom { get; set; }
        public string Editedinto { get; set; }
    }
}
