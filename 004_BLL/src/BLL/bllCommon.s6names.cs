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

        // Separators the branch trade transfer splits its lock list on (bllAutoBrTransTransfer):
        // C_COMMA and C_BLANK hold what their names say; C_INPUTFIELD, a separator no file shows,
        // is "~", the separator the data layer's status texts use. Not in the source, written for
        // this build.
        public const string C_COMMA = ",";
        public const string C_BLANK = "";
        public const string C_INPUTFIELD = "~";
    }
}
