using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The arbitrage summary screen over its data layer and the arbitrage engine's procedure.</summary>
    [Collection("OracleStandIn")]
    public class ArbitrageTests
    {
        // The screen maps the engine's current and previous profit columns to its own names and
        // leaves out the columns the engine does not give; the angle chosen reaches the procedure.
        [Fact]
        public void ArbitrageSummaryMapsTheEnginesProfitColumns()
        {
            Prepare();
            OracleStandIn.Load("Arbitragebreakup", Table(new[] { "CCLIENTCODE", "NCURNETPROLOSS", "NPREVIOUSMARKET" },
                new object[] { "C001 ", 1250.5, -300.0 }));
            DateTime day = new DateTime(2026, 3, 31);

            clsZipFile zip = new bllArbitrageSummary(User()).getArbitrageSummary(day, day, day, day, day, day, 10);

            ArbitrageSummEntity row = Assert.Single(Unpack<ArbitrageSummEntity>(zip));
            Assert.Equal("C001 ", row.CCLIENTCODE);
            Assert.Equal(1250.5, row.NCUR_TOTALPROLOSS);
            Assert.Equal(-300.0, row.NPREVIOUS_TOTALPROLOSS);
            Assert.Equal(0, row.NCHARGES_CUR);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "Arbitragebreakup" && Convert.ToInt32(r["tnAngleselection"]) == 10);
        }
    }
}
