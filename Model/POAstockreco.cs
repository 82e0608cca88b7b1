/*
 * Holds one row per client and scrip: identifying codes as strings and three double quantities.
 * NDIFFERENCE is a stored value; nothing here subtracts NPOAQTY from NNETQTY, so it matches them
 * only if the caller computed it from them.
 */
namespace Model
{
    public class POAstockreco
    {
        public string CCLIENTCODE { get; set; }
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
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NNETQTY { get; set; }
        public double NPOAQTY { get; set; }
        public double NDIFFERENCE { get; set; }
        public string CISINCODE { get; set; }
        public string cBsecode { get; set; }
        public string cNseSymbol { get; set; }
        public string cNseseries { get; set; }
        /// <summary>
        /// Text rather than bool, so any string, including null, may appear.
        /// </summary>
        public string cpoagiven { get; set; }
    }
}
