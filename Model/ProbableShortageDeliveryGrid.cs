/*
 * Carries one grid row of exchange, book type, settlement, branch, client and scrip details with a
 * set of quantities. All values are settable and none is computed.
 */
namespace Model
{
    /// <summary>ProbableShortageDeliveryGrid: the values the BLL sets and reads on it.</summary>
    public class ProbableShortageDeliveryGrid
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CPOWEROFATTORNEY { get; set; }
        /// <summary>
        /// All quantities are doubles and none is derived here. NSHORTQTY and NFINALSHORTAGE are
        /// stored as given, not calculated from the other quantities.
        /// </summary>
        public double NBENQTY { get; set; }
        public double NBENALLOCATEQTY { get; set; }
        public double NPOAQTY { get; set; }
        public double NPOAALLOCATEQTY { get; set; }
        public double NSOLDQTY { get; set; }
        public double NPAYOUTQTY { get; set; }
        public double NSHORTQTY { get; set; }
        public double NFINALSHORTAGE { get; set; }
    }
}
