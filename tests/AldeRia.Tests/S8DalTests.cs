using System;
using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL jobs brought in by s8dal (client DP id save, zonal master save, financial balance update, cash bank receipt import, delivery brokerage save, state-wise stamp save) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8DalTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        [Fact]
        public void ClientDpIdSaveRunsItsProcedureWithBlankIdsAsASpace()
        {
            OracleStandIn.Clear();
            ClientmasterSplitdpid dp = new ClientmasterSplitdpid
            {
                icclientcode = "C001", icfirmnumber = "1001", icuseraction = "A", iccterminal = "T1",
                icclientdpid = "IN300001", icclientdpcode = "", icholdingcost = 12.5
            };

            string result = new dalclientdpidmaster(User()).GetdpidDetails(dp, "A");

            Assert.Equal(Constants.SUCCESSFULSAVE, result);
            Assert.False(ErrorHelper.HasError(result));
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText == "USP_CLIENTDPID");
            Assert.Equal("IN300001", save["DPID"]);
            Assert.Equal(" ", save["DPCODE"]);
            Assert.Equal("2026", save["YEAR"]);
            Assert.Equal(12.5, save["HOLDINGCOST"]);
        }

        [Fact]
        public void ZonalSaveAddsThroughOneProcedureAndDeletesByKeyAndSucceedsForItsScreen()
        {
            OracleStandIn.Clear();
            ZonalParam zone = new ZonalParam { iczonalcode = "Z1", icfirmnumber = "1001", icfinancialyear = "2026", iczonalname = "West", icuseraction = "A" };

            Assert.Equal("", new global::BLL.bllZonalMaster(User()).GetZoneDetails(zone, Commandaction.Add));
            Assert.Equal("", new global::BLL.bllZonalMaster(User()).GetZoneDetails(zone, Commandaction.Delete));

            OracleRun add = OracleStandIn.Runs.Single(r => r.CommandText == "USP_IUD_ZONALMASTER_RECORD");
            Assert.Equal("West", add["ICZONALNAME"]);
            Assert.Equal("A", add["ICUSERACTION"]);
            OracleRun delete = OracleStandIn.Runs.Single(r => r.CommandText == "USP_DELETE_ZONALMASTER_RECORD");
            Assert.Equal("Z1", delete["ICZONALCODE"]);
        }

        [Fact]
        public void FinancialBalanceRunsTheNewProcedureOnlyWhenAsked()
        {
            OracleStandIn.Clear();

            new DALFinBalance(User()).getFinBal("A100", new DateTime(2026, 4, 1), 1);
            new DALFinBalance(User()).getFinBal("A200", new DateTime(2026, 4, 1), 0);

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "spUpdateFinancialBalance_new");
            Assert.Equal("A100", run["a_icAccCode"]);
            Assert.Equal(new DateTime(2026, 4, 1), run["a_idtUserDate"]);
            Assert.Equal("A200", OracleStandIn.Runs.Single(r => r.CommandText == "spUpdateFinancialBalance")["a_icAccCode"]);
        }

        [Fact]
        public void CashBankImportRefusesAFileAlreadyUploadedElseSucceeds()
        {
            ReciptImportExcParam param = new ReciptImportExcParam { ICFIRMNUMBER = "1001", ICFINANCIALYEAR = "2026", ICIMPORTFILE = "bank.csv" };
            DataTable uploaded = new DataTable();
            uploaded.Columns.Add("FILENAME");
            uploaded.Columns.Add("NEWFILENAME");
            OracleStandIn.Clear();
            OracleStandIn.Load("FROM LDFILEUPLOAD", uploaded);

            Assert.Equal(M.successstatus.SUCCESS, new dalCashBankLOGreg(User()).ExeProcRecipImport(param, "I"));
            Assert.Equal("bank.csv", OracleStandIn.Runs.Single(r => r.CommandText == "Cospreciptimport")["ICIMPORTFILE"]);

            uploaded.Rows.Add("bank.csv", "bank_0401.csv");
            OracleStandIn.Clear();
            OracleStandIn.Load("FROM LDFILEUPLOAD", uploaded);

            string refused = new dalCashBankLOGreg(User()).ExeProcRecipImport(param, "I");

            Assert.StartsWith("This file is already imported on bank_0401.csv", refused);
        }

        [Fact]
        public void DeliveryBrokerageSavePicksTheGeneralOrTheDeviceProcedure()
        {
            DeliveryBrokerageParam param = new DeliveryBrokerageParam { icbrokcode = "B1", icuseraction = "A", icdevice = "D9", incontractbrok = "0" };
            OracleStandIn.Clear();

            string general = new dalDeliveryBrokerage(User()).GetDeliveryBrokerageUpdate(param, LdConstants.ADD, LdConstants.strAddOnBrokerage);
            string device = new dalDeliveryBrokerage(User()).GetDeliveryBrokerageUpdate(param, LdConstants.EDIT, "DEVICE");

            Assert.Equal(LdMessage.strINFO001, general);
            Assert.Equal(LdMessage.strINFO001, device);
            Assert.Equal("B1", OracleStandIn.Runs.Single(r => r.CommandText == "AldeRia.PROC_GENERAL_BROKERAGE_UPDATION")["icbrokcode"]);
            Assert.Equal("D9", OracleStandIn.Runs.Single(r => r.CommandText == "AldeRia.PROC_DEVICE_BROKERAGE_UPDATION")["icdevice"]);
            Assert.NotEqual(LdMessage.strINFO001, new dalDeliveryBrokerage(User()).GetDeliveryBrokerageUpdate(param, "VIEW", ""));
        }

        [Fact]
        public void StateWiseStampSaveReplacesTheExchangesRow()
        {
            DataTable count = new DataTable();
            count.Columns.Add("ncount", typeof(int));
            count.Rows.Add(1);
            OracleStandIn.Clear();
            OracleStandIn.Load("select count(*) ncount from slsanscheme", count);
            StateWiseStampSC row = new StateWiseStampSC
            {
                cExchcode = "NSE", Cstate = "MH ", Ccashsearchcode = "EQ", cStampon = "B", nJobstampcharges = "0.003", nDeliverystampcharges = "0.015",
                nJobstampocharges = "0", nDeliverystampocharges = "0", nMinimumamount = "0", nMaximumamount = "0", nAgriJobstampcharges = "0",
                nBondJobstampcharges = "0", nBondJobstampocharges = "0", nBondDeliverystampcharges = "0", nBondDeliverystampocharges = "0",
                NDAYMINIMUMAMOUNT = "0", NDAYMAXIMUMAMOUNT = "0"
            };

            string result = new DALStateWiseStamp(User()).InsertUpdateComDet(new System.Collections.Generic.List<StateWiseStampSC> { row });

            Assert.Equal("Info~Record Updated Successfully", result);
            Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("delete from slsanscheme") && r.CommandText.Contains("s.cexchangecode='NSE'"));
            Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("insert into slsanscheme") && r.CommandText.Contains("'NSE','MH','B',0.003,0.015"));
        }
    }
}
