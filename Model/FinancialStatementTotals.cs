/*
 * Holds a double FinalTotal beside two decimal members, so arithmetic that mixes them requires
 * explicit casts.
 */
namespace Model
{
    public class FinancialStatementTotals
    {
        public double FinalTotal { get; set; }
        public string CGROP { get; set; }
        public decimal DOPENING { get; set; }
        public decimal DTDCLOSE { get; set; }
    }
}
