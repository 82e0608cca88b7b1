/*
 * Flat holder for one client row with no logic. Rates are held as doubles and NEXCHANGEOPERATION
 * as an int.
 */
namespace Model
{
    public class getFTBrokExport
    {
        public string CCLIENTCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string BRCODE { get; set; }
        public string CTERMCODE { get; set; }
        public int NEXCHANGEOPERATION { get; set; }
        public string CPRODUCTTYPE { get; set; }
        public double NBROKRATE { get; set; }
        public string CBROKRS { get; set; }
        public double NOPTIONBROK { get; set; }
        public string cCrpcode { get; set; }
        public string cEltalioBranchcode { get; set; }
        /// <summary>
        /// cClientname and cBranchcode are separate from CCLIENTCODE and BRCODE; no member here
        /// derives one from another.
        /// </summary>
        public string cClientname { get; set; }
        public string cBranchcode { get; set; }
    }
}
