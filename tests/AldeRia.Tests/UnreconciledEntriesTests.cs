using System;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The unreconciled entries reset, through its screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class UnreconciledEntriesTests
    {
        // The reset runs PROC_UNRECOENTRIES for the firm, year and voucher series and reports SUCCESS.
        [Fact]
        public void UnreconciledEntriesRunTheResetForTheSeries()
        {
            Given.Prepare();

            string result = new BLLUnRecoEntries(Given.User()).UnRecoEntries("JV");

            Assert.Equal("SUCCESS", result);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "PROC_UNRECOENTRIES");
            Assert.Equal("JV", Convert.ToString(run["pcVoucherSer"]));
            Assert.Equal("1001", Convert.ToString(run["pcFirmnumber"]));
        }
    }
}
