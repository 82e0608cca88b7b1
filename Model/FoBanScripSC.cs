/*
 * Holds one row of identifying strings, with CEXPIRYDATE and CTIMESTAMP kept as text, and numeric
 * figures as doubles that this class neither checks nor derives.
 */
namespace Model
{
    /// <summary>FoBanScripSC: the values the BLL sets and reads on it.</summary>
    public class FoBanScripSC
    {
        public string CINSTRUMENT { get; set; }
        public string CSYMBOL { get; set; }
        public string CEXPIRYDATE { get; set; }
        /// <summary>
        /// NSTRIKEPRICE is a plain double rather than a nullable one, so a row without a value
        /// reads as 0.
        /// </summary>
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public double NHIGH { get; set; }
        public double NLOW { get; set; }
        public double NCLOSE { get; set; }
        public double NSETTLEPRICE { get; set; }
        public double NCONTRACTS { get; set; }
        public double NVALUEINLAKHS { get; set; }
        public double NOPENINTEREST { get; set; }
        public double NCHANGOPEN { get; set; }
        public string CTIMESTAMP { get; set; }
    }
}
