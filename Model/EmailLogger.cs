/*
 * Holds one row of mail data as plain auto-properties with no logic or checks, so every value is
 * exactly what a caller assigns; the text fields start as null until set.
 */
using System;

namespace Model
{
    /// <summary>EmailLogger: the values the BLL sets and reads on it.</summary>
    public class EmailLogger
    {

        public string CCATEGORY { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CEMAIL { get; set; }
        public string CEMAILBCC { get; set; }
        public string CEMAILCC { get; set; }
        public string CFILENAME { get; set; }
        public string CREADSTATUS { get; set; }
        public string CREADTIME { get; set; }
        public string CREPORTCODE { get; set; }
        public string CSENDER { get; set; }
        public string CSENDSTATUS { get; set; }
        /// <summary>
        /// All four dates are non-nullable, so a date that was never assigned reads as
        /// DateTime.MinValue, not null, and only a comparison with that value tells it apart.
        /// </summary>
        public DateTime DMAILERDATE { get; set; }
        public DateTime DREADDATE { get; set; }
        public DateTime DSENDDATE { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
    }
}
