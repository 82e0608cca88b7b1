using System;
using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The transaction book's cash-equivalent and summary jobs (dalTransactionBook.3) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S76Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static DataTable Table(string column, params string[] values)
        {
            DataTable table = new DataTable();
            table.Columns.Add(column, typeof(string));
            foreach (string value in values)
                table.Rows.Add(value);
            return table;
        }

        // The summary hands the cash filter on as given and the rewritten one (firm, status and
        // trade account read from their joined tables) as the settlement filter.
        [Fact]
        public void TransactionSummaryRewritesTheCashFilterForTheSettlementJoin()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("Transactionsummary", Table("CCLIENTCODE", "C1", "C2"));

            DataTable summary = new dalTransactionBook(User()).getTransactionsummary(1, "FIRM='1001' AND STATUS='A'", "FO", "BILL",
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
            OracleStandIn.Load("ExportCashequivalent", Table("RESULT", "/tmp/exp/done"), Table("T", "/tmp/exp/cash.txt"));

            string tcExportFlNm;
            DataTable files;
            string result = new dalTransactionBook(User()).getExportCashequivalent("/tmp/exp/", "cash", new DateTime(2026, 4, 30),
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
            new dalTransactionBook(User()).getExportCashequivalent("/tmp/exp/", "cash", new DateTime(2026, 4, 30),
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
            OracleStandIn.Load("Cashequivalentbalance", Table("CCLIENTCODE", "C1", "C2"));

            DataSet balances = new dalTransactionBook(User()).getCashEquivalentBalance(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30),
                0, 0, 0, "", 0, 0, 0, 0, 1, "NSE;MCX", 0, 0, 0, 0);

            Assert.Equal(2, balances.Tables.Count);
            Assert.All(balances.Tables.Cast<DataTable>(), table => Assert.Equal(2, table.Rows.Count));
            Assert.Equal(new[] { "NSE", "MCX" }, OracleStandIn.Runs.Where(r => r.CommandText == "Cashequivalentbalance")
                .Select(r => (string)r["tcFirmfilter"]).ToArray());
        }

        // The demat request register is saved by its procedure for the user's firm and year into
        // the chosen folder.
        [Fact]
        public void DematRequestRegisterIsSavedByItsProcedure()
        {
            OracleStandIn.Clear();

            string message = new dalTransactionBook(User()).SaveDematRequestRegister("demreq.txt", new GetDirPath { DirPath = "/tmp/out/" });

            Assert.Equal("Demat Request Register has been saved in folder - ", message);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "proc_demat_request_register");
            Assert.Equal(CommandType.StoredProcedure, run.CommandType);
            Assert.Equal("1001", run["in_firmname"]);
            Assert.Equal("2026", run["in_price_reference"]);
            Assert.Equal("demreq.txt", run["in_filename"]);
            Assert.Equal("/tmp/out/", run["in_output_location"]);
        }
    }
}
