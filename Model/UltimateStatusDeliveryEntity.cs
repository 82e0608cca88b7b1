/*
 * Holds one row of stock position data, with codes and names as strings and every quantity, rate
 * and value as a double. No member is computed from another: NetStock, the Poa, Ben and Coll
 * values and the nNet...withmargin figures are stored exactly as assigned. A caller that changes
 * one quantity must update any related values itself.
 */
namespace Model
{
    /// <summary>UltimateStatusDeliveryEntity: the values the BLL sets and reads on it.</summary>
    public class UltimateStatusDeliveryEntity
    {
        public string ClientName { get; set; }
        public string ScripCode { get; set; }
        public string ScripName { get; set; }
        public string MutualScrip { get; set; }
        public string Approved { get; set; }
        public string Illiquid { get; set; }
        public string ISINCode { get; set; }
        /// <summary>
        /// Doubles default to 0.0, so an unfilled quantity reads as zero rather than as missing.
        /// </summary>
        public double OpeningQty { get; set; }
        public double PurchaseQty { get; set; }
        public double PurchaseDeliverd { get; set; }
        public double SoldQty { get; set; }
        public double SalesDelivered { get; set; }
        /// <summary>
        /// This is not derived from OpeningQty, PurchaseQty or SoldQty in this class; it holds
        /// whatever value was assigned.
        /// </summary>
        public double NetStock { get; set; }
        public double NetStockBVal { get; set; }
        public double NetStockVal { get; set; }
        public double MarketRate { get; set; }
        public double BenStock { get; set; }
        public double BenBVal { get; set; }
        public double BenVal { get; set; }
        public double PoaQty { get; set; }
        public double PoaBVal { get; set; }
        public double PoaVal { get; set; }
        public double CollBVal { get; set; }
        public double CollVal { get; set; }
        public double ToReceive { get; set; }
        public double ToDeliver { get; set; }
        public double nBeforeStocks { get; set; }
        public double MarginQty { get; set; }
        /// <summary>
        /// This is a double, although ProductCode on UltimateStatusDeliveryCriteria is a string.
        /// </summary>
        public double nProductCode { get; set; }
        public double ValFactor { get; set; }
        public double nMaxpositionlimit { get; set; }
        public double nNetMaxStocks { get; set; }
        public double nNetMaxStocksbValue { get; set; }
        public double nNetMaxStocksValue { get; set; }
        public double nNetstockbvaluewithmargin { get; set; }
        public double nNetstockswithmargin { get; set; }
        public double nNetstockvaluewithmargin { get; set; }
        public string CTERMCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public double nGrossOssales { get; set; }
        public double nGrossPoaqty { get; set; }
        public double nGrossPoavalue { get; set; }
        public double nGrossPoabValue { get; set; }
        public double nPendingpayout { get; set; }
        /// <summary>
        /// The NFREEPOA and NGROSSFREEPOA members are independent of PoaQty, PoaBVal and PoaVal and
        /// of each other.
        /// </summary>
        public double NFREEPOAQTY { get; set; }
        public double NFREEPOABVALUE { get; set; }
        public double NFREEPOAVALUE { get; set; }
        public double NGROSSFREEPOAQTY { get; set; }
        public double NGROSSFREEPOABVALUE { get; set; }
        public double NGROSSFREEPOAVALUE { get; set; }
        /// <summary>
        /// cNsesymbol, cNseseries and cBsecode sit beside ScripCode and ISINCode, and nothing here
        /// keeps them consistent.
        /// </summary>
        public string cNsesymbol { get; set; }
        public string cNseseries { get; set; }
        public string cBsecode { get; set; }
        public string ClientCode { get; set; }
    }
}
