/*
 * Tests the ldclasslibrary session and the Interest job that runs on it. The cases cover log-on,
 * the lock-status check, the operator branch filter, scrip description lookup, and client interest
 * with and without the firm's tables. Tests that touch the database call OracleStandIn.Clear
 * first. They then load the rows each query should see under a fragment of its text, and
 * afterwards read the recorded runs to check the parameters sent.
 */
using System;
using System.Data;
using System.Linq;
using Interestcalculation;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The calculation libraries (003): each job runs on the session object, ldclasslibrary, over the Oracle stand-in, with the rows it reads loaded there.</summary>
    [Collection("OracleStandIn")]
    public class LibrarySessionTests
    {
        /// <summary>
        /// Unlike JalletroJob.LoggedOnSession, this helper neither clears OracleStandIn nor sets
        /// branch or user fields; callers clear first and set what they need.
        /// </summary>
        private static ldclasslibrary LoggedOnSession()
        {
            ldclasslibrary session = new ldclasslibrary();
            string message = session.Initconnection("ALDERIA", "OPER1", "secret", "FIRM01", "201920", "", "", 0,
                new DateTime(2019, 6, 3), "", false, "DESK7", 0);
            Assert.StartsWith("00", message);
            return session;
        }

        [Fact]
        public void SessionLogsOnAndRefusesEntriesOnALockedDate()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            // After log-on the connection is open, and the year code 201920 yields gnFinancialyear
            // 2019.
            Assert.Equal(ConnectionState.Open, session.gcConn.State);
            Assert.Equal(2019, session.gnFinancialyear);
            Assert.Equal("FIRM01", session.gcFirmnumber);

            // A count of 1 makes checklockstatus return 0 and leave a message containing "locked";
            // a count of 0, loaded below, makes it return 1.
            OracleStandIn.Load("from ldlockstatus", Given.Table(new[] { "CNT" }, new object[] { 1m }));
            Assert.Equal(0, session.checklockstatus("000001", "", "", 0, "", new DateTime(2019, 5, 31), true));
            Assert.Contains("locked", session.gcErrormessage);
            // The lock query is the last run recorded; it carries the lock field and the session's
            // firm number as parameters.
            OracleRun check = OracleStandIn.Runs.Last();
            Assert.Equal("000001", check["lockfield"]);
            Assert.Equal("FIRM01", check["firmnumber"]);

            OracleStandIn.Load("from ldlockstatus", Given.Table(new[] { "CNT" }, new object[] { 0m }));
            Assert.Equal(1, session.checklockstatus("000001", "", "", 0, "", new DateTime(2019, 6, 3), true));
        }

        [Fact]
        public void SessionLimitsAQueryToTheOperatorsBranches()
        {
            ldclasslibrary session = new ldclasslibrary { gaSubbranchcode = new[] { "B01", "B'2", " " } };
            // Branch codes are quoted and an embedded apostrophe is doubled, so B'2 becomes
            // 'B''2'; the blank entry is dropped.
            Assert.Equal(" and cl.branchcode in ('B01','B''2') ", session.Loginoperatorfilter("cl.operator", "cl.branchcode", 1, true));

            // With gnIndividuallogin set to 1 and the last argument false, the filter compares the
            // operator column with the user id instead of listing branches.
            session.gnIndividuallogin = 1;
            session.gcUserid = "OPER1";
            Assert.Equal(" cl.operator='OPER1' ", session.Loginoperatorfilter("cl.operator", "cl.branchcode", 1, false));
        }

        [Fact]
        public void ScripDescriptionComesFromTheMasterOfItsDatabaseGroup()
        {
            ldclasslibrary session = new ldclasslibrary();
            DataTable changed = Given.Table(new[] { "DBFALIAS", "DESCRIP" });
            DataTable master = Given.Table(new[] { "LONGNAME" }, new object[] { "RELIANCE INDUSTRIES" });
            // A master row gives its LONGNAME and is left unchanged; an empty master falls back to
            // the text "SCRIP NAME".
            Assert.Equal("RELIANCE INDUSTRIES", session.getdescription("5", master, changed));
            Assert.Equal("RELIANCE INDUSTRIES", master.Rows[0]["LONGNAME"]);
            Assert.Equal("SCRIP NAME", session.getdescription("5", Given.Table(new[] { "LONGNAME" }), changed));
        }

        [Fact]
        public void ClientInterestReturnsTheInterestRowsOfTheFirm()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            session.gcBranchid = "H1B0001";
            // The all_tables row lets the job go on; without it the job stops, as the last test
            // shows.
            OracleStandIn.Load("from all_tables", Given.Table(new[] { "OWNER", "A", "CHKACCYEAR" }, new object[] { "FIRM01", "TMPS", 0m }));
            OracleStandIn.Load("AS DEBIT", Given.Table(new[] { "CLIENTCODE", "DEBIT", "CREDIT" },
                new object[] { "C001", 1500m, 200m }, new object[] { "C002", 0m, 75m }));

            // The job returns the rows in the order loaded, leaves a message with the row count,
            // and closes the session's connection.
            DataTable interest = new Interest().Clientinterest(1, "", new DateTime(2019, 4, 1), new DateTime(2019, 6, 30), 0, 0, 0, "NSE",
                session, 0, 0, 0, 0, 0, 0, 0);

            Assert.NotNull(interest);
            Assert.Equal(new[] { "C001", "C002" }, interest.Rows.Cast<DataRow>().Select(r => (string)r["CLIENTCODE"]));
            Assert.Equal("Data Extracted successfully. Total Rows Is 2", session.gcErrormessage);
            // The all_tables query is filtered by the session's firm number.
            Assert.Equal("FIRM01", OracleStandIn.Runs.First(r => r.CommandText.Contains("all_tables"))["firmnumber"]);
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);
        }

        [Fact]
        public void ClientInterestStopsWhenTheFirmHasNoTables()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            // With nothing loaded, Clientinterest returns null and sets the message "No
            // Information to proceed further".
            Assert.Null(new Interest().Clientinterest(1, "", new DateTime(2019, 4, 1), new DateTime(2019, 6, 30), 0, 0, 0, "NSE",
                session, 0, 0, 0, 0, 0, 0, 0));
            Assert.Equal("No Information to proceed further", session.gcErrormessage);
        }
    }
}
