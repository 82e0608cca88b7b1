/*
 * Holds one reason entry: its code, long and short names, up to four narration lines, a marking
 * flag, a charge amount and a posting account.
 */
namespace Model
{
    /// <summary>ChqbouncemasterSC: the values the BLL sets and reads on it.</summary>
    public class ChqbouncemasterSC
    {
        public string CNARRATCODE { get; set; }
        public string CREASONNAME { get; set; }
        public string CREASONSHORTNAME { get; set; }
        public string CNARRATION1 { get; set; }
        public string CNARRATION2 { get; set; }
        public string CNARRATION3 { get; set; }
        public string CNARRATION4 { get; set; }
        /// <summary>
        /// NDEFAULTERMARKING is an int, so it is not limited to two values.
        /// </summary>
        public int NDEFAULTERMARKING { get; set; }
        public double NCHARGEAMOUNT { get; set; }
        public string CPOSTINGACCOUNT { get; set; }
    }
}
