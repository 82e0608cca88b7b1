using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The bill data generation batch, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BillDataGenerationTests
    {
        // A settlement with its bill prefix and the firm's settings: validated, its chosen steps run
        // one after the other, then its financial posting.
        [Fact]
        public void BatchRunsTheChosenStepsThenPostsAndReportsSuccess()
        {
            Given.Prepare();
            modUser user = Given.User();
            user.dLicencedt = "31/12/2026";
            OracleStandIn.Load("from billprefix", Given.Table(new[] { "CPREFIX" }, new object[] { "NB" }));
            OracleStandIn.Load("FROM MST_TRN_OPTSETT", Given.Table(new[] { "CURRENCYFU_MINIMUM", "DERIVATIVEFU_MINIMUM", "RUNSEPARATEFORREGSTT",
                "ADDSCRIPNAMEINCN", "ADDSCRIPNAMEINPARTYBILL", "SPLITSAUDABLEINCUSTAG", "ADDSCRIPNAMEINPARTYTAG" }, new object[] { 0, 0, 1, 0, 0, 0, 0 }));
            BillDataGenerationEntity settlement = new BillDataGenerationEntity
            {
                ExchangeName = "NSE", BookType = "N", GroupCode = "N", Settlement = 2026101, ToSettlementIn = 2026101,
                FromDate = new DateTime(2026, 12, 1), RunTurnBrok = true, RunDelBrok = true, ProceeBillData = true, FinPostingEnable = true
            };

            string result = new bllValidateBillDataGeneration(user).GlobalBillDataGeneration(new List<BillDataGenerationEntity> { settlement });

            // Each step that reports a good run with its own text lets the next one run: the
            // turnover, delivery brokerage and bill data steps, then the posting.
            Assert.Equal(new[] { "Sproc_F_BillData_Generate_Term2_BSE_NSE_SQlV3", "pack_brokeragecalaculation.PROC_BROKERAGECHARGECALNSX",
                "Execute_ProcessBillData", "Execute_FinancialPosting" },
                OracleStandIn.Runs.Where(r => r.CommandType == System.Data.CommandType.StoredProcedure).Select(r => r.CommandText));
            Assert.Equal(DAL.bllBase.strSuccessMessage, result);
        }
    }
}
