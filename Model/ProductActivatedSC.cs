/*
 * Holds one client row of string codes: name, family and subfamily, dealer, team leader,
 * introducer, relationship, product key, and two term code fields.
 */
namespace Model
{
    public class ProductActivatedSC
    {
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CFAMILY { get; set; }
        /// <summary>
        /// CTERMCODE and CTERMCODE1 are independent, and nothing here copies one to the other.
        /// </summary>
        public string CTERMCODE1 { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CPRODUCTKEY { get; set; }
    }
}
