using System;
using System.Linq;
using DAL;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The scrip analyst master's saves, over its data layer and the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class AnalystMasterTests
    {
        // One data layer saves two scrips in turn: the first save closes its connection, and the
        // second opens it again and is committed too.
        [Fact]
        public void TwoScripSavesInTurnAreBothCommitted()
        {
            Prepare();
            dalAnalystMaster analysts = new dalAnalystMaster(User());
            DateTime day = new DateTime(2026, 4, 1);

            analysts.SetScripAnalyst(dbConst.cExchFO, "AN1", "INFY", "1", "B", 10, 20, day, day);
            string saved = analysts.SetScripAnalyst(dbConst.cExchFO, "AN1", "TCS", "1", "B", 10, 20, day, day);

            Assert.Equal("Analyst Scrip Saved !", saved);
            Assert.Equal(2, OracleStandIn.Runs.Count(r => r.CommandText == "COMMIT"));
        }
    }
}
