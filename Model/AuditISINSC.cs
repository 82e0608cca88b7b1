/*
 * Holds one record of old/new values for a scrip, as public auto-properties with no logic. Every
 * pair is a string, so an unset value is null. DMODDATE is the only DateTime and defaults to
 * DateTime.MinValue.
 */
using System;

namespace Model
{
    public class AuditISINSC
    {
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// Comparing COLD and CNEW members with == is ordinal and case-sensitive, so "abc" and
        /// "ABC" count as different.
        /// </summary>
        public string COLDISINCODE { get; set; }
        public string CNEWISINCODE { get; set; }
        public string COLDISINSERIES { get; set; }
        public string CNEWISINSERIES { get; set; }
        public string COLDISINTYPE { get; set; }
        public string CNEWISINTYPE { get; set; }
        public string COLDISINDEFAULT { get; set; }
        public string CNEWISINDEFAULT { get; set; }
        public string COLDINSTRUMENTTYPE { get; set; }
        public string CNEWINSTRUMENTTYPE { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        public string CMACHINEIP { get; set; }
    }
}
