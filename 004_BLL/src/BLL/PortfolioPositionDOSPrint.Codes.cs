namespace BLL
{
    // The values of this piece are not in the source and were written for this build.
    public partial class PortfolioPositionDOSPrint
    {
        public const string ReportWiseScripClient = "1";
        public const string ReportWiseClientScrip = "2";
        public const string ReportAverageCreditSummaryStampdutyCredit = "3";
        public const string AllShares = "1";
        public const string OnlyNetDel = "2";
        public const string OnlySpeculativePos = "3";

        /// <summary>The blank layout the print cuts its spacer cells from.</summary>
        private static readonly string FormatYesNo = new string(' ', 92);

        /// <summary>The given number of line ends.</summary>
        private static string SkipLine(int lnLines)
        {
            return string.Concat(System.Linq.Enumerable.Repeat("\r\n", lnLines));
        }
    }
}
