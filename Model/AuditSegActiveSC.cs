/*
 * Holds one client-segment record as public auto-properties with no logic. Old/new pairs cover the
 * activation value, agreement and closure dates, the reason text and a flag. Module, action,
 * machine, time and user follow. A further block of single values holds period, count, bill,
 * balance, tag, contract and branch details.
 */
using System;

namespace Model
{
    public class AuditSegActiveSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CEXCHANGE { get; set; }
        public string CSEGMENT { get; set; }
        /// <summary>
        /// COLDACTIVATION and CNEWACTIVATION are strings, so a change check compares text exactly
        /// and is case-sensitive.
        /// </summary>
        public string COLDACTIVATION { get; set; }
        public string CNEWACTIVATION { get; set; }
        public DateTime DOLDAGREEMENTDATE { get; set; }
        public DateTime DNEWAGREEMENTDATE { get; set; }
        public DateTime DOLDCLOSUREDATE { get; set; }
        public DateTime DNEWCLOSUREDATE { get; set; }
        public string COLDREASONFORACTDEACT { get; set; }
        public string CNEWREASONFORACTDEACT { get; set; }
        public string COLDODINDIETFLAG { get; set; }
        public string CNEWODINDIETFLAG { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public string CMACHINEIP { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        public string CACTIVETYPE { get; set; }
        /// <summary>
        /// Period and Count are strings, so Count must be parsed before use as a number.
        /// </summary>
        public string Period { get; set; }
        public string Count { get; set; }
        /// <summary>
        /// CBILLNUMBER and CBILLNO are separate properties and are never kept in step.
        /// </summary>
        public string CBILLNUMBER { get; set; }
        public DateTime DBILLDATE { get; set; }
        /// <summary>
        /// NDRCBALANCE and NCRCBALANCE are strings despite their N prefix, and BTAGCREDIT and
        /// BTAGDEBIT are strings rather than bools, so callers go by the declared type.
        /// </summary>
        public string NDRCBALANCE { get; set; }
        public string BTAGCREDIT { get; set; }
        public string CDRTAGBY { get; set; }
        public DateTime DDRTAGDATETIME { get; set; }
        public string NCRCBALANCE { get; set; }
        public string BTAGDEBIT { get; set; }
        public string CCRTAGBY { get; set; }
        public DateTime DCRTAGDATETIME { get; set; }
        public string CCONTRACTTYPE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CBENCHCODE { get; set; }
        public string CBILLTYPE { get; set; }
        public string CBILLNO { get; set; }
    }
}
