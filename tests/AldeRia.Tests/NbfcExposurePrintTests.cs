using System.IO;
using System.Linq;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The NBFC exposure (ledger-wise summary) DOS print.</summary>
    [Collection("OracleStandIn")]
    public class NbfcExposurePrintTests
    {
        // Printed in two copies, the second copy's account and running totals are those of its own
        // rows, the same as the first copy's.
        [Fact]
        public void NbfcExposurePrintTotalsEachCopyAfresh()
        {
            Given.Prepare();
            NbfcDosPrinting.Ledger report = new NbfcDosPrinting.Ledger(Given.User()) { tcOutputfile = "nbfcexposure_copies.dos", tnTotcopies = 2 };

            report.PrintBody(Given.Table(
                new[] { "type", "division", "acno", "acname", "bldramt", "drint", "crint", "totdr", "bldrbal", "crbodramt", "crbals", "arrdbold", "prmpltd", "arrcrold" },
                new object[] { "T1", "DIV1", "A001", "ALPHA", 10.0, 1.0, 3.0, 0.0, 4.0, 5.0, 6.0, 7.0, 0.0, 0.0 },
                new object[] { "T1", "DIV1", "A002", "BETA", 20.0, 2.0, 3.0, 0.0, 4.0, 5.0, 6.0, 7.0, 0.0, 0.0 }));

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "nbfcexposure_copies.dos");
            string[] accountTotals = lines.Where(l => l.Contains("Account Total")).ToArray();
            string[] runningTotals = lines.Where(l => l.Contains("Page Total")).ToArray();
            Assert.Equal(2, accountTotals.Length);
            Assert.Equal(accountTotals[0], accountTotals[1]);
            Assert.Equal(2, runningTotals.Length);
            Assert.Equal(runningTotals[0], runningTotals[1]);
        }
    }
}
