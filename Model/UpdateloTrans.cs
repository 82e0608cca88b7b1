/*
 * Holds one row of instrument and trade values as plain auto-properties with no logic or
 * validation. Every value is whatever the caller assigns, and unset members keep the language
 * defaults.
 */
using System;

namespace Model
{
    /// <summary>UpdateloTrans: the values the BLL sets and reads on it.</summary>
    public class UpdateloTrans
    {
        public long NTRANSACTIONNO { get; set; }
        public long NSUBTRANSNO { get; set; }
        public string CEXCHCODE { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CSCRIPCODE { get; set; }
        public long NMULTIPLIER { get; set; }
        public string CINSTRUTYP { get; set; }
        public long NBASEUNIT { get; set; }
        public string CUNITOFMEASUREMENT { get; set; }
        public string CUNITOFTRADING { get; set; }
        public long NTRADEABLELOT { get; set; }
        /// <summary>
        /// The price and general ratio parts are doubles, so a value such as 0.1 is held only
        /// approximately.
        /// </summary>
        public double NPRICENUMERATOR { get; set; }
        public double NPRICEDENOMINATOR { get; set; }
        public double NGENERALNUMERATOR { get; set; }
        public double NGENERALDENOMINATOR { get; set; }
        /// <summary>
        /// EXPIRYDATE is a non-nullable DateTime, so an unset expiry reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime EXPIRYDATE { get; set; }
        public string COPERATION { get; set; }
        public double NQUANTITY { get; set; }
        public double NLOTQUANTITY { get; set; }
        public long NTRADE { get; set; }
    }
}
