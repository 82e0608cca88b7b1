/*
 * Holds per-client ledger totals, with the balances as strings and the debit and credit totals as
 * doubles; none of them is derived here.
 */
namespace Model
{
    public class FinancialStatementSummary
    {
        public string ClientCode { get; set; }
        public string OpenBalLedger { get; set; }
        public string ClosingBalLedger { get; set; }
        public double TotalDrLedger { get; set; }
        public double TotalCrLedger { get; set; }
    }
}
