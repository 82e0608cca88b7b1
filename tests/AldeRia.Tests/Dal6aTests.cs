using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL screens brought in by s6dal1 (branch operator security, beneficiary charges) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Dal6aTests
    {
        private static modUser User(string tradeAllow)
        {
            return new modUser { FirmNumber = " 1001 ", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", TradeAllow = tradeAllow };
        }

        [Fact]
        public void BrokerListOfAnOperatorWithTradeBranchesIsLimitedToThoseBranches()
        {
            OracleStandIn.Clear();

            new dalBranchOpSecurity(User(",B01,B02,")).GetBrokMast("OP1");

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("clbrokmst"));
            Assert.Contains("ccndycloginlmt.cbranchcode in ('B01','B02')", run.CommandText);
            Assert.Contains("brokpermission.cbranchcode in ('B01','B02')", run.CommandText);
            Assert.Contains("AND (clgrplmt.cgrouplimitcode in ('B01','B02')))", run.CommandText);
            Assert.Contains("cname not in ('Master','Administrator')", run.CommandText);
            Assert.Equal("OP1", run["tcoperator"]);
        }

        [Fact]
        public void BrokerListOfAnOperatorWithoutTradeBranchesIsForMasterAndAdministratorOnly()
        {
            OracleStandIn.Clear();

            new dalBranchOpSecurity(User(",")).GetBrokMast("OP1");

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("clbrokmst"));
            Assert.DoesNotContain("cbranchcode in (", run.CommandText);
            Assert.Contains("cname in ('Master','Administrator')", run.CommandText);
        }

        [Fact]
        public void BeneficiaryChargesExportRunsItsProcedureForTheTrimmedFirm()
        {
            OracleStandIn.Clear();

            string result = new dalBeneficaryCharges(User("")).fnExecuteProcedure("/tmp/out/bencharges.txt", "DP", new GetDirPath { DirPath = "/tmp/out/" });

            Assert.Equal("ON", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "sps_exportworldspantoapollobeneficiarycharges");
            Assert.Equal(CommandType.StoredProcedure, run.CommandType);
            Assert.Equal("1001", run["amode"]);
            Assert.Equal("2026", run["financialyear"]);
            Assert.Equal("bencharges.txt", run["_mfilen"]);
            Assert.Equal("/tmp/out/", run["path1"]);
        }

        [Fact]
        public void BackOfficeSmsGridReadsTheClientsRowsOfTheFirm()
        {
            OracleStandIn.Clear();
            DataTable rows = new DataTable();
            rows.Columns.Add("CLI_CODE");
            rows.Columns.Add("STATUS");
            rows.Rows.Add("C01", "SENT");
            OracleStandIn.Load("FROM sms_master", rows);

            DataTable result = new dalBackOffice(User("")).LDSmsGridInform("C01");

            Assert.Equal("SENT", result.Rows.Cast<DataRow>().Single()["STATUS"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("sms_master"));
            Assert.Equal("C01", run["clicode"]);
        }

        [Fact]
        public void ClientWiseDPChargesSummaryRunsItsProcedureWithTheChargeAboveAmount()
        {
            OracleStandIn.Clear();
            DataTable rows = new DataTable();
            rows.Columns.Add("CLIENTCODE");
            rows.Rows.Add("C01");
            OracleStandIn.Load("Clientdpcsummary", rows);

            DataTable result = new dalClientWiseDPCSummary(User("")).ClientDPCSummary(new System.DateTime(2026, 4, 1), new System.DateTime(2026, 4, 30), 7, 1, 0, 1, "NSE", 1, 500);

            Assert.Equal("C01", result.Rows[0]["CLIENTCODE"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "Clientdpcsummary");
            Assert.Equal(500, System.Convert.ToInt32(run["tnChargeabove"]));
            Assert.Equal("NSE", run["tcExchangecode"]);
        }
    }
}
