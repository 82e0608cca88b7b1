/*
 * Holds one client row of limits and balances as plain properties. requiredFund, limitAllowed and
 * the other amounts are stored as given, not derived from each other.
 */
namespace Model
{
    /// <summary>ModNBFCtoSecuritiesGrid: the values the BLL sets and reads on it.</summary>
    public class ModNBFCtoSecuritiesGrid
    {
        public string clientCode { get; set; }
        public string clientName { get; set; }
        public double paymentRatio { get; set; }
        public double financialLimit { get; set; }
        /// <summary>
        /// An int among doubles, so it holds whole numbers only and defaults to 0.
        /// </summary>
        public int fundingPerScrip { get; set; }
        public double totalDrBalance { get; set; }
        public double totalBillDebit { get; set; }
        public double requiredFund { get; set; }
        public double limitSanctioned { get; set; }
        public double limitAllowed { get; set; }
        public double NMAXIMUMALLOWED { get; set; }
    }
}
