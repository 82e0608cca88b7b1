using System.IO;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The refund brokerage ledger's print.</summary>
    [Collection("OracleStandIn")]
    public class RefundBrokerageReportTests
    {
        // Each settlement prints on its own comma-separated line, and the page foot totals each
        // charge column over the rows, in the amount format.
        [Fact]
        public void LedgerPrintsEachSettlementAndTotalsTheCharges()
        {
            Given.Prepare();
            var rows = Given.Table(new[] { "SettleDate", "BrkTickerName", "cOpenbrk", "cOpenstt", "cOpenswt", "cOpenndl", "cOpengst", "cOpensebip", "cOpensebcess", "copencess", "cOpenhecs" },
                new object[] { "01/12/2026", "ACME", 10.5, 1.0, 0.5, 0.0, 1.8, 0.1, 0.0, 0.0, 0.0 },
                new object[] { "02/12/2026", "BETA", 4.5, 1.0, 0.5, 0.0, 1.8, 0.1, 0.0, 0.0, 0.0 });

            new DosRefundBrokerage.Ledger(Given.User()) { tcOutputfile = "refundledger.txt", tnTotcopies = 1 }.PrintBody(rows);

            string printed = File.ReadAllText(bllBase.getDownloadPath("") + "refundledger.txt");
            Assert.Contains("01/12/2026,,ACME", printed);
            Assert.Contains("15.00,,          2.00,,          1.00,,         0.00,,           3.60", printed);
        }
    }
}
