/*
 * Holds one instrument's exchange codes, its current and OLD-prefixed symbol fields, and type
 * strings, all defaulting to null; the OLD members are separate values and are not computed from
 * the current ones.
 */
namespace Model
{
    public class GetCashCompanyDetails
    {
        public string INTERNALCODE { get; set; }
        public string EXCHANGE { get; set; }
        public string STKCODE { get; set; }
        public string SYMBOL { get; set; }
        public string SERIES { get; set; }
        public string cMutualfundcode { get; set; }
        public string cWapoperation { get; set; }
        public string OLDSTKCODE { get; set; }
        public string OLDSYMBOL { get; set; }
        public string OLDSERIES { get; set; }
        public string OLDRECORD { get; set; }
        public string CODETYPE { get; set; }
        public string SEGMENTPERMITTED { get; set; }
        public string MARKETTYPE { get; set; }
    }
}
