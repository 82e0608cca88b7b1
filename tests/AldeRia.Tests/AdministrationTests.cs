using System;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The administration screen's counts and the server's clock, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class AdministrationTests
    {
        // A table's record count is the one the database answers, for the table and condition
        // given; the server's time is the database's.
        [Fact]
        public void RecordCountAndServerTimeAreTheDatabases()
        {
            Given.Prepare();
            OracleStandIn.Load("getTableRecordCount", Given.Table(new[] { "COUNT" }, new object[] { 2 }));
            OracleStandIn.Load("getServerTime", Given.Table(new[] { "SYSDATE" }, new object[] { new DateTime(2026, 12, 14, 9, 30, 0) }));
            bllAdmin screen = new bllAdmin();

            Assert.Equal(2, screen.getTableRecordCount("CLIENT", "CBRANCHCODE = 'HO'"));
            Assert.Equal(new DateTime(2026, 12, 14, 9, 30, 0), screen.getServerTime());
            OracleRun count = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getTableRecordCount");
            Assert.Equal("CLIENT", Convert.ToString(count["PTABLE"]));
            Assert.Equal("CBRANCHCODE = 'HO'", Convert.ToString(count["CONDITION"]));
        }
    }
}
