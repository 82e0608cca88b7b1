/*
 * Holds one account search result as thirteen string properties. Branch, family, dealer and
 * relationship codes are all stored as text and start as null, and nothing links CODE to OOWNCODE
 * or FIBSACCT.
 */
namespace Model
{
    public class GetSetupAccountsSearch
    {
        public string CODE { get; set; }
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string ACCTTYPE { get; set; }
        public string BRANCHCODE { get; set; }
        public string TERMINALCODE { get; set; }
        public string BRANCHNAME { get; set; }
        public string FAMILY { get; set; }
        public string SUBFAMILY { get; set; }
        public string DEALERCODE { get; set; }
        public string TEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
    }
}
