using System;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The AML profile master's list, through its screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class AmlProfileTests
    {
        // Asked for one profile, the screen reads only that code of the user's firm and maps its limits.
        [Fact]
        public void OneProfileIsReadForTheFirmAndMapped()
        {
            Given.Prepare();
            OracleStandIn.Load("from AMLPROFMASTER", Given.Table(
                new[] { "AMLCode", "DailyJobTurn", "TotalJobTurn", "DailyDeliTurn", "TotalDeliTurn", "DeliTotTurn", "TillDateTotTurn", "DailyReceipts", "TotalReceipts", "DailyPayments", "TotalPayments", "ROWNUMBER" },
                new object[] { 5m, 100m, 2000m, 50m, 900m, 950m, 3000m, 250000.5m, 1000000m, 150000m, 800000m, 1m }));

            int count;
            string[] roles;
            clsZipFile zip = new bllAMLProfileMaster(Given.User()).GetbllAMLLoad(5, false, "", out count, out roles);

            GetAMLProfileCode profile = Assert.Single(Given.Unpack<GetAMLProfileCode>(zip));
            Assert.Equal(5, profile.AMLCode);
            Assert.Equal(3000, profile.TillDateTotTurn);
            Assert.Equal(250000.5d, profile.DailyReceipts);
            OracleRun query = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("from AMLPROFMASTER"));
            Assert.Contains("where FIRMNO =1001 and AMLCODE = 5", query.CommandText);
        }
    }
}
