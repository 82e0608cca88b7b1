using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The finance screen's weekly ledger exports and the depository voucher export, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class FinanceScreenExportTests
    {
        private static readonly DateTime Start = new DateTime(2026, 4, 1), End = new DateTime(2026, 4, 7);

        private static void Site()
        {
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in new[] { "BMExe.dll", "BMExeX64.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(site, "bin", dll), true);
            AppDomain.CurrentDomain.SetData(".appPath", site + Path.DirectorySeparatorChar);
        }

        private static string[] Entries(ICSharpCode.SharpZipLib.Zip.ZipFile archive)
        {
            using (archive)
                return archive.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>().Select(e => new StreamReader(archive.GetInputStream(e)).ReadToEnd()).ToArray();
        }

        private static clsZipFile Weekly(string product, out string output)
        {
            string sebi;
            return new bllFinanceScreen(Given.User()).getSubFinClientlisttable(Start, End, "A1", "", null, "", product, 0, out output, out sebi, 0, 0, End, 0, "", 0, 0, 0, 0, 0, "");
        }

        // The weekly ledger lists the clients it mails to, from the digital client filter, and keeps
        // their rows in the file it names.
        [Fact]
        public void WeeklyLedgerListsTheClientsToMailAndWritesTheirRows()
        {
            Given.Prepare();
            OracleStandIn.Load("Financedigitalclifilter", Given.TextTable(new[] { "CCLIENTCODE", "CNAME1", "CCONTACTPERSON1", "CEMAILID1", "SUBJECT" },
                new object[] { "A1", "ANIL", "ANIL K", "a1@mail.in", "Weekly ledger" }));
            string output;

            clsZipFile zip = Weekly(Model.Constant.FINANCE_WEEKLY_LEDGER, out output);

            EmailLogGrid row = Assert.Single(Given.Unpack<EmailLogGrid>(zip, 0));
            Assert.Equal("A1 ANIL a1@mail.in Weekly ledger", $"{row.CCLIENTCODE} {row.CNAME1} {row.CEMAILID1} {row.Subject}");
            Assert.Contains("a1@mail.in", File.ReadAllText(output));
        }

        // The exchange ledger gathers the digital details, the ledger and stock rows and the
        // company and setup tables under the names its print reads.
        [Fact]
        public void ExchangeLedgerNamesItsTablesForThePrint()
        {
            Given.Prepare();
            OracleStandIn.Load("getWeeklyledger", Given.TextTable(new[] { "a", "CCLIENTCODE" }, new object[] { "L", "A1" }, new object[] { "S", "A1" }, new object[] { "L", "A2" }));
            OracleStandIn.Load("getWeeklystock", Given.TextTable(new[] { "CISIN" }, new object[] { "INE001" }), Given.TextTable(new[] { "CISIN" }));
            string output, sebi;

            DataSet ledger = new bllFinanceScreen(Given.User()).getWeeklyLedgerPDF(Start, End, "A1", "", "", 1, out output, out sebi, 0, 0, End, 0, 0, 0, 0, 0, 0, "");

            Assert.Equal("FINVOUCHTABLE FINREJVOUCHTABLE FINCLEARINGMINTABLE COMPANYMAST SETUPPARA", string.Join(" ", ledger.Tables.Cast<DataTable>().Take(5).Select(t => t.TableName)));
            Assert.Equal(new[] { 2, 1, 1 }, new[] { ledger.Tables[1].Rows.Count, ledger.Tables[2].Rows.Count, ledger.Tables[5].Rows.Count });
        }

        // The exchange weekly ledger of an earlier financial year gives the user his own year back.
        [Fact]
        public void ExchangeWeeklyLedgerOfAnEarlierYearGivesTheUserHisYearBack()
        {
            Given.Prepare();
            modUser user = Given.User();

            new DAL.dalFinanceScreen(user).getSubFinClientlisttable(Start, End, "A1", "", "2025", Model.Constant.FINANCE_WEEKLY_Exchange, 0, 0, 0, 0, 0, "");

            Assert.Equal("2026", user.FinancialYear);
        }

        // The NSDL voucher export writes the bill rows to its file and hands back each client's fees.
        [Fact]
        public void NsdlVoucherExportMapsEachClientsFees()
        {
            Given.Prepare();
            OracleStandIn.Load("getNSDLBillDetails", Given.Table(new[] { "ClientCode", "Fees" }, new object[] { "A1", 125 }));

            clsZipFile zip = new bllFinanceScreen(Given.User()).getNSDLVoucherDetails("NSDL", "2026", "41", "A1", 1, Start, End);

            NSDLVoucherDetails row = Assert.Single(Given.Unpack<NSDLVoucherDetails>(zip, 0));
            Assert.Equal("A1 125", $"{row.ClientCode} {row.Fees}");
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "getNSDLBillDetails");
        }

        // The digital statements go to the signing file as one "111" line a contract, with its
        // trading account, action, exchange and date, and the file comes back zipped.
        [Fact]
        public void DigitalStatementsGoToTheSigningFileOneLineAContract()
        {
            Given.Prepare();
            Site();
            OracleStandIn.Load("Financedigitalclifilter", Given.TextTable(new[] { "contractid", "client_id", "client_type", "cFilesByDprId", "cAction", "cTradingAc", "cSubBrkCode", "cExchange", "dTransactionDt", "cClientScrip", "nDigitalQty", "cSegment", "cRemark", "ccenterCode", "ccl_conf", "dSettldate" },
                new object[] { "1", "A1", "C", "A1_ledger.pdf", "0", "A1", "", "NSE", "2026-04-01", "", "1", "CM", "", "", "", "" }));
            string output;

            clsZipFile zip = Weekly(Model.Constant.FINANCE_WEEKLY_FINDIGITAL, out output);

            string line = Assert.Single(Entries(new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream))));
            Assert.StartsWith("111,A1,,0,NSE,01042026,,1,0,", line);
        }

        // The ledger print's CSV choice writes a file for each listed client that has statement
        // rows, and zips them; a client with rows that is not listed gets none.
        [Fact]
        public void LedgerCsvsGoOneAListedClient()
        {
            Given.Prepare();
            Site();
            OracleStandIn.Load("getClientprintinformation", Given.TextTable(new[] { "Cli_Code", "Cli_Name" }, new object[] { "A1", "ANIL" }, new object[] { "A2", "ASHA" }));
            OracleStandIn.Load("getFinancialstatement", Given.TextTable(new[] { "Cli_Code", "PARTICULAR" }, new object[] { "A1", "Bill 7" }, new object[] { "A2", "Bill 8" }, new object[] { "A3", "Bill 9" }), Given.TextTable(new[] { "EXCH" }));
            clsZipFile details;

            List<string> files = new bllFinanceScreen(Given.User()).GetFinancialReportNameDig(new FinanceFilterCriteria { StartDate = Start, EndDate = End },
                new FinancialGridFilter { strSub = "", strMain = "", OptionType = "", OptionName = "LPR", StartDate = Start, EndDate = End }, false, out details);

            Assert.Equal(2, Entries(new ICSharpCode.SharpZipLib.Zip.ZipFile(bllBase.getDownloadPath() + files.Single())).Length);
        }
    }
}
