/*
 * One row per client and scrip: text fields and NTOTALSTOCKS, a double, with no logic or checks.
 */
namespace Model
{
    public class modNbfcLetters
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CISINCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CPANNUMBER { get; set; }
        public string CPROMOTERFLAG { get; set; }
        /// <summary>
        /// CSCRIPCODE1 is a property separate from CSCRIPCODE, and nothing here copies one into the
        /// other.
        /// </summary>
        public string CSCRIPCODE1 { get; set; }
        public double NTOTALSTOCKS { get; set; }
    }
}
