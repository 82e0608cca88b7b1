/*
 * Holds one client row with four numbered slots, each made of a code, a name and a double value,
 * plus a RowState string.
 */
namespace Model
{
    /// <summary>ModOrderPassonVariation: the values the BLL sets and reads on it.</summary>
    public class ModOrderPassonVariation
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// The four slots are separate properties, not a collection, so code that walks them must
        /// name each one. An unused slot keeps null strings and a 0 value.
        /// </summary>
        public string CSUBBROKER1 { get; set; }
        public string CSUBROKERNAME1 { get; set; }
        public double NORDERPASSON1 { get; set; }
        public string CSUBBROKER2 { get; set; }
        public string CSUBROKERNAME2 { get; set; }
        public double NORDERPASSON2 { get; set; }
        public string CSUBBROKER3 { get; set; }
        public string CSUBROKERNAME3 { get; set; }
        public double NORDERPASSON3 { get; set; }
        public string CSUBBROKER4 { get; set; }
        public string CSUBROKERNAME4 { get; set; }
        public double NORDERPASSON4 { get; set; }
        /// <summary>
        /// A plain string with no fixed set of values here.
        /// </summary>
        public string RowState { get; set; }
    }
}
