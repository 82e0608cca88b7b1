using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cross-month screen's brokerage statement of a client.</summary>
    [Collection("OracleStandIn")]
    public class BrokerageStatementTests
    {
        // The statement takes the client and its charges from the order book's first row, with the
        // month and client asked for as parameters; columns the rows lack read empty or zero.
        [Fact]
        public void StatementReadsTheClientsChargesForTheMonth()
        {
            Given.Prepare();
            OracleStandIn.Load("GetOrderDetailsBromStatement", Given.Table(new[] { "OOWNCODE", "CLIENTNAME", "NSTAX", "NCGST" }, new object[] { "C001", "ASHA RAO", 12.5, 3.0 }));

            getExtraLevies statement = new BLLCrossMonth(Given.User()).getOrderDetailsBromStatement("clerk", "202604", "C001", 1, "N", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "", "", "", "", "", "");

            Assert.Equal("C001", statement.OOWNCODE);
            Assert.Equal("ASHA RAO", statement.CLIENTNAME);
            Assert.Equal(12.5, statement.NSTAX);
            Assert.Equal(0, statement.NIGST);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "GetOrderDetailsBromStatement");
            Assert.Equal("202604", run["CYYYYMM"]);
            Assert.Equal("C001", run["CCLIENTCODE"]);
        }
    }
}
