/*
 * A plain lookup record of five account strings with no logic.
 */
namespace Model
{
    public class GetAcctlookup
    {
        public string ACCTCODE { get; set; }
        public string ACCTTYPE { get; set; }
        public string ACCTGROUP { get; set; }
        public string AcType { get; set; }
        public string AcTypename { get; set; }
    }
}
