/*
 * Holds one grid row of a charge definition: codes and description, NMIN, NMAX and NPER as
 * doubles, and nullable EFFDATE and ENDDATE.
 */
using System;

namespace Model
{
    public class getglobalchargesgrid
    {
        /// <summary>
        /// CCHARGECODE and CHARGECODE are distinct properties; setting one leaves the other
        /// unchanged.
        /// </summary>
        public string CCHARGECODE { get; set; }
        public string CHARGECODE { get; set; }
        public string EXTRACHARG { get; set; }
        public string CCHARGEDESC { get; set; }
        public double NMIN { get; set; }
        public double NMAX { get; set; }
        public double NPER { get; set; }
        public string CACPOSTING { get; set; }
        public DateTime? EFFDATE { get; set; }
        public string CDEFAULT { get; set; }
        /// <summary>
        /// CROWID is a string and NROWNUMBER an int, and they are independent.
        /// </summary>
        public string CROWID { get; set; }
        public DateTime? ENDDATE { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
