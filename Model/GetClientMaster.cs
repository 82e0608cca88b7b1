/*
 * Holds a client's string codes, from OOWNCODE through SUBCODE, plus a lowercase code and
 * description pair; every member defaults to null, and nothing is checked.
 */
namespace Model
{
    public class GetClientMaster
    {
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string BRCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string SUBFAMILY { get; set; }
        public string FAMILY { get; set; }
        public string DEALERCODE { get; set; }
        public string SUBCODE { get; set; }
        public string code { get; set; }
        public string description { get; set; }
    }
}
