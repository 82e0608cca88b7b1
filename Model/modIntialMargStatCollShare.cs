/*
 * Holds one scrip row as independent public properties with no computation, so nMarketvalue is
 * stored as given rather than derived from nQuantity and nMarketrate.
 */
namespace Model
{
    /// <summary>modIntialMargStatCollShare: the values the BLL sets and reads on it.</summary>
    public class modIntialMargStatCollShare
    {
        public string cOowncode { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public double nQuantity { get; set; }
        /// <summary>
        /// Nullable, so a row without an expiry keeps null instead of DateTime.MinValue.
        /// </summary>
        public System.DateTime? dExpirydate { get; set; }
        public double nHaircut { get; set; }
        public double nMarketrate { get; set; }
        public double nMarketvalue { get; set; }
        public string CISINCODE { get; set; }
        public string cNseseries { get; set; }
        public string cNseSymbol { get; set; }
        public string cBsecode { get; set; }
    }
}
