/*
 * Holds one account's trial-balance row: grouping codes as strings, and debit and credit amounts
 * for four firms, others and net totals as decimal.
 */
namespace Model
{
    /// <summary>getMultiFirmTrialBalance: the values the BLL sets and reads on it.</summary>
    public class getMultiFirmTrialBalance
    {
        public string OOWNCODE { get; set; }
        public string ACCTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// decimal keeps base-10 amounts exact, so 0.1m + 0.2m equals 0.3m, unlike double.
        /// </summary>
        public decimal NFIRM1DR { get; set; }
        public decimal NFIRM1CR { get; set; }
        public decimal NFIRM2DR { get; set; }
        public decimal NFIRM2CR { get; set; }
        public decimal NFIRM3DR { get; set; }
        public decimal NFIRM3CR { get; set; }
        public decimal NFIRM4DR { get; set; }
        public decimal NFIRM4CR { get; set; }
        public decimal NOTHERSDR { get; set; }
        public decimal NOTHERSCR { get; set; }
        /// <summary>
        /// The net totals are set, not derived: nothing here sums the firm columns, so they agree
        /// only if they are filled in step.
        /// </summary>
        public decimal NNETDRTOTAL { get; set; }
        public decimal NNETCRTOTAL { get; set; }
    }
}
