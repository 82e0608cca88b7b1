/*
 * Holds twenty-four double totals in three groups of eight, prefixed NFO, NCURR and NCASH. Each
 * group uses the same suffixes: CORP, IND, HUF, NRI, TRUST, FII, DOMEINST and OTHERCL. Nothing
 * here sums them, so a group total means adding its eight members, and members in different groups
 * can be paired by suffix.
 */
namespace Model
{
    /// <summary>UccCatgrywseClcountdel: the values the BLL sets and reads on it.</summary>
    public class UccCatgrywseClcountdel
    {
        /// <summary>
        /// Every member defaults to 0.0, so an unset total cannot be told apart from a real zero.
        /// </summary>
        public double NFOCORPTOTAL { get; set; }
        public double NFOINDTOTAL { get; set; }
        public double NFOHUFTOTAL { get; set; }
        public double NFONRITOTAL { get; set; }
        public double NFOTRUSTTOTAL { get; set; }
        public double NFOFIITOTAL { get; set; }
        public double NFODOMEINSTTOTAL { get; set; }
        public double NFOOTHERCLTOTAL { get; set; }
        public double NCURRCORPTOTAL { get; set; }
        public double NCURRINDTOTAL { get; set; }
        public double NCURRHUFTOTAL { get; set; }
        public double NCURRNRITOTAL { get; set; }
        public double NCURRTRUSTTOTAL { get; set; }
        public double NCURRFIITOTAL { get; set; }
        public double NCURRDOMEINSTTOTAL { get; set; }
        public double NCURROTHERCLTOTAL { get; set; }
        public double NCASHCORPTOTAL { get; set; }
        public double NCASHINDTOTAL { get; set; }
        public double NCASHHUFTOTAL { get; set; }
        public double NCASHNRITOTAL { get; set; }
        public double NCASHTRUSTTOTAL { get; set; }
        public double NCASHFIITOTAL { get; set; }
        public double NCASHDOMEINSTTOTAL { get; set; }
        public double NCASHOTHERCLTOTAL { get; set; }
    }
}
