/*
 * Holds one summary row of menu access by an operator: totals are longs and the times are kept as
 * strings.
 */
namespace Model
{
    public class modDailyHitSummary
    {
        public string COPERATOR { get; set; }
        public string CMENUNAME { get; set; }
        public string CHOURS { get; set; }
        public string NACCESSEDFROM { get; set; }
        public long NTOTALACCESS { get; set; }
        public string DLASTFIREDAT { get; set; }
        public string CACCESSEDFROM { get; set; }
        public long NTOTALRECORDS { get; set; }
    }
}
