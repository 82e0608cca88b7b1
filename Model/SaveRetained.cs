/*
 * Holds a single row of public auto-properties with no behaviour. doc_date through balance are all
 * strings, so any date or numeric use of them needs parsing by the caller. The remaining
 * N-prefixed members are doubles that default to 0.
 */
namespace Model
{
    public class SaveRetained
    {
        public string doc_date { get; set; }
        public string doc_no { get; set; }
        public string party { get; set; }
        public string naration { get; set; }
        public string pay_out { get; set; }
        public string pay_in { get; set; }
        public string balance { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSEGMENT { get; set; }
        public string CCMCCCODE { get; set; }
        /// <summary>
        /// NMARGIN and NMARGIN1 are separate doubles, and this class never derives one from the
        /// other.
        /// </summary>
        public double NMARGIN { get; set; }
        public double NCLEARBALANCE { get; set; }
        public double NEPIAMOUNT { get; set; }
        public double NCASHWITHCCCM { get; set; }
        public double NFDRBGWITHCCCM { get; set; }
        /// <summary>
        /// Spelled NCLEARFUNDRETIANED, as is NPICKCLEARCREDITRETIANED. Any code that binds by
        /// property name must use these exact spellings.
        /// </summary>
        public double NCLEARFUNDRETIANED { get; set; }
        public double NLEDBALANCERETAINED { get; set; }
        public double NPICKCLEARCREDITRETIANED { get; set; }
        public double NAPRSTOCKCASHCOLL { get; set; }
        public double NAPRSTOCKCASHCOLLTM { get; set; }
        public double NAPRSTOCKNONCASHCOLL { get; set; }
        public double NAPRSTOCKNONCASHCOLLTM { get; set; }
        public double NUNAPRSTOCKCOLL { get; set; }
        public double NUNAPRSTOCKCOLLTM { get; set; }
        /// <summary>
        /// NSORTORD is a double, so any ordering on it compares floating-point values.
        /// </summary>
        public double NSORTORD { get; set; }
        public double NSUMMARGIN { get; set; }
        public double NRUNMARGIN { get; set; }
        public double NMAXSEGMENT { get; set; }
        public double NSTOCKALLOCATED { get; set; }
        public double NSTOCKNONCASHALLOCATED { get; set; }
        public double NUNSTOCKALLOCATED { get; set; }
        public double NCLEARFUNDALLOCATED { get; set; }
        public double NLEDBALFUNDALLOCATED { get; set; }
        public double NPICKCLEARFUNDALLOCATED { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public double NMARGIN1 { get; set; }
        public double NSTOCKWITHCM { get; set; }
    }
}
