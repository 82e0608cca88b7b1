using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The brokerage tally's exchange obligations through the obligation library's procedures.</summary>
    [Collection("OracleStandIn")]
    public class BrokerageTallyTests
    {
        // A cash-market exchange is read through the NSE obligation, and its rows come back in a
        // table named after the exchange, operation and segment, padded with underscores.
        [Fact]
        public void CashMarketObligationIsNamedAfterItsExchangeAndSegment()
        {
            Prepare();
            OracleStandIn.Load("Nseobligation", Table(new[] { "CCLIENTCODE", "NOBLIGATION" }, new object[] { "C001", 2500.0 }));
            DateTime day = new DateTime(2026, 5, 4);
            DataSet second;

            DataSet result = new dalBrokerageTally(User()).getExchObligationData(new List<string> { "NSE" }, new List<string> { "" },
                new List<string> { "CM" }, day, day, 0, out second, 1);

            DataTable table = Assert.Single(result.Tables.Cast<DataTable>());
            Assert.Equal("MTM_NSE_CM_", table.TableName);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "Nseobligation" && Convert.ToString(r["tcExchange"]) == "NSE");
        }
    }
}
