/*
 * Holds one branch limit row per product: branch code, product code and description, and the debit
 * and credit limits with their net available margins.
 */
namespace Model
{
    public class GetBranchCTCLimitList
    {
        public string CBRANCHCODE { get; set; }
        /// <summary>
        /// All numeric values here are double and read 0 when unset.
        /// </summary>
        public double NPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public double NDEBITUPTO { get; set; }
        public double NDRNETAVAILABLEMARGIN { get; set; }
        public double NCREDITUPTO { get; set; }
        public double NCRNETAVAILABLEMARGIN { get; set; }
    }
}
