using System;

// Stand-in for NSE_API.model.InstContract of the exchange API client: one institutional contract
// as the exchange reports it.
namespace NSE_API.model
{
    public class InstContract
    {
        public string ScripName { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string TraderType { get; set; }
        public string BrokerNote { get; set; }
        public string InstitutionType { get; set; }
        public string InstitutionsubType { get; set; }
        public string InstitutionName { get; set; }
        public string Category { get; set; }
        public DateTime TradeDate { get; set; }
        public string BuyOrSell { get; set; }
        public double ScripLot { get; set; }
        public decimal BlockDeal { get; set; }
        public decimal MarketRate { get; set; }
        public decimal Amount { get; set; }
        public double BrokerCom { get; set; }
        public decimal SER_TAX { get; set; }
        public double UGST { get; set; }
        public double SGST { get; set; }
        public double IGST { get; set; }
        public double CGST { get; set; }
        public decimal STAMP_DUTY { get; set; }
    }
}
