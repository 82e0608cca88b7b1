using System;

namespace Model.MainReport
{
    public class CpOpenPosition
    {
        public string TradingCode { get; set; }
        public string Exchange { get; set; }
        public string BookType { get; set; }
        public string Segment { get; set; }
        public string Symbol { get; set; }
        public string InstruType { get; set; }
        public double Strikeprice { get; set; }
        public DateTime ExpiryDate { get; set; }
        public string OptionType { get; set; }
        public double Quantity { get; set; }
    }
}
