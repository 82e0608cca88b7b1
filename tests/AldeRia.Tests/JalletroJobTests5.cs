using System;
using System.Data;
using System.IO;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.JalletroJob;

namespace AldeRia.Tests
{
    /// <summary>
    /// Report jobs of the 003 libraries (audit, reconciliation, registers, brokerage), run on a
    /// logged-on session over the Oracle stand-in with the rows each reads loaded there.
    /// </summary>
    [Collection("OracleStandIn")]
    public class JalletroJobTests5
    {

        [Fact]
        public void UniqueAccountsCountsTheAccountsRegisteredTodayForTheChosenFirms()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("accountsregisteredtoday", Table(new[] { "ACCOUNTSREGISTEREDTODAY" }, new object[] { 7m }));

            DataTable counts = new bitools.Bitools().DailynoofUniqaccounts(new DateTime(2019, 6, 3), new DateTime(2019, 5, 31), session, 1, "('F1','F2')", 1);

            Assert.True(counts != null, session.gcErrormessage);
            Assert.Equal(7m, counts.Rows.Cast<DataRow>().Single()[0]);
            OracleRun query = OracleStandIn.Runs.Last();
            Assert.Contains("registered_on = to_date('03/06/2019','dd/mm/yyyy')where cgw_ref_no1 in (:firmfilter0,:firmfilter1)", query.CommandText);
            Assert.Equal("F1", query["firmfilter0"]);
            Assert.Equal("F2", query["firmfilter1"]);

            session = LoggedOnSession();
            Assert.NotNull(new bitools.Bitools().DailynoofUniqaccounts(new DateTime(2019, 6, 3), new DateTime(2019, 5, 31), session, 0, "", 1));
            Assert.Equal("FIRM01", OracleStandIn.Runs.Last()["firmno"]);
        }
    }
}
