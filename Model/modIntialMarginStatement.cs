/*
 * Per-client, per-scrip margin row holding current and previous figures as independent doubles,
 * with no logic.
 */
namespace Model
{
    /// <summary>modIntialMarginStatement: the values the BLL sets and reads on it.</summary>
    public class modIntialMarginStatement
    {
        public string cclientcode { get; set; }
        public string cclientname { get; set; }
        public string cscripcode { get; set; }
        public string cexchcode { get; set; }
        public string cshortscrip { get; set; }
        public double nspanmargin { get; set; }
        public double nmvmmargin { get; set; }
        public double nprevspanmargin { get; set; }
        public double nprevmvmmargin { get; set; }
        public double ntotalmargin { get; set; }
        public double nprevtotalmargin { get; set; }
        /// <summary>
        /// The three difference members are stored as given, not computed here from the current and
        /// previous margins. So ntotaldifference stays what was assigned even if ntotalmargin later
        /// changes.
        /// </summary>
        public double nspandifference { get; set; }
        public double nmvmdifference { get; set; }
        public double ntotaldifference { get; set; }
        public string CISINCODE { get; set; }
        public string cNseseries { get; set; }
        public string cNseSymbol { get; set; }
        public string cBsecode { get; set; }
    }
}
