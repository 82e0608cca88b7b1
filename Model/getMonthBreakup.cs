/*
 * Holds one account's monthly figures from April through March, with a quarter field after each
 * group of three months, all as doubles.
 */
namespace Model
{
    /// <summary>getMonthBreakup: the values the BLL sets and reads on it.</summary>
    public class getMonthBreakup
    {
        public string CODE { get; set; }
        public string ACCTNAME { get; set; }
        public double NAPRDRCR { get; set; }
        public double NMAYDRCR { get; set; }
        public double NJUNDRCR { get; set; }
        /// <summary>
        /// Quarter values are not computed from the months here; each NQTR field holds only what is
        /// set on it, so it can differ from the sum of its three months.
        /// </summary>
        public double NQTR1DRCR { get; set; }
        public double NJULDRCR { get; set; }
        public double NAUGDRCR { get; set; }
        public double NSEPDRCR { get; set; }
        public double NQTR2DRCR { get; set; }
        public double NOCTDRCR { get; set; }
        public double NNOVDRCR { get; set; }
        public double NDECDRCR { get; set; }
        public double NQTR3DRCR { get; set; }
        public double NJANDRCR { get; set; }
        public double NFEBDRCR { get; set; }
        public double NMARDRCR { get; set; }
        public double NQTR4DRCR { get; set; }
    }
}
