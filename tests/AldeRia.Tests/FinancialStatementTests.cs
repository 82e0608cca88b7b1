/*
 * Covers two outputs of a client's financial statement. One is the grid rows that
 * getFinancialstatement yields, unpacked from the zip. The other is the text ledger that
 * FinancialStatementDOSPrint.Ledger writes to the download folder. The first test loads one debit
 * row of -1250.5 and checks how date, amount and balance are formatted. The second feeds no
 * transactions, only an opening total from GLTRAN1, and reads the printed file line by line.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using BLL.DosReports;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The finance screen's financial statement of a client over a period.</summary>
    [Collection("OracleStandIn")]
    public class FinancialStatementTests
    {
        // A debit shows as its amount, grouped in thousands and marked (-), and so does a debit balance.
        [Fact]
        public void StatementMarksDebitAmountsAndBalances()
        {
            Given.Prepare();
            // AMOUNT and BALANCE are both negative here, while DETAMT holds the positive figure
            // and CDORD is D.
            OracleStandIn.Load("getFinancialstatement", Given.Table(
                new[] { "SEQ", "VNO", "DATE", "VDT", "PARTICULAR", "DOC_NO", "DOCNUM", "SCRIP_CD", "AMOUNT", "BALANCE", "CHQNO", "CHQDT", "BANKDESC", "TRANSTYPE", "AVLQTY", "CDORD", "DETAMT", "V_TYPE" },
                new object[] { 1, 7, new DateTime(2026, 4, 2), new DateTime(2026, 4, 2), "Bill", "B1", "B1", "", -1250.5m, -1250.5m, "", "", "", "", 0m, "D", 1250.5m, "JV" }));
            var period = new FinancialGridFilter { StartDate = new DateTime(2026, 4, 1), EndDate = new DateTime(2026, 4, 30), OOWNCODE = "A1", AngleSelection = 1, strMain = "", strSub = "", OptionType = "" };

            clsZipFile zip = new bllFinanceScreen(Given.User()).getFinancialstatement(new FinanceFilterCriteria { SegmentName = "ALL", ProductCode = "", InternalCode = "" }, period, false);

            FinancialStatementEntity row = Given.Unpack<FinancialStatementEntity>(zip).Single();
            // The date is expected as day/month/year with slashes. The sign is dropped, thousands
            // are grouped and (-) is appended, so -1250.5 becomes 1,250.50(-) in both amount and
            // balance.
            Assert.Equal("02/04/2026 Bill 1,250.50(-) 1,250.50(-)", $"{row.DATE} {row.PARTICULAR} {row.AMOUNT} {row.BALANCE}");
        }

        // The DOS print of a client without transactions: a positive opening balance is a debit,
        // and both its opening row and its closing balance say so.
        [Fact]
        public void DosPrintLabelsAPositiveBalanceAsADebit()
        {
            Given.Prepare();
            // TOTALNET of 800 is the opening figure, and because it is positive it must print as a
            // debit.
            OracleStandIn.Load("GLTRAN1", Given.Table(new[] { "TOTALNET" }, new object[] { 800.0 }));
            modUser user = Given.User();
            user.CompanyName = "ALDERIA SECURITIES";
            var period = new FinancialGridFilter { StartDate = new DateTime(2026, 4, 1), EndDate = new DateTime(2026, 4, 30), strMain = "", strSub = "", ExchangeName = "NSE" };
            // PrintWithoutTxn is set to 1 so that a client with an empty body still gets an
            // opening row and a closing balance.
            var criteria = new FinanceFilterCriteria { PrintWithoutTxn = 1, EntireExchange = 1, EntireOperation = 1, EntireSegment = 1 };
            var report = new FinancialStatementDOSPrint.Ledger(new List<getClientlisttable> { new getClientlisttable { OOWNCODE = "A1", FIBSACCT = "ALPHA", CTERMCODE = "T1" } },
                period, user, criteria) { tcOutputfile = "finstatement_opening.lst" };

            // The empty DataTable gives the client no transaction rows at all.
            report.PrintBody(new DataTable(), "");

            // The ledger is read back from the download folder under the name set in tcOutputfile.
            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "finstatement_opening.lst");
            Assert.Contains(lines, l => l.Contains("Opening Debit Balance :") && l.Contains("800.00"));
            Assert.Contains(lines, l => l.Contains("Net Debit Balance (DR)"));
            Assert.DoesNotContain(lines, l => l.Contains("Credit Balance"));
        }
    }
}
