/*
 * Holds one client-and-scrip row of a breakup. It carries the scrip's identity, stock quantities
 * and market rate, plus paired B and non-B values for several holding types. All numeric values
 * are doubles, and none is derived from another within this class.
 */
namespace Model
{
    public class ClCntlBreakup
    {
        public string CCLIENTCODE { get; set; }
        /// <summary>
        /// NMUTUALSCRIP, NAPPROVED and NILLIQUID are strings even though they carry the N prefix of
        /// the numeric fields, so readers get text, not numbers.
        /// </summary>
        public string NMUTUALSCRIP { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string NAPPROVED { get; set; }
        public string NILLIQUID { get; set; }
        public double NNETSTOCKS { get; set; }
        public double NMARKETRATE { get; set; }
        public double NBENBVALUE { get; set; }
        public double NBENVALUE { get; set; }
        public double NMAXPOSBHCUTLIMIT { get; set; }
        public double NMAXPOSSTOCKLIMIT { get; set; }
        public double NPOABVALUE { get; set; }
        public double NPOAVALUE { get; set; }
        public double NFREEPOABVALUE { get; set; }
        public double NFREEPOAVALUE { get; set; }
        public double NCOLLBVALUE { get; set; }
        public double NCOLLVALUE { get; set; }
        public double NOSSETTLEMENT { get; set; }
        public double NOSSALES { get; set; }
        public double NPOAQTY { get; set; }
        public double NFREEPOAQTY { get; set; }
        public double NMARGINQTY { get; set; }
        /// <summary>
        /// NVALFACTOR is a double, and no range is checked here.
        /// </summary>
        public double NVALFACTOR { get; set; }
    }
}
