using System.IO;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The narration master's print, over more than one page.</summary>
    [Collection("OracleStandIn")]
    public class NarrationMasterPrintTests
    {
        // A page of four lines holds two narrations of two lines each: the third starts the next page.
        [Fact]
        public void TwoLineNarrationsCountBothLinesTowardsThePage()
        {
            Given.Prepare();
            dosNarrationMaster.Ledger report = new dosNarrationMaster.Ledger(Given.User()) { tcOutputfile = "narrationpages.dos", tnPagelength = 16 };

            report.PrintBody(Given.TextTable(new[] { "conline", "Inline", "D_CNline", "CNline1", "CNline2" },
                new object[] { "N01", "PAYOUT", "TO CLIENT", "BY NEFT", "SAME DAY" },
                new object[] { "N02", "PAYOUT", "TO CLIENT", "BY RTGS", "SAME DAY" },
                new object[] { "N03", "PAYOUT", "TO CLIENT", "BY CHEQUE", "NEXT DAY" }));

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "narrationpages.dos");
            int pageEnd = text.IndexOf('\f');
            Assert.InRange(pageEnd, text.IndexOf("BY RTGS"), text.IndexOf("N03"));
        }
    }
}
