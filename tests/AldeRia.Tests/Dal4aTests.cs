using System;
using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL screens brought in by s4dal1 (branch master, NBFC ledger stock) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Dal4aTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static BranchMasterParam Branch()
        {
            return new BranchMasterParam { icfirmnumber = "1001", icfinancialyear = "2026", icbranchcode = " B01 ", icbranchname = "MAIN", innoofcopies = 2 };
        }

        [Fact]
        public void BranchMasterUpdateSavesThroughItsProcedureAndAnswersYes()
        {
            OracleStandIn.Clear();

            string result = new dalBranchMaster(User()).GetBranchMasterUpdate(Branch(), "Update");

            Assert.Equal("YES", result);
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText == "SP_ABRANCHMASTERUPDATE");
            Assert.Equal(CommandType.StoredProcedure, save.CommandType);
            Assert.Equal(" B01 ", save["@ICBRANCHCODE"]);
            Assert.Equal("MAIN", save["@ICBRANCHNAME"]);
            Assert.Equal(2d, Convert.ToDouble(save["@INNOOFCOPIES"]));
        }

        [Fact]
        public void BranchMasterActionOtherThanInsertUpdateDeleteSavesNothingAndReturnsTheFailure()
        {
            OracleStandIn.Clear();

            string result = new dalBranchMaster(User()).GetBranchMasterUpdate(Branch(), "View");

            Assert.NotEqual("YES", result);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "SP_ABRANCHMASTERUPDATE");
        }

        [Fact]
        public void BranchMasterListReadsTheFirstPageOfTheFirmsBranches()
        {
            OracleStandIn.Clear();
            DataTable rows = new DataTable();
            rows.Columns.Add("icbranchcode");
            rows.Rows.Add("B01");
            OracleStandIn.Load("from isbrmast ob", rows);

            int count;
            DataSet list = new dalBranchMaster(User()).GetBranchMasterView(null, false, out count, false, "");

            Assert.Equal("B01", list.Tables[0].Rows[0]["icbranchcode"]);
            OracleRun query = OracleStandIn.Runs.Last(r => r.CommandText.Contains("from isbrmast ob"));
            Assert.Contains("ob.ibfirmnumber='1001'", query.CommandText);
            Assert.Contains("FETCH NEXT 200 ROWS ONLY", query.CommandText);
        }

        [Fact]
        public void NbfcLedgerStockReturnsTheReportsRows()
        {
            OracleStandIn.Clear();
            DataTable rows = new DataTable();
            rows.Columns.Add("cclientcode");
            rows.Rows.Add("C01");
            OracleStandIn.Load("NbfcLedgerstock", rows);

            DataSet result = new dalDebitCreditNote(User()).NBFCLedgerStock(new ModBankSumParamSC
            {
                tcFormName = "fmNBFCsLedgerStock", tdTransaction = "31/03/2026", tdFinancialupto = "31/03/2026",
                tcSecurityFirmnumber = "1001", tcNbfcFirmnumber = "2001", tcIncludeMarginaccount = "1", tcClearbalance = "0"
            });

            Assert.Equal("C01", result.Tables[0].Rows[0]["cclientcode"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "NbfcLedgerstock");
            Assert.Equal("2001", run["tcNbfcFirmnumber"]);
        }

        [Fact]
        public void NbfcLedgerStockWithNoRowsFailsWithItsMessage()
        {
            OracleStandIn.Clear();

            Exception error = Assert.ThrowsAny<Exception>(() => new dalDebitCreditNote(User()).NBFCLedgerStock(new ModBankSumParamSC
            {
                tcFormName = "fmNBFCsLedgerStock", tdTransaction = "31/03/2026", tdFinancialupto = "31/03/2026",
                tcSecurityFirmnumber = "1001", tcNbfcFirmnumber = "2001", tcIncludeMarginaccount = "1", tcClearbalance = "0"
            }));

            Assert.Contains("No Records Found", error.Message);
        }

        [Fact]
        public void CrossMonthByBranchRunsTheBranchReportAndEmptyResultsFail()
        {
            OracleStandIn.Clear();
            DataTable rows = new DataTable();
            rows.Columns.Add("cbranchcode");
            rows.Rows.Add("B01");
            OracleStandIn.Load("getBranchcrossmonth", rows);
            DateTime start = new DateTime(2026, 4, 1), end = new DateTime(2026, 6, 30);

            DataTable result = new DALCrossMonth(User()).getCrossmonth(1, "NSE", 1, "N", 0, 0, start, end, 0, 1, 0, "", "", "", "", 0, 0, 0, 0,
                1, "", 1, "", 1, "", "", "", 0, "Branch");

            Assert.Equal("B01", result.Rows[0]["cbranchcode"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getBranchcrossmonth");
            Assert.Equal(start, run["tdStartdate"]);
            Exception error = Assert.ThrowsAny<Exception>(() => new DALCrossMonth(User()).getCrossmonth(1, "NSE", 1, "N", 0, 0, start, end, 0, 1, 0, "", "", "", "",
                0, 0, 0, 0, 1, "", 1, "", 1, "", "", "", 0, "Zone"));
            Assert.Equal("NO DATA FOUND", error.Message);
        }
    }
}
