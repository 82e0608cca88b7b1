namespace Model
{
    public class BeneficiaryPOAStockEntity
    {
        public string ExchangeName { get; set; }
        public string POADate { get; set; }
        public string MarketRateDate { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }
}
