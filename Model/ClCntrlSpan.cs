/*
 * Holds per-client, per-exchange, per-scrip margin figures (span, MVM, current and delivery), each
 * as a double.
 */
namespace Model
{
    public class ClCntrlSpan
    {
        public string CCLIENTCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NSPANMARGIN { get; set; }
        public double NMVMMARGIN { get; set; }
        public double NCURRMARGIN { get; set; }
        public double NDELIVERYMARGIN { get; set; }
    }
}
