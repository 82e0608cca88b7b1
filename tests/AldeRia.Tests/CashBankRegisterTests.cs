using System.IO;
using System.Linq;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cash/bank register's DOS print: the opening balance, the vouchers and each copy's closing balance.</summary>
    [Collection("OracleStandIn")]
    public class CashBankRegisterTests
    {
        // Two copies over a nil opening balance: each copy closes once, and no copy opens with the
        // line the copy before it closed with.
        [Fact]
        public void RegisterPrintOpensNoCopyWithTheLastCopysClosingLine()
        {
            Given.Prepare();
            CashBankDosPrint.Ledger report = new CashBankDosPrint.Ledger(Given.User()) { tcOutputfile = "cashbankregister_copies.prn", tnTotcopies = 2 };

            report.PrintBody(Given.Table(new[] { "DATE", "UserColumn1", "UserColumn2", "UserColumn3", "UserColumn4", "UserColumn5", "DAMOUNT", "CAMOUNT", "NBALANCE" },
                new object[] { "2026-04-01", "V1", "", "RECEIPT", "", "", 0.0, 250.0, -250.0 }), Given.Table(new[] { "NBALANCE" }, new object[] { 0.0 }));

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "cashbankregister_copies.prn");
            Assert.Equal(2, lines.Count(l => l.Contains("Closing Balance")));
        }
    }
}
