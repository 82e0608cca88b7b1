/*
 * Holds one collateral row, with an error flag and the exchange, client, scrip and grouping codes
 * as strings, and totals, allocation, quantities and rates as doubles.
 */
namespace Model
{
    public class tblCollateralSC
    {
        public string ErrorFlag { get; set; }
        public string EXCHCODE { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public string cDealercode { get; set; }
        public string cFamilycode { get; set; }
        public string cIntroducercode { get; set; }
        public string cRelationshipcode { get; set; }
        public string cSubFamily { get; set; }
        public string cSubgroup { get; set; }
        public string cTeamleader { get; set; }
        public string cTermcode { get; set; }
        /// <summary>
        /// The totals are independent, so nTotalcollateral is not recomputed from nTotalcashvalue
        /// and nTotalnoncashvalue.
        /// </summary>
        public double nTotalcollateral { get; set; }
        public double nTotalcashvalue { get; set; }
        public double nTotalnoncashvalue { get; set; }
        public double nAllocation { get; set; }
        /// <summary>
        /// nQuantity and nMtfquantity are doubles and read 0 until set.
        /// </summary>
        public double nQuantity { get; set; }
        public double nMtfquantity { get; set; }
        public double nMarketrate { get; set; }
        public double nBenfactor { get; set; }
    }
}
