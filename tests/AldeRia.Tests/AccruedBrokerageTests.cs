using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The accrued-versus-realised brokerage comparison, over its data layer and the comparison engine's procedure.</summary>
    [Collection("OracleStandIn")]
    public class AccruedBrokerageTests
    {
        // Asked for differences only, the screen drops the rows whose net difference is zero and
        // writes the trade date as yyyy-MM-dd.
        [Fact]
        public void DifferencesOnlyKeepTheRowsWithANetDifference()
        {
            Prepare();
            string[] columns = { "CEXCHANGE", "CBOOKTYPE", "NVALLAN", "DSAUDADATE", "NBFBROK", "NNORMBROK", "NCFBROK", "NINSTBROK", "NINCLBROK", "NINSTMARKDIFF", "NLEDBROK", "NNETDIFF" };
            OracleStandIn.Load("Accruedrealized", Table(columns,
                new object[] { "NSE", "N", 101.0, new DateTime(2026, 3, 2), 0.0, 120.0, 0.0, 0.0, 0.0, 0.0, 100.0, 20.0 },
                new object[] { "BSE", "D", 102.0, new DateTime(2026, 3, 3), 0.0, 50.0, 0.0, 0.0, 0.0, 0.0, 50.0, 0.0 }));
            string error = "";
            DateTime day = new DateTime(2026, 3, 31);

            clsZipFile zip = new bllAccuredBrok(User()).getAccruedrealized(1, "", 1, "", 1, 999, day, day, "", "", 1, ref error);

            tblAccuredBrok row = Assert.Single(Unpack<tblAccuredBrok>(zip));
            Assert.Equal("NSE", row.CEXCHANGE);
            Assert.Equal("2026-03-02", row.DSAUDADATE);
            Assert.Equal(20.0, row.NNETDIFF);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "Accruedrealized");
        }

        // A comparison with no rows tells the user there is nothing to export.
        [Fact]
        public void AnEmptyComparisonSaysThereAreNoRecordsToExport()
        {
            Prepare();
            string error = "";
            DateTime day = new DateTime(2026, 3, 31);

            Exception ex = Assert.ThrowsAny<Exception>(() => new bllAccuredBrok(User()).getAccruedrealized(1, "", 1, "", 1, 999, day, day, "", "", 1, ref error));

            Assert.Equal("No Records to Export", ex.Message);
        }
    }
}
