/*
 * Holds one state-lookup record as public auto-properties with no logic. There are old/new pairs
 * for three values plus identifying and audit members. Nstateno, Cstatecode and Cstatename form a
 * separate trailing block that is not tied to CSTATE.
 */
using System;

namespace Model
{
    public class AuditStateLookupSC
    {
        public string CSTATE { get; set; }
        public string CCOUNTRY { get; set; }
        public string COLDSTAMPSTATE { get; set; }
        public string CNEWSTAMPSTATE { get; set; }
        public string COLDNCDXSTATECODE { get; set; }
        public string CNEWNCDXSTATECODE { get; set; }
        /// <summary>
        /// NOLDSERVICETAX and NNEWSERVICETAX are doubles, and both read 0 when unset.
        /// </summary>
        public double NOLDSERVICETAX { get; set; }
        public double NNEWSERVICETAX { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        public string CMACHINEIP { get; set; }
        /// <summary>
        /// Nstateno is an int and defaults to 0.
        /// </summary>
        public int Nstateno { get; set; }
        public string Cstatecode { get; set; }
        public string Cstatename { get; set; }
    }
}
