/*
 * Holds one flat record of public auto-properties with no logic, in two naming styles: prefixed
 * members such as cStkcode and nBuyqty, and capitalised members such as Scripcode and Marketrate.
 * Some values appear in both styles with different types; for example, nStampduty is double while
 * Stampduty is decimal. cIsincode and Isin are both strings. Each is an independent property, so
 * writing one never changes its counterpart.
 */
namespace Model
{
    public class SYDALIAPortfoliodet
    {
        public string cRemarks { get; set; }
        public string cClientcode { get; set; }
        public string cStkcode { get; set; }
        public string cSymbol { get; set; }
        public string cSeries { get; set; }
        public string cSettlement { get; set; }
        /// <summary>
        /// Stored as a long rather than a DateTime, while Trandate and Expirydate are strings. Any
        /// date meaning in these depends on how outside code encodes them.
        /// </summary>
        public long nDtoftran { get; set; }
        public double nBuyqty { get; set; }
        public double nSellqty { get; set; }
        public double nBuynetrate { get; set; }
        public double nSellnetrate { get; set; }
        public double nBuymktrate { get; set; }
        public double nSellmktrate { get; set; }
        public double nServicetax { get; set; }
        public double nRegulatorychg { get; set; }
        public double nStampduty { get; set; }
        public double nDeliverystt { get; set; }
        public double nJobbingstt { get; set; }
        public string cBuysell { get; set; }
        public string cPortfoliotype { get; set; }
        public string cExchange { get; set; }
        public string cIsincode { get; set; }
        public string cTermcode { get; set; }
        public string cBooktype { get; set; }
        public string cTxnmodel { get; set; }
        public string Dpanname { get; set; }
        public string Scripcode { get; set; }
        public string Scripname { get; set; }
        public string Isin { get; set; }
        public string Scripgroup { get; set; }
        public int Electronicqty { get; set; }
        public int Dematphyqty { get; set; }
        /// <summary>
        /// This is a decimal, unlike the double rate members above. Arithmetic that mixes the two
        /// groups needs an explicit cast.
        /// </summary>
        public decimal Marketrate { get; set; }
        public decimal Scripvalue { get; set; }
        public string Dealer { get; set; }
        public string Trandate { get; set; }
        public string Booktype { get; set; }
        public decimal Electtradeqty { get; set; }
        public int Phytradeqty { get; set; }
        public decimal Stampduty { get; set; }
        public decimal Sttax { get; set; }
        public string Customcode { get; set; }
        public string Containercode { get; set; }
        public decimal Td_iID { get; set; }
        public string OPtionCode { get; set; }
        public decimal Strike { get; set; }
        public string Expirydate { get; set; }
        public string Indexflag { get; set; }
        public decimal Fincharge { get; set; }
        public int AdvPayin_qty { get; set; }
        public string Combcode { get; set; }
        /// <summary>
        /// CASHTRADE through BackDoorTrade are ints, and each starts at 0 on a new instance.
        /// </summary>
        public int CASHTRADE { get; set; }
        public int PREMIUMNONTRADE { get; set; }
        public int EXERCISETRADE { get; set; }
        public int INDEXTRADE { get; set; }
        public int INDEADING { get; set; }
        public int BackDoorTrade { get; set; }
    }
}
