/*
 * Declares settable auto-properties for beneficiary master columns on the partial
 * AuditBenMasterSC, which the compiler merges with its other declarations into one class; System
 * is imported for DateTime.
 */
using System;

namespace Model
{
    // The beneficiary master columns that bllAuditAcGeneralDtls._FillBenMaster sets, beside the change fields of ModAudit.cs.
    public partial class AuditBenMasterSC
    {
        public string Cbenifsctname { get; set; }
        public string Cbenifofficer { get; set; }
        public string Cbenifaddress1 { get; set; }
        public string Cbenifaddress2 { get; set; }
        public string Cbenifaddress3 { get; set; }
        public string Cbenifatvatno { get; set; }
        public string Cbenifplace { get; set; }
        public string Cbenifbank { get; set; }
        public string Cbenifbranch { get; set; }
        public string Cbenifacno { get; set; }
        public string Cbenififsccode { get; set; }
        /// <summary>
        /// Until assigned, Nrecno is 0, Dentrydate is DateTime.MinValue and every string is null,
        /// so a reader cannot tell an unset field from one explicitly set to those values.
        /// </summary>
        public int Nrecno { get; set; }
        public DateTime Dentrydate { get; set; }
        public string Cunqbenifsctcode { get; set; }
        public string Cpanno { get; set; }
        public string Ctel { get; set; }
        public string Cmobile { get; set; }
        public string Cemail { get; set; }
        public string Ccreditorcode { get; set; }
        public string Code { get; set; }
        public string Cbenifacname { get; set; }
    }
}
