using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL screens of the second half over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class DalScreenTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static RegionalMasterParam Region(string zone)
        {
            return new RegionalMasterParam { icfirmnumber = "1001", infinancialyear = "2026", icregioncode = "R01", icregionname = "WEST", iczocode = zone, icuseraction = "A" };
        }

        [Fact]
        public void RegionalMasterSavesThroughSpregionmasterAndSendsABlankZoneAsNone()
        {
            OracleStandIn.Clear();

            string result = new dalRegionalMaster(User()).ExProcRegionalMast(Region("  "), "A");

            Assert.Equal("1", result);
            OracleRun save = OracleStandIn.Runs.Last(r => r.CommandText == "spregionmaster");
            Assert.Equal(CommandType.StoredProcedure, save.CommandType);
            Assert.Equal("none", save["@czone"]);
            Assert.Equal("R01", save["@cRegioncode"]);
            Assert.Equal("A", save["@cUserAction"]);
        }

        [Fact]
        public void RegionalMasterDeleteSendsOnlyTheRegionKeyToItsOwnProcedure()
        {
            OracleStandIn.Clear();

            string result = new dalRegionalMaster(User()).ExProcRegionalMast(Region("Z1"), "D");

            Assert.Equal("1", result);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "spregionmaster");
            OracleRun delete = OracleStandIn.Runs.Single(r => r.CommandText == "spRegionmasterDelete");
            Assert.Equal("R01", delete["@cRegioncode"]);
            Assert.Equal(3, delete.Parameters.Count);
        }
    }
}
