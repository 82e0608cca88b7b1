/*
 * Holds a client's opening and closing values for one product code, all as doubles.
 */
namespace Model
{
    /// <summary>ProductwiseledgbalSc: the values the BLL sets and reads on it.</summary>
    public class ProductwiseledgbalSc
    {
        public string cClientcode { get; set; }
        public int nProductcode { get; set; }
        public double nOpStockvalue { get; set; }
        public double nOpLedgBalance { get; set; }
        /// <summary>
        /// nOpTotalvalue and nClTotalValue are stored, not computed, so they need not equal any sum
        /// of the other values.
        /// </summary>
        public double nOpTotalvalue { get; set; }
        public double nOpRealisedPL { get; set; }
        public double nOpUnRealPl { get; set; }
        public double nClStockvalue { get; set; }
        public double nClLedgBalance { get; set; }
        public double nClTotalValue { get; set; }
    }
}
