/*
 * Holds one company's codes, two doubles (NHAIRCUT, NVALFACTOR) and four DateTime values.
 */
using System;

namespace Model
{
    /// <summary>GetCompanyList: the values the BLL sets and reads on it.</summary>
    public class GetCompanyList
    {
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string CBONDSCRIP { get; set; }
        public string DEMAT { get; set; }
        public double NHAIRCUT { get; set; }
        public double NVALFACTOR { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset date holds DateTime.MinValue rather than null.
        /// Readers cannot tell "not set" apart from that value.
        /// </summary>
        public DateTime BOOK_DATE { get; set; }
        public string CNBFCELIGIBLE { get; set; }
        public DateTime DRECORDDATE { get; set; }
        public DateTime DSTARTDATE { get; set; }
        public DateTime DENDDATE { get; set; }
    }
}
