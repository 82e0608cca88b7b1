/*
 * Holds three doubles (HairCut, DPNormal, DPShort) defaulting to 0, and a ROWID string.
 */
namespace Model
{
    public class GetDistinctValuation
    {
        public double HairCut { get; set; }
        public double DPNormal { get; set; }
        public double DPShort { get; set; }
        public string ROWID { get; set; }
    }
}
