/*
 * Checks the MTF position and square-off screens of bllNBFCValuation. Rows loaded as text under
 * each procedure name come back unpacked as typed positions. The procedure's recorded parameters
 * show which screen arguments reached it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The NBFC valuation screen's SEBI MTF positions, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class SebiMtfPositionTests
    {
        // Two clients' funded positions are listed for the product and day, the position asked of
        // the MTF library with the screen's settlement and T+1 options.
        [Fact]
        public void FundedPositionsAreListed()
        {
            Given.Prepare();
            // The columns are the procedure's output names. Every value, quantities and amounts
            // included, is loaded as text.
            string[] columns = { "CCLIENTCODE", "CSCRIPCODE", "CSCRIPNAME", "CCLIENTNAME", "CBRANCHCODE", "CFAMILY", "CSUBFAMILY", "CSUBCODE", "CTERMCODE", "CDEALERCODE", "CTEAMLEADER",
                "CINTRODUCERCODE", "CRELATIONSHIPCODE", "CPANNUMBER", "NPRIORQTY", "NPRIORVALUE", "NTODAYQTY", "NTODAYAMOUNT", "NCURSELLQTY", "NENDSELLQTY", "NTOTSELLVALUE", "NNETQUANTITY", "NNETVALUE" };
            OracleStandIn.Load("Sebimtfposition", Given.TextTable(columns,
                new object[] { "C01", "RELIANCE", "Reliance Industries", "Asha", "HO", "F1", "", "", "T1", "D1", "", "", "", "AAAPA1111A", "10", "25000", "5", "12500", "0", "0", "0", "15", "37500" },
                new object[] { "C02", "INFY", "Infosys", "Ravi", "HO", "F2", "", "", "T1", "D1", "", "", "", "AAAPR2222B", "0", "0", "20", "30000", "0", "0", "0", "20", "30000" }));
            DateTime day = new DateTime(2026, 12, 14);

            // Of the many arguments, only the T1 book type code and settlement 2026240 are checked
            // on the procedure below.
            List<SebiMTFSC> positions = Given.Unpack<SebiMTFSC>(new bllNBFCValuation(Given.User()).getSEBIMTFDetails(1, "MTF", day, "NSE", "NC", 2026240, "", "", 0, "NSE", "NC", 2026240,
                "", "", 0, 0, day.AddDays(-1), 0, "T1", 2026241, "T1SQ", 2026241, "NSE", 0, 0, 1));

            Assert.Equal(new[] { "C01", "C02" }, positions.Select(p => p.CCLIENTCODE));
            Assert.Equal("Infosys", positions[1].CSCRIPNAME);
            // Assert.Single also fails if the procedure ran more than once.
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Sebimtfposition");
            Assert.Equal("T1", Convert.ToString(run["tcT1Booktypecode"]));
            Assert.Equal(2026240, Convert.ToInt32(run["tnSettlement"]));
        }

        // The square-off list is asked for the trade day, whatever the server's culture.
        [Fact]
        public void SquareOffPositionsAreListedForTheDay()
        {
            Given.Prepare();
            OracleStandIn.Load("SebimtfSquareoffposition", Given.TextTable(new[] { "CCLIENTCODE", "CSCRIPCODE" }, new object[] { "C01", "RELIANCE" }));
            DateTime day = new DateTime(2026, 4, 14);
            string result;

            // result is an out message that the test does not check.
            List<SebiMtfSOP> positions = Given.UnpackAs<List<SebiMtfSOP>>(new bllNBFCValuation(Given.User()).getSebiMtfSqrOff(1, "MTF", day, day, 0, "Normal", 0, 0, day.AddDays(-1), 0, 0, "", "NSE", "NC", "", "T1", 2026240, 0, out result));

            Assert.Equal("C01", positions.Single().CCLIENTCODE);
            // The bound value must equal the DateTime itself. That holds only when it is passed as
            // a date, not as culture-formatted text.
            Assert.Equal(day, OracleStandIn.Runs.Single(r => r.CommandText == "SebimtfSquareoffposition")["tdTransactiondate"]);
        }
    }
}
