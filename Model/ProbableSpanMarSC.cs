/*
 * Carries a symbol, exchange, strike price, option type, transaction date and two margin amounts.
 * The date is a string and the numbers are longs.
 */
namespace Model
{
    public class ProbableSpanMarSC
    {
        public string CEXCHCODE { get; set; }
        public long NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string DDTOFTRAN { get; set; }
        public long NSPANMARGIN { get; set; }
        public long NMVMMARGIN { get; set; }
        public string CSYMBOL { get; set; }
    }
}
