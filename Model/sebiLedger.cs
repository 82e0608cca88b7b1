/*
 * Holds one client's grouping codes with three double balances. The balances are stored
 * separately, and none is derived from another.
 */
namespace Model
{
    /// <summary>sebiLedger: the values the BLL sets and reads on it.</summary>
    public class sebiLedger
    {
        public string CCLIENTNAME { get; set; }
        public string CBRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CCLIENTCODE { get; set; }
        /// <summary>
        /// A double balance can be negative, zero or fractional, and an unset balance reads 0.
        /// </summary>
        public double NLEDGERBALANCE { get; set; }
        public double nPayinbalance { get; set; }
        public double nNextdaypayinbalance { get; set; }
    }
}
