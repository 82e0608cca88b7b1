/*
 * Records one margin email row: client, file, recipient, sender and subject strings, with status
 * and error codes held as doubles.
 */
using System;

namespace Model
{
    /// <summary>getMarginEmailDetails: the values the BLL sets and reads on it.</summary>
    public class getMarginEmailDetails
    {
        public DateTime DTRANDT { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFILENAME { get; set; }
        public string CEMAIL { get; set; }
        public double NSTATUS { get; set; }
        public double NERRORCODE { get; set; }
        public string CERRDESC { get; set; }
        public string CSENDER { get; set; }
        public string CUSER { get; set; }
        /// <summary>
        /// DEMAILSENDDATE is a non-nullable DateTime, so a row with no send date set reads
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DEMAILSENDDATE { get; set; }
        public double NBONUSSTATUS { get; set; }
        public string CSUBJECT { get; set; }
        public string CRESEND { get; set; }
        public string CDIGITALSIGNATURE { get; set; }
        public string CATTACHMENT1 { get; set; }
    }
}
