/*
 * Holds one client's risk figures as plain properties. Every amount is a nullable double, so a
 * missing value stays null rather than reading as 0.
 */
namespace Model
{
    /// <summary>SpnRisk: the values the BLL sets and reads on it.</summary>
    public class SpnRisk
    {
        public string Clientcode { get; set; }
        public string Clientname { get; set; }
        public double? Ledgeramount { get; set; }
        public double? Financeamount { get; set; }
        public double? Benstock { get; set; }
        public double? Poastock { get; set; }
        public double? nFreePoabvalue { get; set; }
        public double? Margin { get; set; }
        public double? Foexposure { get; set; }
        public double? Ossale { get; set; }
        /// <summary>
        /// Netmargin and Netmarginb are stored independently, and nothing here derives either one
        /// from the other amounts. Under C#'s lifted operators, any sum that includes a null amount
        /// yields null.
        /// </summary>
        public double? Netmargin { get; set; }
        public double? Netmarginb { get; set; }
        public double? Dpcharges { get; set; }
    }
}
