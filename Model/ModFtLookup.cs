/*
 * Holds one preference lookup row as integer switches and percentages, plus two template codes.
 */
namespace Model
{
    public class ModFtLookup
    {
        public int NMARGINALLOWED { get; set; }
        public int NINCLUDECREDITFORSALE { get; set; }
        /// <summary>
        /// NDELIVERYMARGINPERCENTAGE, NMARGINPERCENT and NT2TPERCENT are ints, so assigning a
        /// fractional value needs an explicit cast, which truncates: (int)12.5 gives 12.
        /// </summary>
        public int NDELIVERYMARGINPERCENTAGE { get; set; }
        public int NOWNORDERSALLOWED { get; set; }
        public int NALLOWDELORDERSHORTSELLING { get; set; }
        public int NALLOWAUTOSQUAREOFF { get; set; }
        public int NALLOWONLYSQROFFORDERS { get; set; }
        public int NMARGINPERCENT { get; set; }
        public int NT2TPERCENT { get; set; }
        public int NSTOPBUYING { get; set; }
        public int NSTOPSELLING { get; set; }
        public int NALLOWEDPOAQTY { get; set; }
        public int NCOLLSTOCKFORDELIVERYSELL { get; set; }
        public int NDELIVERYALLOWED { get; set; }
        public string instrTemplateCode { get; set; }
        public string cTemplateCode { get; set; }
    }
}
