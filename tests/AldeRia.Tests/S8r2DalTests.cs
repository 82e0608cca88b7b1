using System;
using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL jobs brought in by s8r2d (the chat save of the menu/role screen, the pool details report, the contract-number run of bill generation, the global charges save) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8r2DalTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        [Fact]
        public void ChatMessageIsInsertedUnderTheSenderAndCountsAsSaved()
        {
            OracleStandIn.Clear();

            string status = new global::BLL.bllGroupMenuRoleUser(User()).GetChatMessage("  market opens late  ");

            Assert.Equal("00", status);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("INSERT INTO HPS_CHAT_MESSAGES"));
            Assert.Equal("clerk", run["Sender"]);
            Assert.Equal("market opens late", run["MessageText"]);
        }

        [Fact]
        public void PoolDetailsReportPassesTheFiltersToThePoolTransactionsAndReturnsThem()
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("CSCRIPCODE");
            rows.Rows.Add("500325");
            OracleStandIn.Clear();
            OracleStandIn.Load("getPooltransaction", rows);
            PoolDetailsparam param = new PoolDetailsparam
            {
                Startdate = new DateTime(2026, 4, 1), Enddate = new DateTime(2026, 4, 30), cExchangecode = "NSE", nEntireexchange = 0,
                cTransactiontype = "R", cDepository = "NSDL", nIncludedirectpayout = 1, nEntirebranch = 1, nEntireregion = 1, nEntirezone = 1
            };

            DataTable result = new dalPoolDetails(User()).getpooldetails(param);

            Assert.Equal("500325", result.Rows[0]["CSCRIPCODE"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getPooltransaction");
            Assert.Equal("NSE", run["tcExchangecode"]);
            Assert.Equal(1, run["tnValue3"]);
            Assert.Equal(new DateTime(2026, 4, 30), run["tdEnddate"]);
        }

        [Fact]
        public void CommonContractNumbersRunForTheBillsExchangeGroupAndSettlement()
        {
            OracleStandIn.Clear();
            BillDataGenerationEntity bill = new BillDataGenerationEntity
            {
                GenComContNo = true, ExchangeName = "BSE", GroupCode = "RL", Settlement = 2026041, FromDate = new DateTime(2026, 4, 7)
            };

            string result = new dalBillDataGeneration(User()).Execute_ContractNumber(bill);

            Assert.Equal("Y", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "spGenerateCommonContNumbers");
            Assert.Equal("1001", run[ENTITYCONTROL.FIRMNO]);
            Assert.Equal("BSE", run[BILLGENERATIONENTITY.EXCDESC]);
            Assert.Equal(2026041, run[BILLGENERATIONENTITY.SETTLEMENTNO]);
        }

        [Fact]
        public void GlobalChargeSaveRunsTheChargeProcedureForTheScreensAction()
        {
            OracleStandIn.Clear();
            getglobalcharges charge = new getglobalcharges { icuact = "A", CCHARGECODE = "IGR", CCHARGEDESC = "IGR tax", CDEFAULT = "Y", icgriddetails = "grid.xml" };

            string result = new dalGlobalCharges(User()).GetGlobalChargeDetails(charge, DAL.Properties.CommonResEnglish.ADD);

            Assert.Null(result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "DAL.PRICALC_GLOBALCHARGE");
            Assert.Equal("2026", run[DAL.Properties.CommonResEnglish._YEAR]);
            Assert.Equal("IGR", run[DAL.Properties.CommonResEnglish._CCHARGECODE]);
            Assert.Equal("grid.xml", run[DAL.Properties.CommonResEnglish._ICGRIDDETAILS]);
        }
    }
}
