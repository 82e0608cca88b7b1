using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The bank master list print that the margin screen's print option writes.</summary>
    [Collection("OracleStandIn")]
    public class BankMasterListPrintTests
    {
        private static string PrintCopies(string name, int copies, int rows)
        {
            Given.Prepare();
            object[][] banks = Enumerable.Range(1, rows).Select(i => new object[] { "B" + i, "BRANCH", "ADDRESS", new DateTime(2026, 4, 1), 1000.0 }).ToArray();
            OracleStandIn.Load("CMBDATA.SECURITIES", Given.Table(new[] { "BankCode", "BankBranch", "BankAddr", "TransDate", "Amount" }, banks));

            new bllDerivativeMVM(Given.User()).getMVMDosFile(name + "~N|N", "D", copies, "ALDERIA");

            return File.ReadAllText(bllBase.getDownloadPath("") + name + ".prn");
        }

        // Each copy's pages are numbered from 1.
        [Fact]
        public void EachCopyIsNumberedFromPageOne()
        {
            string text = PrintCopies("bankmaster_copies", 2, 70);

            int[] pages = Regex.Matches(text, @" (\d+) {9}\(DAMPRTBL\)").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            Assert.Equal(new[] { 1, 2, 1, 2 }, pages);
        }

        // A page's 6 heading lines, its rows and its 3 footer lines fit the page length (60 by default).
        [Fact]
        public void APageWithItsHeadingStaysWithinThePageLength()
        {
            string text = PrintCopies("bankmaster_pages", 1, 70);

            string[] pages = text.Split('\f');
            Assert.Equal(2, pages.Length);
            Assert.All(pages, page => Assert.InRange(6 + Regex.Matches(page, "BRANCH").Count + 3, 1, 60));
        }
    }
}
