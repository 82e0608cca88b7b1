/*
 * Holds one record of values as public get/set properties with no logic or validation, so every
 * member keeps its language default until set: strings and decimal? members start null, and double
 * members start at zero.
 */
namespace Model
{
    /// <summary>BentoPool: the values the BLL sets and reads on it.</summary>
    public class BentoPool
    {
        public string Client_Code { get; set; }
        /// <summary>
        /// Stk_Ntnl1 through Stk_Ntnl6 are nullable, so an unset amount stays null rather than
        /// zero, and readers must handle null before doing arithmetic.
        /// </summary>
        public decimal? Stk_Ntnl1 { get; set; }
        public decimal? Stk_Ntnl2 { get; set; }
        public decimal? Stk_Ntnl3 { get; set; }
        public decimal? Stk_Ntnl4 { get; set; }
        public decimal? Stk_Ntnl5 { get; set; }
        public decimal? Stk_Ntnl6 { get; set; }
        public decimal? TotalMargin { get; set; }
        public decimal? FutMargin { get; set; }
        public decimal? Exposure { get; set; }
        public decimal? Nonexposure { get; set; }
        public decimal? CatNonexpo { get; set; }
        public string CLIENTOCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        /// <summary>
        /// Unlike the decimal? members, these four doubles cannot hold null, so an unset value
        /// looks the same as a real zero.
        /// </summary>
        public double NQUANTITY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NVALFACTOR { get; set; }
        public double NDEMVALUE { get; set; }
    }
}
