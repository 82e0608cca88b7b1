/*
 * Pairs the string CAcctFullCode with CLangID, a FilterDT-typed property; both are settable.
 */
namespace Model
{
    public class InfoToken
    {
        public string CAcctFullCode { get; set; }
        public FilterDT CLangID { get; set; }
    }
}
