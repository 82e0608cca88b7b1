/*
 * Holds one client's margin figures per segment as plain properties. Each amount, including totals
 * such as NTOTALVALUE, is stored as given and not computed from the others.
 */
namespace Model
{
    public class ModMargin5050
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSEGMENT { get; set; }
        public double SPANMARGIN { get; set; }
        /// <summary>
        /// Nothing here derives this from SPANMARGIN, because both are set independently.
        /// </summary>
        public double N50PERSPANMARGIN { get; set; }
        public double NFDTOTALVALUE { get; set; }
        public double NTOTALCASHVALUE { get; set; }
        public double NTOTALNONCASHVALUE { get; set; }
        public double NTOTALVALUE { get; set; }
        public double NCOLLATERALBENEFIT { get; set; }
        public double NMARGINPOSTED { get; set; }
    }
}
