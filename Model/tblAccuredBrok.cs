/*
 * Holds one brokerage row. DSAUDADATE is kept as text rather than DateTime, while NVALLAN and the
 * brokerage figures are doubles, each stored independently with no derived totals.
 */
namespace Model
{
    public class tblAccuredBrok
    {
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPE { get; set; }
        public double NVALLAN { get; set; }
        public string DSAUDADATE { get; set; }
        public double NBFBROK { get; set; }
        public double NNORMBROK { get; set; }
        public double NCFBROK { get; set; }
        public double NINSTBROK { get; set; }
        public double NINCLBROK { get; set; }
        public double NINSTMARKDIFF { get; set; }
        public double NLEDBROK { get; set; }
        public double NNETDIFF { get; set; }
    }
}
