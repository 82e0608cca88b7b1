using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The transaction book's pledge pick-up values, SEBI MTF OTP save, cash-equivalent and summary jobs.</summary>
    [Collection("OracleStandIn")]
    public class TransactionBookTests
    {
        private static modUser CompanyUser()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        private static DataTable TextColumn(string column, params string[] values)
        {
            DataTable table = new DataTable();
            table.Columns.Add(column, typeof(string));
            foreach (string value in values)
                table.Rows.Add(value);
            return table;
        }

        // The pick-up values come back one a row, in the table's order, read by column name.
        [Fact]
        public void PledgePickupValuesKeepTheRowsAndTheirOrder()
        {
            DataTable t = new DataTable();
            foreach (string c in new[] { "tots", "markval", "hcpick", "adddet" })
                t.Columns.Add(c, typeof(double));
            for (int i = 1; i <= 50; i++)
                t.Rows.Add(i * 4.0, i * 1.0, i * 2.0, i * 3.0);

            List<getpledgepickupvalue> list = new bllTransactionBook(CompanyUser()).Fillpledgepickupvalue(t);

            Assert.Equal(50, list.Count);
            Assert.Equal(7.0, list[6].markval);
            Assert.Equal(14.0, list[6].hcpick);
            Assert.Equal(21.0, list[6].adddet);
            Assert.Equal(200.0, list[49].tots);
        }

        // A trade file name that leads out of the download folder is refused before any file is read.
        [Fact]
        public void SaveSebiMtfOtpRefusesAFileNameOutsideTheDownloadFolder()
        {
            ArgumentException ex = Assert.Throws<ArgumentException>(() => new bllTransactionBook(CompanyUser()).saveSEBIMtfOTP("../../../otp.obp", "10.0.0.1", "HO", null));
            Assert.Equal("fileName", ex.ParamName);
        }

        // A row the quarterly file cannot be written from ends the export with false and the
        // reason, its line number read from the end of the stack trace.
        [Fact]
        public void SebiQuarterlyExportReportsAFailedRowInsteadOfThrowing()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("from company", TextColumn("xchange", "X"));
            string folder = Path.Combine(Path.GetTempPath(), "seiqtr" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            DataTable rows = TextColumn("Scheme", "EQ");
            rows.TableName = "Qtr";
            rows.WriteXml(folder + "qtr.xml", XmlWriteMode.WriteSchema);
            Ldcommon.ldclasslibrary session = new Ldcommon.ldclasslibrary();
            session.Initconnection("ALDERIA", "clerk", "pw", "1001", "2026", "", "", 0, new DateTime(2026, 3, 31), "", false, "", 0);
            DataTable files;

            bool done = new dalTransactionBook(Given.User()).SebiQtrExport("", folder, out files, session, folder + "qtr.xml", new DateTime(2026, 3, 31), "BSE", new DateTime(2026, 3, 31));

            Assert.False(done);
            Assert.StartsWith("Error : ", session.gcErrormessage);
        }

        // The summary hands the cash filter on as given and the rewritten one (firm, status and
        // trade account read from their joined tables) as the settlement filter.
        [Fact]
        public void TransactionSummaryRewritesTheCashFilterForTheSettlementJoin()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("Transactionsummary", TextColumn("CCLIENTCODE", "C1", "C2"));

            DataTable summary = new dalTransactionBook(Given.User()).getTransactionsummary(1, "FIRM='1001' AND STATUS='A'", "FO", "BILL",
                new DateTime(2026, 4, 1), new DateTime(2026, 4, 30));

            Assert.Equal(2, summary.Rows.Count);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "Transactionsummary");
            Assert.Equal("FIRM='1001' AND STATUS='A'", run["tcCashsettlementfilter"]);
            Assert.Equal("F.FIRM='1001' AND AGSBAR.STATUS='A'", run["tcSettlementfilter"]);
            Assert.Equal("FO", run["tcFosettlementfilter"]);
        }

        // With commodity clients only, each exchange operation gets its own export: the first
        // under the given name, the next with the operation before it, and the files of both
        // are gathered.
        [Fact]
        public void CashEquivalentExportRunsOncePerExchangeOperation()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("ExportCashequivalent", TextColumn("RESULT", "/tmp/exp/done"), TextColumn("T", "/tmp/exp/cash.txt"));

            string tcExportFlNm;
            DataTable files;
            string result = new dalTransactionBook(Given.User()).getExportCashequivalent("/tmp/exp/", "cash", new DateTime(2026, 4, 30),
                out tcExportFlNm, out files, "/tmp/exp/summary.xml", 1, "NSE;MCX", 0);

            Assert.Equal("/tmp/exp/done", result);
            Assert.Equal("", tcExportFlNm);
            OracleRun[] runs = OracleStandIn.Runs.Where(r => r.CommandText == "ExportCashequivalent").ToArray();
            Assert.Equal(2, runs.Length);
            Assert.Equal("/tmp/exp/cash.xml", runs[0]["tcXmlfilename"]);
            Assert.Equal("NSE", runs[0]["tcExchangeOperation"]);
            Assert.Equal("/tmp/exp/MCXcash.xml", runs[1]["tcXmlfilename"]);
            Assert.Equal("MCX", runs[1]["tcExchangeOperation"]);
            Assert.Equal(2, files.Rows.Count);
        }

        // Without the commodity-clients choice the operation is not handed on.
        [Fact]
        public void CashEquivalentExportOfAllClientsPassesNoExchangeOperation()
        {
            OracleStandIn.Clear();

            string tcExportFlNm;
            DataTable files;
            new dalTransactionBook(Given.User()).getExportCashequivalent("/tmp/exp/", "cash", new DateTime(2026, 4, 30),
                out tcExportFlNm, out files, "", 0, "NSE", 1);

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "ExportCashequivalent");
            Assert.Equal("", run["tcExchangeOperation"]);
            Assert.Equal(1, Convert.ToInt32(run["tnGrossDebtorsCreditors"]));
        }

        // With commodity clients only, the balance is fetched once per exchange operation, each
        // answer kept as a table of the returned set.
        [Fact]
        public void CashEquivalentBalanceGivesOneTablePerExchangeOperation()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("Cashequivalentbalance", TextColumn("CCLIENTCODE", "C1", "C2"));

            DataSet balances = new dalTransactionBook(Given.User()).getCashEquivalentBalance(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30),
                0, 0, 0, "", 0, 0, 0, 0, 1, "NSE;MCX", 0, 0, 0, 0);

            Assert.Equal(2, balances.Tables.Count);
            Assert.All(balances.Tables.Cast<DataTable>(), table => Assert.Equal(2, table.Rows.Count));
            Assert.Equal(new[] { "NSE", "MCX" }, OracleStandIn.Runs.Where(r => r.CommandText == "Cashequivalentbalance")
                .Select(r => (string)r["tcFirmfilter"]).ToArray());
        }

        // The screen's summary option ("5") packs the summary's rows, each field from the column
        // of its name.
        [Fact]
        public void SummaryOptionPacksTheSummaryRowsByColumnName()
        {
            Given.Prepare();
            OracleStandIn.Load("Transactionsummary", Given.Table(new[] { "CCLIENTCODE", "NBROKERAGE", "DTRANSACTIONDATE" }, new object[] { "C1", 12.5, new DateTime(2026, 12, 10) }));
            DateTime day = new DateTime(2026, 12, 10);

            clsZipFile zip = new bllTransactionBook(CompanyUser()).getSaudaregisterRefresh(1, "FIRM='1001'", "FO", day, "5", 0, day, day, false, 0, 0, 0, 0, null, 0, day);

            modTransactionSummary row = Given.Unpack<modTransactionSummary>(zip, 0).Single();
            Assert.Equal("C1", row.CCLIENTCODE);
            Assert.Equal(12.5, row.NBROKERAGE);
            Assert.Equal(day, row.DTRANSACTIONDATE);
        }

        // The subscription charges' status packs each row of the day's status, the account,
        // trade, side, quantity and DP joined by "~", with its status code and flag.
        [Fact]
        public void SubscriptionChargesStatusPacksTheDaysRows()
        {
            Given.Prepare();
            OracleStandIn.Load("Subscriptionchargesstatus", Given.TextTable(new[] { "accnoarr", "tradeid", "buysellarr", "qtyarr", "dpidarr", "settnoarr", "machineID", "statuscode", "subcharstatus" },
                new object[] { "A1", "T9", "B", "100", "IN300", "2026235", "M1", "2", "E" }));
            DateTime day = new DateTime(2026, 12, 10);

            clsZipFile zip = new bllTransactionBook(CompanyUser()).Subscriptionchargesstatus(day, day, day, day, "Subscription charges and status", 0, 0, "", day);

            ModSubCharStatus row = Given.Unpack<ModSubCharStatus>(zip).Single();
            Assert.Equal("A1~T9~B~100~IN300~", row.buyorsell1);
            Assert.Equal(2, row.Statuscode);
            Assert.Equal('E', row.SubCharStatus);
            Assert.Equal(day, OracleStandIn.Runs.Single(r => r.CommandText == "Subscriptionchargesstatus")["tdTransactiondate"]);
        }

        // The margin pledge register prints each row of the register, a line a row, under the
        // report's heading, to the file named, and hands it back zipped.
        [Fact]
        public void MarginPledgeRegisterPrintsEachRowToTheNamedFile()
        {
            Given.Prepare();
            OracleStandIn.Load("scripisin,tscode,tslot", Given.TextTable(new[] { "party_code", "scrip_name", "quantity" }, new object[] { "C001", "INFOSYS", "150" }));
            DateTime day = new DateTime(2026, 12, 10);

            modUser user = CompanyUser();
            user.BranchID = "1000";

            clsZipFile zip = new bllTransactionBook(user).getDosSaudaregister(1, "", "", day, "2026-12-31", "E", 1, 1, "marginpledge", "Dos_MARGINPLEDGE", 0, out string outputType, 0, day);

            Assert.NotNull(zip);
            Assert.Contains("C001 INFOSYS 150", File.ReadAllText(global::BLL.bllBase.getDownloadPath("", false) + "marginpledge.Dat"));
        }

        // The POA output prints the pledgee/repledgee balance of the day, a line a row.
        [Fact]
        public void PoaOutputPrintsTheDaysPledgeBalance()
        {
            Given.Prepare();
            OracleStandIn.Load("getPledgerepledgebalance", Given.TextTable(new[] { "party_code", "scrip_name", "quantity" }, new object[] { "C002", "WIPRO", "40" }));
            DateTime day = new DateTime(2026, 12, 10);

            clsZipFile zip = new bllTransactionBook(CompanyUser()).getDosSaudaregister(1, "", "", day, "", "", 1, 1, "poabalance", "Dos_POAOutput", 0, out string outputType, 0, day);

            Assert.NotNull(zip);
            Assert.Contains("C002 WIPRO 40", File.ReadAllText(global::BLL.bllBase.getDownloadPath("", false) + "poabalance.Dat"));
        }

        // The transaction book asked for by its named option ("come") runs as option 4 and is
        // recorded under it.
        [Fact]
        public void TransactionBookByItsNamedOptionIsRecordedAsOptionFour()
        {
            Given.Prepare();
            DateTime day = new DateTime(2026, 12, 10);

            clsZipFile zip = new bllTransactionBook(CompanyUser()).getSaudaregisterRefresh(1, "FIRM='1001'", "FO", day, "come", 0, day, day, false, 0, 0, 0, 0, null, 0, day);

            Assert.NotNull(zip);
            Assert.Equal(new[] { 4 }, OracleStandIn.Runs.Where(r => r.CommandText.StartsWith("Insert into OPTIONHISTORY")).Select(r => Convert.ToInt32(r["aspid"])).Distinct());
        }

        // A SEBI MTF OTP pledge save the library accepts ("@@@...") reads as done.
        [Fact]
        public void SaveSebiMtfOtpReportsTheLibrarysAcceptanceAsDone()
        {
            Given.Prepare();
            File.WriteAllBytes(global::BLL.bllBase.getDownloadPath("", false) + "otp.obp",
                Compressor.GetCompressedByteArray(global::Serialization.Server.Serialize(new List<getSebiMTFOtp> { new getSebiMTFOtp() })));
            OracleStandIn.Load("UpdateSebimtfotpPledge", TextColumn("RESULT", "@@@Saved"));

            Assert.Equal("S100", new bllTransactionBook(CompanyUser()).saveSEBIMtfOTP("otp.obp", "10.0.0.1", "HO", new ModPledOTSave()));
        }

        // The pledge reconciliation also updates the negative pledges from its instruction file,
        // found in the download folder.
        [Fact]
        public void PledgeReconciliationUpdatesTheNegativePledgesFromItsFile()
        {
            Given.Prepare();
            string file = global::DAL.bllBase.getDownloadPath() + "pledgereco.xml";
            File.WriteAllText(file, "<pledges />");

            new dalTransactionBook(Given.User()).Pledgepoarecoadd("pledgereco.xml", new DateTime(2026, 12, 10));

            Assert.Equal(file, OracleStandIn.Runs.Single(r => r.CommandText == "UpdateNegativePledge")["tcValue"]);
        }

        // The automatic inter-settlement save hands on the auto-allocate choice it is given.
        [Fact]
        public void AutoInterSettlementSaveHandsOnTheAutoAllocateChoice()
        {
            Given.Prepare();
            DateTime day = new DateTime(2026, 12, 10);

            new dalTransactionBook(Given.User()).SaveAutointersettleinst("summ.xml", "break.xml", day, day, day, day, 0, 0, 0, 0);

            Assert.Equal(0, Convert.ToInt32(OracleStandIn.Runs.Single(r => r.CommandText == "SaveAutointersettleinst")["tnOption"]));
        }

        // The uploaded own transactions come back as ledger lines, read by column name.
        [Fact]
        public void UploadedOwnTransactionsComeBackAsLedgerLines()
        {
            Given.Prepare();
            string[] columns = { "dpid", "clientid", "isin", "trandate", "trandesc", "settno", "settletype", "orderno", "ordertype", "drcr", "trdqty", "value", "balance", "unqid" };
            OracleStandIn.Load("OurTransaction", Given.TextTable(columns, new object[] { "IN300126", "10000001", "INE009A01021", "10/12/2026", "PLEDGE", "2026235", "N", "O1", "B", "D", "25", "1500", "75", "U1" }));
            DateTime day = new DateTime(2026, 12, 10);

            clsZipFile zip = new bllTransactionBook(CompanyUser()).Subscriptionchargesstatus(day, day, day, day, "Uploaded Ax Own Trans,INE009A01021,10000001", 0, 0, "", day);

            MarPOAPLedZoom line = Given.Unpack<MarPOAPLedZoom>(zip).Single();
            Assert.Equal("INE009A01021", line.ISIN);
            Assert.Equal("25", line.Qty);
            Assert.Equal("U1", line.Unq);
        }
    }
}
