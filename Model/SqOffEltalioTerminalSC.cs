/*
 * Holds one row of terminal and charge settings as plain properties. Its numeric columns are
 * double and read 0 when a row leaves them unset.
 */
namespace Model
{
    /// <summary>SqOffEltalioTerminalSC: the values the BLL sets and reads on it.</summary>
    public class SqOffEltalioTerminalSC
    {
        public string CEXCHANGE { get; set; }
        public string CSQOFFCTCLTERMINALID { get; set; }
        public string CINTERNALBOOKTYPECODE { get; set; }
        public double NPERCENTAGE { get; set; }
        public string CGROUPCODE { get; set; }
        public double NFROMTURNOVER { get; set; }
        public double NTOTURNOVER { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        /// <summary>
        /// OOWNCODE has no counterpart in SqOffEltalioTerminalParam. That class also has two
        /// terminal fields (icterminalid and icNewTerminalid) against the single
        /// CSQOFFCTCLTERMINALID here.
        /// </summary>
        public string OOWNCODE { get; set; }
        public string CCHARGECODE { get; set; }
        public string CNARRATION { get; set; }
        public string CREFERENCE { get; set; }
    }
}
