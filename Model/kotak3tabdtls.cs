/*
 * Holds one client row of branch, family, terminal, dealer, relationship, location and internet
 * trading codes, plus a Desc1 text, all as strings.
 */
namespace Model
{
    /// <summary>kotak3tabdtls: the values the BLL sets and reads on it.</summary>
    public class kotak3tabdtls
    {
        public string CCLIENTCODE { get; set; }
        /// <summary>
        /// CCLEINTNAME keeps this spelling, so name-based mapping has to use it exactly.
        /// </summary>
        public string CCLEINTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CLOCATIONCODE { get; set; }
        public string CINTERNETSOFTWARETYPE { get; set; }
        public string CINTERNETTRADING { get; set; }
        public string Desc1 { get; set; }
    }
}
