/*
 * Has the same shape as the duplicate e-mail row except that the last member is CMOBILE. All
 * members are strings that stay null until set.
 */
namespace Model
{
    public class DuplicateMobile
    {
        public string CFIRMNUMBER { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADERCODE { get; set; }
        public string CMOBILE { get; set; }
    }
}
