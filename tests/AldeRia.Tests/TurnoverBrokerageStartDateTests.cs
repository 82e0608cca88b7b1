using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The turnover brokerage start-date screen's client list, through its screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class TurnoverBrokerageStartDateTests
    {
        // Each client with a start date comes back with its code, name, group and location.
        [Fact]
        public void StartDateClientListMapsTheClientsRows()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM TRN_CLTTRNOVERSTART A", Given.Table(new[] { "cagcode", "cname", "dstartdate", "clocation", "cgrpname" }, new object[] { "C001", "RAVI", new DateTime(2026, 4, 1), "PUNE", "GRP1" }));

            List<modTurnOverBrokStartDt> list = Given.Unpack<modTurnOverBrokStartDt>(new bllTurnOverBrokStartDt(Given.User()).GetTurnBrokClilist(""));

            modTurnOverBrokStartDt client = Assert.Single(list);
            Assert.Equal("C001", client.OOWNCODE);
            Assert.Equal("RAVI", client.FIBSACCT);
            Assert.Equal("GRP1", client.TERMINALCODE);
            Assert.Equal("PUNE", client.BRANCHCODE);
        }

        // Removing a client's start date commits the delete.
        [Fact]
        public void RemovingAStartDateCommitsTheDelete()
        {
            Given.Prepare();

            new bllTurnOverBrokStartDt(Given.User()).DeleteData("C001");

            List<string> runs = OracleStandIn.Runs.Select(r => r.CommandText).ToList();
            Assert.Equal("COMMIT", runs[runs.IndexOf("SP_DEL_TURNOVERBROKSTARTDATE") + 1]);
        }
    }
}
