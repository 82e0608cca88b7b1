/*
 * Holds one slip book row like getNBFCPoaClientSlipBMast but with a string BOOKNUMBER and int
 * counters.
 */
namespace Model
{
    public class getPOASlipBook
    {
        public string OOWNCODE { get; set; }
        public string DEPOSITORY { get; set; }
        public string BOOKNUMBER { get; set; }
        public int STARTCHEQUENO { get; set; }
        public int ENDCHEQUENO { get; set; }
        public int NENTRIESALLOWED { get; set; }
        public int USED { get; set; }
        public int TOTPAGES { get; set; }
    }
}
