/*
 * One row of doubles, text codes and an int Settlement, held as auto-properties with no logic.
 */
namespace Model
{
    /// <summary>ShortageDeliveryGrid: the values the BLL sets and reads on it.</summary>
    public class ShortageDeliveryGrid
    {
        public string ExchangeCode { get; set; }
        public string BookType { get; set; }
        public int Settlement { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string ScripCode { get; set; }
        public string ScripName { get; set; }
        public string POA { get; set; }
        public double DelQty { get; set; }
        public double InwardD { get; set; }
        public double InwardP { get; set; }
        /// <summary>
        /// Stored, not computed. With InwardD at 30 and InwardP at 20, InwardTotal stays 0 until a
        /// caller sets it to 50, and OutwardTotal and Mismatch follow the same rule.
        /// </summary>
        public double InwardTotal { get; set; }
        public double OutwardD { get; set; }
        public double OutwardP { get; set; }
        public double OutwardTotal { get; set; }
        public double Mismatch { get; set; }
    }
}
