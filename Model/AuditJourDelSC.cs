/*
 * Holds one deleted-journal record as public auto-properties with no logic. The upper-case header
 * block is followed by per-entry fields with added, modified, posted and deleted stamps, each a
 * non-nullable DateTime paired with a string user.
 */
using System;

namespace Model
{
    public class AuditJourDelSC
    {
        public DateTime DJOURNALDATE { get; set; }
        public string CJOURNALNUMBER { get; set; }
        public string CEXCHANGE { get; set; }
        /// <summary>
        /// NVALLAN is an int here, unlike the double of the same name in AuditJourAddSC, so copying
        /// from that class needs an explicit cast that drops any fraction.
        /// </summary>
        public int NVALLAN { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSPECIAL { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CLASTMODIFIEDBY { get; set; }
        public string CMACHINEIP { get; set; }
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
        /// <summary>
        /// A DeletedOn that was never set reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime DeletedOn { get; set; }
        public string DeletedBy { get; set; }
        public string EntryDescription { get; set; }
        public string VoucherDescription { get; set; }
        /// <summary>
        /// IsUnpost is an int rather than a bool, so any nonzero value can be stored.
        /// </summary>
        public int IsUnpost { get; set; }
    }
}
