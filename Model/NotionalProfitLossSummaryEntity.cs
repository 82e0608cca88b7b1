/*
 * Holds one client's profit and loss line with its grouping codes and contact numbers.
 * TotalProLoss is stored as given; nothing here adds CashProLoss, FutureProLoss and OptionProLoss
 * into it or relates ProfitLoss to them. Phone numbers are strings, so leading zeros and
 * separators are kept.
 */
namespace Model
{
    /// <summary>NotionalProfitLossSummaryEntity: the values the BLL sets and reads on it.</summary>
    public class NotionalProfitLossSummaryEntity
    {
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string TermCode { get; set; }
        public string Family { get; set; }
        public string SubCode { get; set; }
        public string BrCode { get; set; }
        public string SubFamily { get; set; }
        public string DealerCode { get; set; }
        public string TeamLeader { get; set; }
        public string IntroCode { get; set; }
        public string RelationCode { get; set; }
        public int ProductCode { get; set; }
        public string ExchangeName { get; set; }
        public string BookType { get; set; }
        /// <summary>
        /// Settlement and ProductCode are ints that read as zero when unset.
        /// </summary>
        public int Settlement { get; set; }
        public double ProfitLoss { get; set; }
        public double CashProLoss { get; set; }
        public double FutureProLoss { get; set; }
        public double OptionProLoss { get; set; }
        public double TotalProLoss { get; set; }
        public string MobileNo { get; set; }
        public string STDNo { get; set; }
        public string Tel1 { get; set; }
        public string Tel2 { get; set; }
    }
}
