using System;
using System.IO;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The used and unused cheques print (the master ledger layout).</summary>
    [Collection("OracleStandIn")]
    public class UnusedChequePrintTests
    {
        // Two accounts, one a page: the page-break line and the closing rule end with a carriage
        // return, not with the letter M.
        [Fact]
        public void PageBreakAndClosingRuleEndWithACarriageReturn()
        {
            Given.Prepare();
            UseUnusedChequeDosPrinting.Ledger report = new UseUnusedChequeDosPrinting.Ledger { tcOutputfile = "unusedcheque.dos", tnPagelength = 1 };

            report.PrintBody(Given.Table(new[] { "clcode", "name", "opening", "debit", "credit", "coursecharge", "PreviousRegistrationDues", "previousCarry" },
                new object[] { "A001", "ALPHA", 1.0, 2.0, 3.0, 0.0, 0.0, 0.0 },
                new object[] { "A002", "BETA", 1.0, 2.0, 3.0, 0.0, 0.0, 0.0 }));

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "unusedcheque.dos");
            Assert.Contains(new string('-', 150) + Environment.NewLine + "\r" + Environment.NewLine + new string(' ', 150) + "\f", text);
            Assert.EndsWith(new string('-', 153) + "\r" + Environment.NewLine, text);
        }
    }
}
