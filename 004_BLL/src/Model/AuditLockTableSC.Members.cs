using System;

namespace Model
{
    // The lock table columns that bllAuditAcGeneralDtls._FillLockTable sets, beside the change fields of ModAudit.cs.
    public partial class AuditLockTableSC
    {
        public byte[] Auttime { get; set; }
        public DateTime Ddate { get; set; }
        public string Cacode { get; set; }
        public string Cacname { get; set; }
        public int BootStatus { get; set; }
        public int Cleankstatus { get; set; }
    }
}
