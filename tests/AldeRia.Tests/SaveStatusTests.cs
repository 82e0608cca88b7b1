using System;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Saves whose data layer reports success with a status of its own, through their screens over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class SaveStatusTests
    {
        // The regional master's data layer reports a good save as "1": the screen takes it as
        // saved, and the region reaches the save procedure with a blank zone sent as "none".
        [Fact]
        public void RegionSaveReportedAsOneIsSaved()
        {
            Given.Prepare();
            RegionalMasterParam region = new RegionalMasterParam { icfirmnumber = "1001", infinancialyear = "2026", icregioncode = "R01", icregionname = "West", iczocode = "", icuseraction = "A" };

            string message = new bllRegionalMaster(Given.User()).ExProcRegionalMast(region, "A");

            Assert.Equal("", message);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "spregionmaster");
            Assert.Equal("R01", Convert.ToString(run["@cRegioncode"]));
            Assert.Equal("none", Convert.ToString(run["@czone"]));
        }
    }
}
