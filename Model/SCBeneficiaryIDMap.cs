/*
 * Holds DPID and DPCode with a description, account, segment, product, exchange and branch values,
 * all as strings that start null, with no checks or derived members.
 */
namespace Model
{
    public class SCBeneficiaryIDMap
    {
        public string DPID { get; set; }
        public string DPCode { get; set; }
        public string Description { get; set; }
        public string MarginAccount { get; set; }
        public string Segment { get; set; }
        public string ProductCode { get; set; }
        public string NBFCApprovedScrips { get; set; }
        public string MarginExchange { get; set; }
        public string BranchCode { get; set; }
        public string BranchName { get; set; }
    }
}
