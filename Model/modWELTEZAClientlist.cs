/*
 * Holds one client record as public auto-properties: thirteen text values and one int. It has no
 * logic, validation or shared state, so callers may set any subset of members in any order.
 */
namespace Model
{
    /// <summary>modWELTEZAClientlist: the values the BLL sets and reads on it.</summary>
    public class modWELTEZAClientlist
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string BRCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string FAMILY { get; set; }
        public string SUBCODE { get; set; }
        public string SUBFAMILY { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string DEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CEMAILID { get; set; }
        public string CEMAILIDCC { get; set; }
        public string CEMAILIDBCC { get; set; }
        /// <summary>
        /// An int, so it reads 0 when never set and holds whole numbers up to 2,147,483,647.
        /// </summary>
        public int RECORDNUMBER { get; set; }
    }
}
