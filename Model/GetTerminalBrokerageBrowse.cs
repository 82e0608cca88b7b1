/*
 * Holds one browse row made of the GetTerminalBrokerage header fields without NROWNUMBER, plus
 * OOWNCODE and a single STARTS, ENDRS, BROKRATE and BROKRS set.
 */
namespace Model
{
    /// <summary>GetTerminalBrokerageBrowse: the values the BLL sets and reads on it.</summary>
    public class GetTerminalBrokerageBrowse
    {
        /// <summary>
        /// OOWNCODE has no counterpart in GetTerminalBrokerage and stays null unless set here.
        /// </summary>
        public string OOWNCODE { get; set; }
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string CCTCLTERMINAL { get; set; }
        public string BROKDEFAULT { get; set; }
        public int NBROKDEFAULT { get; set; }
        public double MINBROK { get; set; }
        public double NCONTRACTBROK { get; set; }
        public string CMINBOTHSIDE { get; set; }
        public double NFARCONTRACTBROK { get; set; }
        public double STARTS { get; set; }
        public double ENDRS { get; set; }
        public double BROKRATE { get; set; }
        public string BROKRS { get; set; }
    }
}
