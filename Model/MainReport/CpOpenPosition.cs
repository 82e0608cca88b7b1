/*
 * Carries one open position row: trading codes, exchange, contract details, quantities and
 * volumes, buy and sell averages, and cost and total figures.
 */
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
        /// <summary>
        /// Strikeprice (double) and StrikePrice (decimal) are two separate properties that differ
        /// only in case, so setting one leaves the other unchanged.
        /// </summary>
        public double Strikeprice { get; set; }
        /// <summary>
        /// ExpiryDate is a DateTime, while ExpDate is a separate string, and nothing keeps the two
        /// in step.
        /// </summary>
        public DateTime ExpiryDate { get; set; }
        public string OptionType { get; set; }
        /// <summary>
        /// Quantity is a double, whereas Vol and the day volume fields are ints.
        /// </summary>
        public double Quantity { get; set; }
        public int TradingID { get; set; }
        public string SettilementDate { get; set; }
        public string TradingAccount { get; set; }
        public string Contractid { get; set; }
        public string ClOrderId { get; set; }
        public int Vol { get; set; }
        public string Series { get; set; }
        public string ExpDate { get; set; }
        public decimal StrikePrice { get; set; }
        public string BuySell { get; set; }
        public int QtyPerLot { get; set; }
        public decimal ContSettlementPrice { get; set; }
        public string ATMStrike { get; set; }
        public decimal BuyAvg { get; set; }
        public decimal SellAvg { get; set; }
        public decimal CostOfCntrct { get; set; }
        public decimal MtmOnFutPos { get; set; }
        public decimal TotalMtm { get; set; }
        public int TodBuyVol { get; set; }
        public int TodSellVol { get; set; }
        public string Participanttype { get; set; }
    }
}
