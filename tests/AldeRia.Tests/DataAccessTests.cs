/*
 * Tests the DAL helpers every screen leans on, by reading what OracleStandIn recorded. It covers
 * the text of the trading-calendar query, the bound parameters of the option-history insert, and
 * which status makes DBHelper.BeginTran commit. It also checks the pooling setting of the
 * connection string DBHelper builds.
 */
using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL's shared rules over the Oracle stand-in: the option history, DBHelper's transactions and connection, the trading calendar.</summary>
    [Collection("OracleStandIn")]
    public class DataAccessTests
    {
        [Fact]
        public void LastTradedDateAsksTheFirmsTradingCalendar()
        {
            // Clear empties both the loaded tables and the recorded runs, so Runs below holds only
            // this test's commands.
            OracleStandIn.Clear();
            DataTable day = new DataTable();
            day.Columns.Add("D");
            day.Rows.Add("11/12/2026");
            OracleStandIn.Load("GETLASTTRADEDDATEFCN", day);

            string last = new dalLDClassLibrary(Given.User()).LastTradedDate(new System.DateTime(2026, 12, 13), 1);

            Assert.Equal("11/12/2026", last);
            // The firm, the date as a DATE literal and the count of days appear inside the
            // function call's text rather than as bound parameters.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("GETLASTTRADEDDATEFCN ('1001', DATE '2026-12-13', 1)"));
        }

        [Fact]
        public void OptionHistoryWritesTheUsersEntryWithItsValuesAsParameters()
        {
            OracleStandIn.Clear();

            // Only the second and third arguments are checked. They land in the menu and aspid
            // parameters, while firm and user come from the modUser.
            new dalLDClassLibrary(Given.User()).OptionHistory("DP Master", "IN300126 saved", 45);

            OracleRun entry = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("Insert into OPTIONHISTORY"));
            Assert.Equal("1001", entry["firm"]);
            Assert.Equal("CLERK", entry["usr"]);
            Assert.Equal("IN300126 saved", entry["menu"]);
            Assert.Equal(45, entry["aspid"]);
            // The operation code is always "V" for this call, whatever the arguments.
            Assert.Equal("V", entry["operation"]);
        }

        [Theory]
        [InlineData("00000001~saved", true)]
        [InlineData("05 refused", false)]
        public void BeginTranCommitsOnlyStatusesZeroZeroToZeroFour(string status, bool commits)
        {
            OracleStandIn.Clear();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DBHelper.GetDatabase(Given.User());
            System.Data.Common.DbCommand cmd = db.GetStoredProcCommand("PKG_X.SAVE");

            // BeginTran runs the command, then calls the delegate and returns its status
            // unchanged. The status picks the ending: "00000001~saved" commits, "05 refused" rolls
            // back.
            Assert.Equal(status, db.BeginTran(cmd, () => status));

            string[] texts = OracleStandIn.Runs.Select(r => r.CommandText).ToArray();
            // The stored procedure's name is recorded first, then exactly one COMMIT or ROLLBACK.
            Assert.Equal(new[] { "PKG_X.SAVE", commits ? "COMMIT" : "ROLLBACK" }, texts);
        }

        [Fact]
        public void ConnectionStringOfTheTestConnectionHasNoPooling()
        {
            string conn = DBHelper.GetMyconn(Given.User());

            // The builder parses the returned text, so this checks the effective Pooling value
            // whatever else the string holds.
            Assert.False(new OracleConnectionStringBuilder(conn).Pooling);
        }
    }
}
