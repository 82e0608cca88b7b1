/*
 * Holds a wide per-client, per-scrip row that mixes two numeric types: the figures from Stk_Ntnl1
 * to peakretained are decimal, and the figures from NPOAQTY onward are double. C# has no implicit
 * conversion between decimal and double, so an expression such as qty * NMARKETRATE does not
 * compile without a cast like (double)qty * NMARKETRATE. The class has no logic, so the value and
 * total members are not derived from quantities and rates.
 */
namespace Model
{
    /// <summary>POAStock: the values the BLL sets and reads on it.</summary>
    public class POAStock
    {
        /// <summary>
        /// Client_Code, cl_code and CCLIENTCODE are three separate properties; nothing copies one
        /// to another, so a reader must know which one its source fills.
        /// </summary>
        public string Client_Code { get; set; }
        /// <summary>
        /// The numbered Stk_Ntnl, PenCat and SMstk members are independent decimals that default to
        /// 0; no total is kept across them.
        /// </summary>
        public decimal Stk_Ntnl1 { get; set; }
        public decimal Stk_Ntnl2 { get; set; }
        public decimal Stk_Ntnl3 { get; set; }
        public decimal Stk_Ntnl4 { get; set; }
        public decimal Stk_Ntnl5 { get; set; }
        public decimal Stk_Ntnl6 { get; set; }
        public decimal TotalMargin { get; set; }
        public decimal FutMargin { get; set; }
        public decimal Exposure { get; set; }
        public decimal Nonexposure { get; set; }
        public decimal CatNonexpo { get; set; }
        public decimal PenCat1 { get; set; }
        public decimal PenCat2 { get; set; }
        public decimal PenCat2A { get; set; }
        public decimal PenCat2C { get; set; }
        public decimal PenCat2D { get; set; }
        public decimal PenCat2E { get; set; }
        public decimal PenCat2X { get; set; }
        public decimal CatNonex { get; set; }
        public decimal SMstk1 { get; set; }
        public decimal SMstk2 { get; set; }
        public decimal SMstk3 { get; set; }
        public decimal SMstk4 { get; set; }
        public decimal SMstk5 { get; set; }
        public decimal SMstk6 { get; set; }
        public decimal SMstk7 { get; set; }
        public decimal Mstk1 { get; set; }
        public string cl_code { get; set; }
        public string exch { get; set; }
        public string seccode { get; set; }
        /// <summary>
        /// Decimal, like margper and margreq. Setting qty to 10 and margper to 20 leaves margreq at
        /// 0 unless the caller computes and stores a value.
        /// </summary>
        public decimal qty { get; set; }
        public decimal margper { get; set; }
        public decimal margreq { get; set; }
        public decimal peakreqd { get; set; }
        public decimal peakretained { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        /// <summary>
        /// A string, not bool, so the accepted values are fixed by the code that reads it.
        /// </summary>
        public string CENABLEEXCHANGEMARGINRULES { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public double NPOAQTY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NVALFACTOR { get; set; }
        /// <summary>
        /// Stored beside NPOAQTY and NMARKETRATE but not computed from them, so POAVALUE stays 0
        /// until a caller sets it.
        /// </summary>
        public double POAVALUE { get; set; }
        public double NFREEPOAQTY { get; set; }
        public double FREEPOAVALUE { get; set; }
        /// <summary>
        /// As with POAVALUE and FREEPOAVALUE, nothing here sums the value members into NTOTALVALUE.
        /// </summary>
        public double NTOTALVALUE { get; set; }
        public double NTMIN1COLL { get; set; }
        public double NTMIN2COLL { get; set; }
        public double NPEAKMARGIN { get; set; }
        public double NMINCREDIT { get; set; }
        public double NSEBIMTFPOSITION { get; set; }
        public double NSEBIMFFINANCE { get; set; }
        public double NSEBIMTFSTOCK { get; set; }
        public double NNETFIG { get; set; }
        public double NPRECREDITQTY { get; set; }
        public double NEPCREDITQTY { get; set; }
        public double NPRESTOCKVALUE { get; set; }
        public double NEARLYDEDUCT { get; set; }
        public double NCREDITQTY { get; set; }
        public double NSTOCKVALUE { get; set; }
    }
}
