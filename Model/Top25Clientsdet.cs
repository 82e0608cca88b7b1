/*
 * Holds one row of per-client figures. The NACTIVE, NNONACTIVE and NHIGHRISK counts are long, the
 * NTRADED members and NTURNOVER are double, and codes and names are strings.
 */
namespace Model
{
    /// <summary>Top25Clientsdet: the values the BLL sets and reads on it.</summary>
    public class Top25Clientsdet
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public double NTURNOVER { get; set; }
        public string CUCCCATEGORY { get; set; }
        public long NACTIVECLIENTS { get; set; }
        public long NNONACTIVECLIENTS { get; set; }
        public long NHIGHRISKCLIENTS { get; set; }
        /// <summary>
        /// Copying one of these doubles into a long needs an explicit cast, and the cast truncates,
        /// e.g. (long)3.9 is 3.
        /// </summary>
        public double NTRADEDHIGHRISKCLIENTS { get; set; }
        public double NTRADEDNONACTIVECLIENTS { get; set; }
        public double NTRADEDACTIVECLIENTS { get; set; }
    }
}
