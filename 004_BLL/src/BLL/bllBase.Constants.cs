namespace BLL
{
    public partial class bllBase
    {
        // Not in the source, written for this build: the NSE exchange codes the pre-printed bill
        // setup leaves out of its lists, the codes the given SQL compares exchange codes with
        // ('NSE', 'NSECM').
        public const string gcNseExchCode = "NSE";
        public const string gcNseCashCode = "NSECM";
    }
}
