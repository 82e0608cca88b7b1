using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The holding statement screen's Margin 50:50 report, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class HoldingStatementTests
    {
        // The Margin 50:50 option runs the report of the transaction date and maps each client's
        // span, half-span and total value columns.
        [Fact]
        public void MarginFiftyFiftyReportMapsEachClientsSpanAndTotals()
        {
            Given.Prepare();
            OracleStandIn.Load("getMargin5050", Given.Table(
                new[] { "CCLIENTCODE", "CCLIENTNAME", "SPANMargin", "50PerSPANMargin", "TOTALVALUE" },
                new object[] { "C01", "ASHA RAO", 1000.0, 500.0, 1800.0 }));

            var zip = new bllHoldingStatement(Given.User()).DematTransactionReconciliation(
                new DateTime(2026, 12, 11), new DateTime(2026, 12, 11), "", "", "", "Margin 50:50");

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getMargin5050");
            Assert.Equal(new DateTime(2026, 12, 11), run.Parameters.Single(p => p.ParameterName == "tdTransactionDt").Value);
            var row = Assert.Single(Given.Unpack<ModMargin5050>(zip, 0));
            Assert.Equal("C01", row.CCLIENTCODE);
            Assert.Equal(1000.0, row.SPANMARGIN);
            Assert.Equal(500.0, row.N50PERSPANMARGIN);
            Assert.Equal(1800.0, row.NTOTALVALUE);
        }

        // The demat holding reconciliation maps each scrip's own and beneficiary quantities, and
        // the report runs without any folder outside the download folder.
        [Fact]
        public void DematHoldingReconciliationMapsEachScripsQuantities()
        {
            Given.Prepare();
            OracleStandIn.Load("DematholdingReconciliation", Given.Table(
                new[] { "cDespID", "cDespCode", "dTranDate", "cSCriptCode", "cSCripName", "csinCode", "NB1Quantity", "NB2QUantity", "NErrorQty", "nFreequantity", "nPledgequantity" },
                new object[] { "IN300001", "10000001", new DateTime(2026, 12, 11), "INFY", "INFOSYS", "INE009A01021", 100.0, 90.0, 10.0, 90.0, 0.0 }));

            var zip = new bllHoldingStatement(Given.User()).GetHoldingStatementDetails(
                new DateTime(2026, 12, 11), new DateTime(2026, 12, 11), "", "", 0, 1, "", 0, "Demat Holding");

            var row = Assert.Single(Given.Unpack<HoldingStatementSC>(zip, 0));
            Assert.Equal("INFY", row.SCRIPCODE);
            Assert.Equal(100.0, row.OURQUANTITY);
            Assert.Equal(90.0, row.BENQUANTITY);
            Assert.Equal(10.0, row.ERRORQTY);
        }
    }
}
