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

        /// <summary>ClientCode and FinanceBalance are the names another version of the contract
        /// screen sets (FinanceBalanceContext): the trading account and the amount.</summary>
        public string ClientCode { get => TradingAccount; set => TradingAccount = value; }
        public double FinanceBalance { get => (double)Amount; set => Amount = (decimal)value; }
    }
}
