/*
 * Holds one row of opening-balance data as plain mutable properties with no behaviour. OPENING is
 * a double, the two product codes are ints, and everything else is text.
 */
namespace Model
{
    /// <summary>OpeningBalancesSC: the values the BLL sets and reads on it.</summary>
    public class OpeningBalancesSC
    {
        public string BRANCHCODE { get; set; }
        public string OOWNCODE { get; set; }
        public string DEBITCREDIT { get; set; }
        public string EXCHCODE { get; set; }
        public string FIBSACCT { get; set; }
        /// <summary>
        /// Typed as double, so sums over many rows can pick up binary rounding; for example, 0.1 +
        /// 0.2 gives 0.30000000000000004.
        /// </summary>
        public double OPENING { get; set; }
        public int PRODUCTCODE { get; set; }
        public string PRODUCTDESC { get; set; }
        public string FIBSCODE { get; set; }
        public string FAMILY { get; set; }
        public string SUBCODE { get; set; }
        public string GROUPCODE { get; set; }
        public int SUBPRODUCTCODE { get; set; }
    }
}
