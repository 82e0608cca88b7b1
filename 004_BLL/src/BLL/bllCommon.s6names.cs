namespace BLL
{
    public partial class bllCommon
    {
        // The NSE reporting types a screen passes to bllTerminal's mapping jobs (compared for
        // equality only). No file gives their values, so each name stands for itself.
        public enum enumReportingTypeNSE
        {
            KYC
        }
    }
}
