namespace Model
{
    /// <summary>getMutualTradesUpload: the values the BLL sets and reads on it.</summary>
    public class getMutualTradesUpload
    {
        public string TradeNo { get; set; }
        public string ScripCode { get; set; }
        public string TradeStatus { get; set; }
        public string CReason { get; set; }
        public string OrderNo { get; set; }
    }
}
