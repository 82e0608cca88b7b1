/*
 * Holds one scrip's holding figures against paid-up capital, with quantities and their percentages
 * as doubles.
 */
namespace Model
{
    /// <summary>getStocklLimitViolation: the values the BLL sets and reads on it.</summary>
    public class getStocklLimitViolation
    {
        public string ScripCode { get; set; }
        public string Scripname { get; set; }
        public double Marginbenefit { get; set; }
        public double Paidupcapital { get; set; }
        public double ScripQty { get; set; }
        /// <summary>
        /// Each percentage is stored as given, not derived: setting ScripQty to 50 and
        /// Paidupcapital to 1000 leaves PercofholdPUCC at 0 until it is assigned.
        /// </summary>
        public double PercofholdPUCC { get; set; }
        public double SharesinBen { get; set; }
        public double PercofSharesinBen { get; set; }
        public double SharesinNBFCBen { get; set; }
        public double PercofSharesinNBFCBen { get; set; }
        public double POAStock { get; set; }
        public double nFreePoabvalue { get; set; }
        public double PercPOAStock { get; set; }
        public double SharesinCollateral { get; set; }
        public double PercofCollat { get; set; }
        public double NBFCCollatqty { get; set; }
        public double PerofNBFCCollatqty { get; set; }
        /// <summary>
        /// TotalStock is likewise not summed from the other quantities here.
        /// </summary>
        public double TotalStock { get; set; }
        public double PercofTotalStock { get; set; }
    }
}
