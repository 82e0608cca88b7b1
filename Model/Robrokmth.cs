/*
 * Holds one row of totals alongside CZOCODE and CZONAME; the counts are typed double like the
 * amounts.
 */
namespace Model
{
    public class Robrokmth
    {
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public double NTOTALFRANCHISEE { get; set; }
        public double NTOTALCLIENTS { get; set; }
        public double NTOTALTRADEDCLIENTS { get; set; }
        public double NGROSSTURNOVER { get; set; }
        public double NGROSSBROK { get; set; }
        /// <summary>
        /// NNETBROKERAGE is stored as given, not computed from NGROSSBROK and NSUBBROKERAGE.
        /// </summary>
        public double NSUBBROKERAGE { get; set; }
        public double NNETBROKERAGE { get; set; }
    }
}
