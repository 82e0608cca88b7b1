/*
 * Holds one journal record with no logic. An upper-case header block (numbers, dates, codes) comes
 * first, followed by per-entry members: entry number, voucher, account, debit, credit and who and
 * when.
 */
using System;

namespace Model
{
    public class AuditJourAddSC
    {
        public string JVNUMBER { get; set; }
        public DateTime VOUCHERDATE { get; set; }
        public DateTime ENTRYDATE { get; set; }
        public string BRANCHCODE { get; set; }
        public string JOURNALTYPE { get; set; }
        public string EXCHANGE { get; set; }
        public string MODIFIEDBY { get; set; }
        /// <summary>
        /// NVALLAN is a double here, while AuditJourDelSC declares its NVALLAN as int.
        /// </summary>
        public double NVALLAN { get; set; }
        public string BOOKTYPE { get; set; }
        public string CENTRYPASSED { get; set; }
        public string CJVPOS { get; set; }
        public string CMAKERCHEQUER { get; set; }
        public int NSUBPRODUCTCODE { get; set; }
        public int Entryno { get; set; }
        public string Voucher { get; set; }
        public string AccountCode { get; set; }
        public string AccountTitle { get; set; }
        /// <summary>
        /// Debit and Credit are decimal, and nothing requires either to be zero or both to balance.
        /// </summary>
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        /// <summary>
        /// EntryDate is distinct from ENTRYDATE above, and ModifiedBy from MODIFIEDBY, because C#
        /// is case-sensitive. Each must be set on its own.
        /// </summary>
        public DateTime EntryDate { get; set; }
        public DateTime AddedOn { get; set; }
        public string AddedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
        public string ModifiedBy { get; set; }
        public string EntryDescription { get; set; }
        public string VoucherDescription { get; set; }
    }
}
