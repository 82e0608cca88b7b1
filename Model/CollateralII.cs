/*
 * Holds one collateral row by client and scrip, with settlement, hierarchy, quantity, rate,
 * haircut and value fields, as auto-properties with no logic.
 */
namespace Model
{
    /// <summary>CollateralII: the values the BLL sets and reads on it.</summary>
    public class CollateralII
    {
        public string RCPCL_CODE { get; set; }
        /// <summary>
        /// RCPCL_AMT is a nullable decimal here, unlike the non-nullable one in Collateral, so it
        /// can be absent rather than 0.
        /// </summary>
        public decimal? RCPCL_AMT { get; set; }
        public string TR_ISIN { get; set; }
        public string TR_SETT_NO { get; set; }
        public string TR_SETT_TYPE { get; set; }
        public string OOWNCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        /// <summary>
        /// NCOLLATERALVALUE is stored, not derived from NCOLLQTY, NMARKETRATE and NHAIRCUT.
        /// </summary>
        public double NCOLLQTY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NHAIRCUT { get; set; }
        public double NCOLLATERALVALUE { get; set; }
    }
}
