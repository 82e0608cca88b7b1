/*
 * Holds ten string criteria and one int, BillNo, with no logic. The strings start as null and
 * BillNo as 0.
 */
namespace Model
{
    public class Search
    {
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
        public string BranchCode { get; set; }
        public string TerminalCode { get; set; }
        public string Family { get; set; }
        public string SubFamily { get; set; }
        public string DealerCode { get; set; }
        public string SubCode { get; set; }
        public string Groupcode { get; set; }
        public string Ccode { get; set; }
        public int BillNo { get; set; }
    }
}
