/*
 * Carries one client record of codes, a birth date and two numbers as public auto-properties, and
 * nothing in the class computes or checks them.
 */
using System;

namespace Model
{
    /// <summary>modAgeViolation: the values the BLL sets and reads on it.</summary>
    public class modAgeViolation
    {
        public string CCLIENTCODE { get; set; }
        /// <summary>
        /// DDATEOFBIRTH is a DateTime, so an unset value is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DDATEOFBIRTH { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFIBSTYPE { get; set; }
        public string CGROUPCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CTERMCODE { get; set; }
        public string CBRCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public double NPRODUCTCODE { get; set; }
        public string CMARGINBENEFIT { get; set; }
        /// <summary>
        /// NAGEINYEARS is stored, not derived from DDATEOFBIRTH, and the class never compares the
        /// two.
        /// </summary>
        public double NAGEINYEARS { get; set; }
    }
}
