using System;
using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The demat modification screen's trade search over its data layer.</summary>
    [Collection("OracleStandIn")]
    public class AutoDematModificationTests
    {
        // Each settlement of the screen's lock list is checked for a lock under its exchange and
        // book type before the search; clients that the master doesn't know stop the search.
        [Fact]
        public void TradeSearchChecksEachSettlementsLockAndRefusesUnknownClients()
        {
            Prepare();
            string locks = "NSE#SEPCOL#N#SEPCOL#101[&##&]BSE#SEPCOL#B#SEPCOL#202";
            DateTime day = new DateTime(2026, 5, 4);

            Exception ex = Assert.Throws<Exception>(() => new bllAutoDematModification(User()).getAutoDemattradesforedit(
                "", day, day, "C9[##]C8", "", "", "", "", "", locks));

            Assert.Equal("Valid Any Client Code For Searching The Trade", ex.Message);
            var checks = OracleStandIn.Runs.Where(r => r.CommandText.StartsWith("select count(*) from ldlockstatus")).ToList();
            Assert.Equal(new[] { "NSE", "BSE" }, checks.Select(r => Convert.ToString(r["exchangecode"])).ToArray());
            Assert.Equal(new[] { "N", "B" }, checks.Select(r => Convert.ToString(r["booktypecode"])).ToArray());
        }
    }
}
