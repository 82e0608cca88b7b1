/*
 * Holds one slip book row per owner code and depository, with book, cheque range, entries, usage
 * and page counts as long values.
 */
namespace Model
{
    /// <summary>getNBFCPoaClientSlipBMast: the values the BLL sets and reads on it.</summary>
    public class getNBFCPoaClientSlipBMast
    {
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string DEPOSITORY { get; set; }
        public long BOOKNUMBER { get; set; }
        /// <summary>
        /// Nothing here checks that STARTCHEQUENO is at most ENDCHEQUENO.
        /// </summary>
        public long STARTCHEQUENO { get; set; }
        public long ENDCHEQUENO { get; set; }
        public long NENTRIESALLOWED { get; set; }
        public long USED { get; set; }
        public long TOTPAGES { get; set; }
    }
}
