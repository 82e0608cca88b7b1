/*
 * Checks that TerminalTurn.Ledger, printing two copies of one client row, writes the same page
 * total and combined total in each copy. This shows that the second copy's totals do not carry the
 * first copy's amounts.
 */
using System.IO;
using System.Linq;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The terminal turnover print (SEBI-July-2023): page and combined totals of each copy.</summary>
    [Collection("OracleStandIn")]
    public class TerminalTurnoverPrintTests
    {
        // The second copy's page total and combined total are those of the first copy.
        [Fact]
        public void EachCopyTotalsOnlyItsOwnRows()
        {
            Given.Prepare();
            TerminalTurn.Ledger report = new TerminalTurn.Ledger(Given.User()) { tcOutputfile = "terminalturnover_copies.prn", tnTotcopies = 2 };

            report.PrintBody(Given.Table(new[] { "clientname", "lsLimit", "lsProfit", "lsCommProfit", "lsCommission", "lsAmt", "lsDebitCardFees", "lsCreditCardFees", "lsTotAmt" },
                new object[] { "ALPHA", 1000.0, 200.0, 100.0, 50.0, 25.0, 5.0, 4.0, 300.0 }));

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "terminalturnover_copies.prn");
            // Total lines are found by their fixed leading captions, so a change to a caption in
            // the print breaks this test.
            string[] pageTotals = lines.Where(l => l.StartsWith("PAGE TOTAL: ")).ToArray();
            string[] combinedTotals = lines.Where(l => l.StartsWith("Combine Total: ")).ToArray();
            Assert.Equal(2, pageTotals.Length);
            Assert.Equal(pageTotals[0], pageTotals[1]);
            Assert.Equal(2, combinedTotals.Length);
            Assert.Equal(combinedTotals[0], combinedTotals[1]);
            // The row's lsProfit is 200, and the second copy still shows 200.00 rather than a sum
            // over both copies.
            Assert.Contains("200.00", combinedTotals[1]);
        }
    }
}
