/*
 * Holds one client holding row: DP, scrip, quantity and the client's hierarchy codes.
 */
namespace Model
{
    /// <summary>BenInfoSC: the values the BLL sets and reads on it.</summary>
    public class BenInfoSC
    {
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CISINCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        /// <summary>
        /// Quantity is a double, so fractional values pass through unchanged.
        /// </summary>
        public double NQUANTITY { get; set; }
        public string CBRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// The hierarchy fields above are all plain strings, and none is looked up or checked here.
        /// </summary>
        public string CSEGMENT { get; set; }
    }
}
