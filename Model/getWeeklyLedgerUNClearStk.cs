/*
 * Holds one line of stock movement in which every field is a string except the decimal Quantity,
 * so Statement_Date and TradeDate hold text that is never parsed here.
 */
namespace Model
{
    public class getWeeklyLedgerUNClearStk
    {
        public string Statement_Date { get; set; }
        public string TradeDate { get; set; }
        public string TransType { get; set; }
        public string ContractNo { get; set; }
        public string BenAccNo { get; set; }
        public string ISINCode { get; set; }
        public decimal Quantity { get; set; }
        public string Stock { get; set; }
        public string ExecBrokerCode { get; set; }
    }
}
