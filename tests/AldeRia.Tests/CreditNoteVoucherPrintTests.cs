using System;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The credit note voucher print: a heading for each voucher group and each page.</summary>
    [Collection("OracleStandIn")]
    public class CreditNoteVoucherPrintTests
    {
        private static string[] Print(int pageLength, string file, params object[][] rows)
        {
            Given.Prepare();
            File.Delete(bllBase.getDownloadPath("") + file);
            Reports.JournalPrint.Ledger report = new Reports.JournalPrint.Ledger(Given.User()) { tcOutputfile = file, tnPagelength = pageLength };
            report.PrintBody(Given.Table(new[] { "group_code", "dt_voucher", "vm_narr", "tr_cr", "tr_db", "par_desc", "desc1", "vt_name", "vm_remark1", "tr_narr", "vm_remark3" }, rows),
                "CREDIT NOTE VOUCHER");
            return File.ReadAllLines(bllBase.getDownloadPath("") + file);
        }

        private static object[] Entry(string group, int day, string narration)
        {
            return new object[] { group, new DateTime(2026, 4, day), narration, 100.0, 0.0, "A001", "ALPHA", "CREDIT NOTE", "", "", "" };
        }

        // The second voucher's heading shows its own code, date and narration.
        [Fact]
        public void EachVoucherGroupIsHeadedWithItsOwnCodeDateAndNarration()
        {
            string[] lines = Print(60, "creditnote_groups.txt", Entry("CN001", 1, "FIRST"), Entry("CN002", 2, "SECOND"));

            Assert.Single(lines, l => l.Contains("CN001".PadRight(31) + "\x1BW0" + "01/04/2026") && l.EndsWith("FIRST"));
            Assert.Single(lines, l => l.Contains("CN002".PadRight(31) + "\x1BW0" + "02/04/2026") && l.EndsWith("SECOND"));
        }

        // A voucher longer than a page repeats the heading on the page it runs on to.
        [Fact]
        public void AVoucherRunningOnToANewPageRepeatsTheHeading()
        {
            string[] lines = Print(2, "creditnote_pages.txt", Entry("CN001", 1, "FIRST"), Entry("CN001", 1, "FIRST"), Entry("CN001", 1, "FIRST"));

            Assert.Equal(2, lines.Count(l => l.Contains("Report No. CREDIT NOTE VOUCHER")));
            Assert.Equal(2, lines.Count(l => l.Contains("CN001".PadRight(31))));
        }
    }
}
