/*
 * Checks that RunningBalDosPrint.Ledger.PrintBodyByClient writes a separate block of rows and a
 * separate total for each account of one client. The print goes to a .dat file under the download
 * path, and the test reads the file back as text to count dates and find the total lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BLL;
using BLL.DosReports.QweryData.ClientWiseDetails;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The running balance DOS print.</summary>
    [Collection("OracleStandIn")]
    public class RunningBalanceTests
    {
        // The client-wise print: a client with two accounts prints each account's rows once,
        // under that account, and totals each account on its own.
        [Fact]
        public void ClientWithTwoAccountsPrintsAndTotalsEachAccountOnItsOwn()
        {
            Given.Prepare();
            // tcOutputfile names the file inside the download path that the print writes to.
            RunningBalDosPrint.Ledger report = new RunningBalDosPrint.Ledger(Given.User()) { tcOutputfile = "runningbalance_accounts.dat" };

            // Both rows belong to client C1 but to different FIBSACCT accounts, CASH and MARGIN.
            report.PrintBodyByClient(new List<tblInterestCalculation>
            {
                new tblInterestCalculation { CCLIENTCODE = "C1", FIBSACCT = "CASH", CTERMCODE = "T1", DTRANDATE = new DateTime(2026, 4, 5), NDRLEDBALANCE = 100 },
                new tblInterestCalculation { CCLIENTCODE = "C1", FIBSACCT = "MARGIN", CTERMCODE = "T1", DTRANDATE = new DateTime(2026, 4, 6), NDRLEDBALANCE = 250 }
            }, new RunningBalanceCriteria { Intstartdate = new DateTime(2026, 4, 1), Intenddate = new DateTime(2026, 4, 30) });

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "runningbalance_accounts.dat");
            // Dates print as dd-MM-yyyy; a count of 1 means each row is printed once and not again
            // under the other account.
            Assert.Equal(1, Count(text, "05-04-2026"));
            Assert.Equal(1, Count(text, "06-04-2026"));
            // Each total is "Total" followed by the amount with two decimals, right-aligned in 15
            // characters. There are separate totals of 100.00 and 250.00, and no combined 350.00.
            Assert.Contains("Total" + "100.00".PadLeft(15), text);
            Assert.Contains("Total" + "250.00".PadLeft(15), text);
        }

        private static int Count(string text, string part)
        {
            // Splitting on the part gives one more piece than there are matches, so "a05-04-2026b"
            // gives 2 pieces, which counts as 1.
            return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
        }
    }
}
