using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client balance comparison print (ClbrcompDosPrint): its page and closing totals, copies and option 355.</summary>
    [Collection("OracleStandIn")]
    public class ClientBalancePrintTests
    {
        private static readonly string[] Amounts = { "ttmemr", "ttmemd", "bal1", "ttpyram", "bal2", "actualper", "totalcurbuyact", "smogcharges" };

        private static DataTable Clients(int count)
        {
            return Given.Table(new[] { "code", "name" }.Concat(Amounts).ToArray(),
                Enumerable.Range(1, count).Select(i => new object[] { "C" + i, "CLIENT " + i }.Concat(Amounts.Select(a => (object)1.0)).ToArray()).ToArray());
        }

        private static string[] Print(DataTable table, int option, int copies, int pageLength, string file)
        {
            Given.Prepare();
            new ClbrcompDosPrint.Ledger(Given.User()) { tcOutputfile = file, tnOptionselect = option, tnTotcopies = copies, tnPagelength = pageLength }.PrintBody(table);
            return File.ReadAllLines(bllBase.getDownloadPath("") + file);
        }

        private static string Amount(double value, int width)
        {
            return value.ToString(width == 8 || width == 10 ? (width == 8 ? "000.00" : "000.0000") : "000000.00", CultureInfo.InvariantCulture).PadLeft(width);
        }

        // The "TOTAL" line of a page of n clients, each of whose amounts is 1.
        private static string PageTotal(int n)
        {
            return "TOTAL      " + string.Concat(new[] { 46, 16, 17, 14, 12, 10, 14, 10 }.Select(w => Amount(n, w)));
        }

        // Two copies print the same totals.
        [Fact]
        public void EachCopyPrintsTheSameTotals()
        {
            string[] lines = Print(Clients(2), 0, 2, 0, "clientbalance_copies.dos");

            string[] totals = lines.Where(l => l.StartsWith("TOTAL") || l.StartsWith(" ")).ToArray();
            Assert.Equal(4, totals.Length);
            Assert.Equal(totals.Take(2), totals.Skip(2));
        }

        // Five clients, two a page: every page footer and the last page's closing line total only
        // that page's clients, the actual-percent and smog columns too.
        [Fact]
        public void PageTotalsCoverOnlyThatPagesClients()
        {
            string[] lines = Print(Clients(5), 0, 1, 14, "clientbalance_pages.dos");

            Assert.Equal(new[] { PageTotal(2), PageTotal(2), PageTotal(1) }, lines.Where(l => l.StartsWith("TOTAL")));
        }

        // Option 355 over two pages: its column heading is the same on each page, and its closing
        // totals cover the clients of both pages.
        [Fact]
        public void Option355KeepsItsHeadingAndTotalsEveryPage()
        {
            string[] columns = Enumerable.Range(0, 47).Select(i => "c" + i).ToArray();
            string[] amounts = { "bal1", "bal2", "bal3", "totalcurbuyact", "totalcursellact", "actualprofit", "ttcard1", "ttcard2", "ttcard3" };
            amounts.CopyTo(columns, 10);
            DataTable table = Given.Table(columns, Enumerable.Range(1, 3).Select(n => columns.Select((c, i) => i >= 10 && i < 19 ? (object)1.0 : "C" + n).ToArray()).ToArray());

            string[] lines = Print(table, 355, 1, 14, "clientbalance_355.dos");

            string[] headings = lines.Where(l => l.Contains("Actual-PAID")).ToArray();
            Assert.Equal(2, headings.Length);
            Assert.Equal(headings[0], headings[1]);
            string total = " " + string.Join("\"", new[] { 14, 14, 14, 14, 8, 8, 8, 8, 14 }.Select(w => Amount(3, w)));
            Assert.Contains(total, lines);
        }
    }
}
