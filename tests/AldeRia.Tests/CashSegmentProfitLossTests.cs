using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cash segment's actual profit and loss list.</summary>
    [Collection("OracleStandIn")]
    public class CashSegmentProfitLossTests
    {
        // The ledger report's rows come back with each client's name and address, and the report
        // runs on angle 2 whatever angle the screen holds.
        [Fact]
        public void ActualProfitLossListsTheClientsOnAngleTwo()
        {
            Given.Prepare();
            OracleStandIn.Load("Actualprofitloss", Given.TextTable(new[] { "party", "address1" }, new object[] { "ASHA RAO", "12 MG ROAD" }));
            ModTurnoverSC criteria = new ModTurnoverSC { tnAngleselection = 9, tcExchangecode = "NSE", tcBooktypecode = "N", tdStartdate = new DateTime(2026, 4, 1), tdEnddate = new DateTime(2026, 4, 30) };

            List<getJobbingDeliverySC> rows = Given.Unpack<getJobbingDeliverySC>(new bllCashSegmentCumulative(Given.User()).getActualprofitloss(criteria, "REP_80"), 0);

            Assert.Equal("ASHA RAO", rows.Single().clientname);
            Assert.Equal("12 MG ROAD", rows.Single().address);
            Assert.Equal(2, OracleStandIn.Runs.Single(r => r.CommandText == "Actualprofitloss")["tnAngleselection"]);
        }
    }
}
