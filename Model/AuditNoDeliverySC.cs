/*
 * Holds one record as public auto-properties with no logic. Account and scrip identifiers sit
 * alongside old/new pairs for a string value and three DateTime values. Three separate
 * modification timestamps are also kept: DUMODDATE, DDPMODDATE and DMODDATE.
 */
using System;

namespace Model
{
    public class AuditNoDeliverySC
    {
        public string CACCCATEGORY { get; set; }
        /// <summary>
        /// DUMODDATE, DDPMODDATE and DMODDATE are independent and unset ones read
        /// DateTime.MinValue. CACCODE and CACCOUNTCODE are likewise distinct strings.
        /// </summary>
        public DateTime DUMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        public string CMACHINEIP { get; set; }
        public string CACCODE { get; set; }
        public string CACCOUNTCODE { get; set; }
        public string CACCNAME { get; set; }
        public DateTime DDPMODDATE { get; set; }
        public string CACCBRANCH { get; set; }
        public string CAOFCODE { get; set; }
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPE { get; set; }
        public double NSETTLEMENT { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string COLDNODELIVERY { get; set; }
        public string CNEWNODELIVERY { get; set; }
        public DateTime DOLDLDATETIME { get; set; }
        public DateTime DNEWLDATETIME { get; set; }
        /// <summary>
        /// Nothing enforces that a start date precedes its matching end date in either the old or
        /// new pair.
        /// </summary>
        public DateTime DOLDNDSTARTDATE { get; set; }
        public DateTime DNEWNDSTARTDATE { get; set; }
        public DateTime DOLDNDENDDATE { get; set; }
        public DateTime DNEWNDENDDATE { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public DateTime DMODDATE { get; set; }
    }
}
