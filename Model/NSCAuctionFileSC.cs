/*
 * Holds one row of auction figures followed by a long set of trade fields. The first group stores
 * numbers as double, so an unset amount reads as zero. The later group, from TransactionDate
 * onward, stores every value as text, including dates, quantities, prices and rates, and leaves
 * any parsing to the caller. Nothing here computes NAUCDIFF from NAUCVALUE and NVALUE.
 */
namespace Model
{
    /// <summary>NSCAuctionFileSC: the values the BLL sets and reads on it.</summary>
    public class NSCAuctionFileSC
    {
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public string CSETTTYPE { get; set; }
        public double NVALLAN { get; set; }
        public double NQUANTITY { get; set; }
        public double NVALUE { get; set; }
        public double NAUCVALUE { get; set; }
        public double NAUCDIFF { get; set; }
        public double NFUNDSRATE { get; set; }
        public double NRATE { get; set; }
        public string CMESSAGE { get; set; }
        public string TransactionDate { get; set; }
        public string SettlementPeriod { get; set; }
        public string ClientCodeSEBI { get; set; }
        public string ClientType { get; set; }
        public string ProprietaryClientCode { get; set; }
        public string TradeDate { get; set; }
        public string ExchangeTradeNumber { get; set; }
        public string ScripName { get; set; }
        public string ImporterExport { get; set; }
        public string ISIN { get; set; }
        /// <summary>
        /// TradeQuantity is a string while NQUANTITY is a double; they are separate and can hold
        /// different values, as can Rate and NRATE.
        /// </summary>
        public string TradeQuantity { get; set; }
        public string TransactionCategory { get; set; }
        public string ForAccount { get; set; }
        public string PostType { get; set; }
        public string PutcallFlag { get; set; }
        public string Strikeprice { get; set; }
        public string ExpireDate { get; set; }
        public string MarketorOffmarket { get; set; }
        public string StampDuty { get; set; }
        public string SttRemarks { get; set; }
        public string DematAccount { get; set; }
        public string ManualBroker { get; set; }
        public string Userid { get; set; }
        public string City { get; set; }
        public string Comtype { get; set; }
        public string Openbuyqty { get; set; }
        public string Opensellqty { get; set; }
        public string Openposn { get; set; }
        public string Rate { get; set; }
        public string CMPanNo { get; set; }
        public string CMCode { get; set; }
        public string SchemeType { get; set; }
    }
}
