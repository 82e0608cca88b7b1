namespace Model.MainReport
{
    public class CpFinanceBalance
    {
        public int TradingID { get; set; }
        public string SettilementDate { get; set; }
        public string Recordtype { get; set; }
        public string TradingAccount { get; set; }
        public string Segment { get; set; }
        public int ParentId { get; set; }
        public string Description { get; set; }
        public decimal Amount { get; set; }
        public string ParticipantType { get; set; }
    }
}
