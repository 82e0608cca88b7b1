/*
 * Carries an exchange name and four dates for a stock query.
 */
namespace Model
{
    public class BeneficiaryPOAStockEntity
    {
        public string ExchangeName { get; set; }
        /// <summary>
        /// All dates are non-nullable, and the range order is not checked.
        /// </summary>
        public System.DateTime POADate { get; set; }
        public System.DateTime MarketRateDate { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
    }
}
