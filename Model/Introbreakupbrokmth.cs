/*
 * Holds one month's brokerage breakup for an introducer, with branch and zone codes and names and
 * seven double totals.
 */
namespace Model
{
    /// <summary>Introbreakupbrokmth: the values the BLL sets and reads on it.</summary>
    public class Introbreakupbrokmth
    {
        /// <summary>
        /// CMONTH is a string, so any month ordering or parsing is left to callers.
        /// </summary>
        public string CMONTH { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CINTRODUCERNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        /// <summary>
        /// The seven NFO totals are independent doubles that default to 0, and no sum of them is
        /// kept here.
        /// </summary>
        public double NFOFIRTOTAL { get; set; }
        public double NFOSECTOTAL { get; set; }
        public double NFOTHIRTOTAL { get; set; }
        public double NFOFOURTOTAL { get; set; }
        public double NFOFIFTHTOTAL { get; set; }
        public double NFOSIXTHTOTAL { get; set; }
        public double NFOOTHERTOTAL { get; set; }
    }
}
