namespace Model
{
    /// <summary>SpanPenaltyResponseSC: the values the BLL sets and reads on it.</summary>
    public class SpanPenaltyResponseSC
    {
        public string cFailureResponse { get; set; }
        public string cOrderNumber { get; set; }
        public string nDifference { get; set; }
        public string cTradeNumber { get; set; }
        public string cTradeStatus { get; set; }
        public string cExchangeCode { get; set; }
        public string cScriptCode { get; set; }
    }
}
