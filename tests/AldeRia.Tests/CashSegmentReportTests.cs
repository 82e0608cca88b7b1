using System.Collections.Generic;
using System.IO;
using BLL;
using BLL.DosReports;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The segment-wise cash book's DOS print.</summary>
    [Collection("OracleStandIn")]
    public class CashSegmentReportTests
    {
        // A client's bills end in one line of totals: buy, sell, debit and credit margin, each
        // summed over the bills in the amount format.
        [Fact]
        public void SegmentCashBookTotalsEachClientsBills()
        {
            Given.Prepare();
            var report = new CashSegmentDosPrint.Ledger(Given.User()) { tcOutputfile = "cashsegmentbook.txt", tnTotcopies = 1 };

            report.PrintBodyBill(new List<CashTransactionSegSC> {
                    new CashTransactionSegSC { CCLIENTCODE = "C1", CCLIENAME = "ALPHA", CBRCODE = "B1", NBILLDAMOUNT = 1000.25, NDRMARGIN = 10 },
                    new CashTransactionSegSC { CCLIENTCODE = "C1", CCLIENAME = "ALPHA", CBRCODE = "B1", NBILLDAMOUNT = 2000.25, NBILLCAMOUNT = 500, NCRMARGIN = 5 } },
                new CashSegmentClientEntitySC { OptionType = "", BrCode = "B1", SelectedExchange = "NSE", SelectedBookType = "NORMAL", SelectedSettlement = "2026101" },
                "", new List<getClientlisttable>());

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "cashsegmentbook.txt");
            Assert.Contains("3000.50".PadLeft(68) + "500.00".PadLeft(13) + "10.00".PadLeft(13) + "5.00".PadLeft(13), lines);
        }

        // A client with bills under two branches gets a section a branch, each totalling only the
        // bills of its own branch.
        [Fact]
        public void SegmentCashBookTotalsEachBranchOnlyOverItsOwnBills()
        {
            Given.Prepare();
            var report = new CashSegmentDosPrint.Ledger(Given.User()) { tcOutputfile = "cashsegmentbook_branches.txt", tnTotcopies = 1 };

            report.PrintBodyBill(new List<CashTransactionSegSC> {
                    new CashTransactionSegSC { CCLIENTCODE = "C1", CCLIENAME = "ALPHA", CBRCODE = "B1", NBILLDAMOUNT = 1000.25 },
                    new CashTransactionSegSC { CCLIENTCODE = "C1", CCLIENAME = "ALPHA", CBRCODE = "B2", NBILLDAMOUNT = 2000.25 } },
                new CashSegmentClientEntitySC { OptionType = "", BrCode = "B1", SelectedExchange = "NSE", SelectedBookType = "NORMAL", SelectedSettlement = "2026101" },
                "", new List<getClientlisttable>());

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "cashsegmentbook_branches.txt");
            Assert.Contains("1000.25".PadLeft(68) + "".PadLeft(39), lines);
            Assert.Contains("2000.25".PadLeft(68) + "".PadLeft(39), lines);
            Assert.DoesNotContain(lines, l => l.Contains("3000.50"));
        }
    }
}
