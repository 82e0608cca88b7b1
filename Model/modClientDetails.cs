/*
 * Gathers one client's profile, turnover and contact values into auto-properties with no logic.
 * Strings start as null, the doubles start at zero and the date starts at DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>modClientDetails: the values the BLL sets and reads on it.</summary>
    public class modClientDetails
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CADDRESS { get; set; }
        public string CPANNUMBER { get; set; }
        public string CINSTITUTE { get; set; }
        public string CUCCCATEGORY { get; set; }
        public string CDPNAME { get; set; }
        public string CDEMATACCOUNT { get; set; }
        public string CBANKNAME { get; set; }
        public string CBANKACNUMBER { get; set; }
        /// <summary>
        /// Because it is a non-nullable DateTime, an unset business date cannot be told apart from
        /// a real DateTime.MinValue.
        /// </summary>
        public DateTime DBUSINESSDATE { get; set; }
        public double NSAUDATURN { get; set; }
        public double NFOSAUDATURN { get; set; }
        /// <summary>
        /// Stored on its own: nothing here adds NSAUDATURN and NFOSAUDATURN to produce it, so
        /// keeping the three consistent is up to whoever sets them.
        /// </summary>
        public double NTOTALTURN { get; set; }
        public string CRISKPROFILE { get; set; }
        public double NINCOME { get; set; }
        public double NNETWORTH { get; set; }
        public string CEMAILADDRESS { get; set; }
        public string CSTATUS { get; set; }
        public string CPOWEROFATTORNEY { get; set; }
    }
}
