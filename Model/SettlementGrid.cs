/*
 * One row of values as auto-properties. Quantities, rates and valuations are doubles, and none is
 * derived from another.
 */
namespace Model
{
    /// <summary>SettlementGrid: the values the BLL sets and reads on it.</summary>
    public class SettlementGrid
    {
        public string CLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string SCRIPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        public double DELQTY { get; set; }
        public string POAFLAG { get; set; }
        public double PROVPURCHQTY { get; set; }
        public double REVPURCHQTY { get; set; }
        public double REVSELLQTY { get; set; }
        public double AUCTPURCHQTY { get; set; }
        public double AUCTSELLQTY { get; set; }
        public double CLOSPURCHQTY { get; set; }
        public double CLOSSELLQTY { get; set; }
        /// <summary>
        /// Stored, not computed. Nothing here keeps MISMATCH or VALUATION consistent with the
        /// quantity and MARKETRATE members, so whoever fills the row must set them together.
        /// </summary>
        public double MISMATCH { get; set; }
        public double VALUATION { get; set; }
        public double MARKETRATE { get; set; }
        public double intsellshort { get; set; }
        public double intbuyshort { get; set; }
        public double nExchBuyClOut { get; set; }
        public double nExchSellClOut { get; set; }
        public string FAMILYCODE { get; set; }
        public string BRANCHCODE { get; set; }
        public string TERMCODE { get; set; }
        public string DEALERCODE { get; set; }
        public string INTRODUCERCODE { get; set; }
        public string RELATIONSHIPCODE { get; set; }
        public string SUBFAMILY { get; set; }
        public string TEAMLEADER { get; set; }
        public string CISINCODE { get; set; }
        public string CSYMBOL { get; set; }
        /// <summary>
        /// Text here, so copying from a numeric settlement member in another class needs formatting
        /// or parsing.
        /// </summary>
        public string CSETTLEMENTNO { get; set; }
        public double NINTQTY { get; set; }
        /// <summary>
        /// An int that reads 0 when unset.
        /// </summary>
        public int NREMARK { get; set; }
    }
}
