/*
 * Holds one row of client, scrip, exchange, book type and settlement values with buy, sell,
 * transfer and square-off quantities.
 */
namespace Model
{
    public class SEBIMTFPosOthTrns
    {
        /// <summary>
        /// Its members use c and n prefixes with mixed casing, unlike the upper-case names in the
        /// other SEBIMTF classes, so code moving values between them must map each name by hand.
        /// </summary>
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cBranchcode { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public string cExchcode { get; set; }
        public string cBooktypecode { get; set; }
        public string cBooktype { get; set; }
        public int nSettlement { get; set; }
        /// <summary>
        /// The quantity members are independent doubles; no net figure is computed here.
        /// </summary>
        public double nBuyquantity { get; set; }
        public double nSellquantity { get; set; }
        public double nBuyTransfer { get; set; }
        public double nSellTransfer { get; set; }
        public double nBseSqoffexchange { get; set; }
        public double nNseSqoffexchange { get; set; }
        public string cClientmarginaccount { get; set; }
    }
}
