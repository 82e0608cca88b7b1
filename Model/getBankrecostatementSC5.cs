/*
 * Holds the same members as getBankrecostatementSC4 as settable properties, differing only in that
 * VALUEDATE is nullable and declared last.
 */
using System;

namespace Model
{
    public class getBankrecostatementSC5
    {
        public DateTime? TRANDATE { get; set; }
        public string DTRANDATE { get; set; }
        public string CPARTICULARS { get; set; }
        public string CCHEQUENO { get; set; }
        public long NENTRYNUMBER { get; set; }
        /// <summary>
        /// NDEBITAMOUNT and NCREDITAMOUNT are non-nullable doubles that default to 0.
        /// </summary>
        public double NDEBITAMOUNT { get; set; }
        public string CDEPOSITBRANCH { get; set; }
        public string DVALUEDATE { get; set; }
        public double NCREDITAMOUNT { get; set; }
        public string CUTRNUMBER { get; set; }
        public DateTime? VALUEDATE { get; set; }
    }
}
