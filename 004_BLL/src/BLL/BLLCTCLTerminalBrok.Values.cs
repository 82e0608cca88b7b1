namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build: the IT turnover report's output types and
    /// report selections, names that hold their own member name, and its default file names, named
    /// after their members.
    /// </summary>
    public partial class BLLCTCLTerminalBrok
    {
        private const string txtGridview = "txtGridview";
        private const string txtBankingExl = "txtBankingExl";
        private const string txtAccountExl = "txtAccountExl";
        private const string txtITRExl = "txtITRExl";
        private const string txtListFile = "txtListFile";
        private const string txtPrinterFile = "txtPrinterFile";
        private const string txtPDFFile = "txtPDFFile";
        private const string txtITDetailsDOSFilename = "txtITDetailsDOSFilename.txt";
        private const string txtITSummaryDOSFilename = "txtITSummaryDOSFilename.txt";
    }
}
