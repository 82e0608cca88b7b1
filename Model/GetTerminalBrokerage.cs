/*
 * Holds one terminal brokerage header with code, name, CCTCLTERMINAL, default values, and minimum
 * and contract brokerage figures.
 */
namespace Model
{
    /// <summary>GetTerminalBrokerage: the values the BLL sets and reads on it.</summary>
    public class GetTerminalBrokerage
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string CCTCLTERMINAL { get; set; }
        public string BROKDEFAULT { get; set; }
        public int NBROKDEFAULT { get; set; }
        public double MINBROK { get; set; }
        public double NCONTRACTBROK { get; set; }
        /// <summary>
        /// CMINBOTHSIDE is a string, so its accepted values are whatever callers compare it
        /// against.
        /// </summary>
        public string CMINBOTHSIDE { get; set; }
        public double NFARCONTRACTBROK { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
