using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Screens of the business layer's G-T files (session 6) over their data layer and the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Bll6cTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static List<T> Unpack<T>(clsZipFile zip)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                return Compressor.DecompExecute<List<T>>(entry.ToArray());
            }
        }

        private static void Prepare()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
        }

        private static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column, typeof(string));
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        // Resetting an operator's session sends that operator, for the signed-in firm, and the
        // screen gets the procedure's result text back.
        [Fact]
        public void ResetSessionClearsTheChosenOperator()
        {
            Prepare();
            OracleStandIn.LoadOutput("USP_SAVE_RESETSESSION", "ocresult", "Session reset");

            string result = new bllResetSession(User()).saveResetSession("TRADER7");

            Assert.Equal("Session reset", result);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "USP_SAVE_RESETSESSION");
            Assert.Equal("TRADER7", Convert.ToString(run["ICOPERATOR"]));
            Assert.Equal("1001", Convert.ToString(run["ICFIRMNUMBER"]));
        }

        // The reset screen lists the operators the data layer answers with, trimmed.
        [Fact]
        public void ResetSessionListsTheOperators()
        {
            Prepare();
            OracleStandIn.Load("USP_GET_RESETSESSION", Table(new[] { "COPERATOR" }, new object[] { "TRADER7 " }, new object[] { "ADMIN" }));

            List<modResetSession> list = Unpack<modResetSession>(new bllResetSession(User()).GetDetail());

            Assert.Equal(new[] { "TRADER7", "ADMIN" }, list.Select(o => o.COPERATOR).ToArray());
        }

        // Operator-wise security rows keep the client code untrimmed; a right the table has no
        // column for comes out as a single space, not as empty or null.
        [Fact]
        public void OperatorWiseSecurityFillsMissingRightsWithASpace()
        {
            DataTable rows = Table(new[] { "oowncode", "clientname", "restrictionadd", "restrictionview", "OperatorName" },
                new object[] { "C001 ", "Asha Traders", "Y", "N", "clerk" });

            List<getOperatorWiseSecurity> list = new bllOperatorWiseSecurity(User()).getOperatorWiseSecurity(rows);

            getOperatorWiseSecurity row = Assert.Single(list);
            Assert.Equal("C001 ", row.cclientcode);
            Assert.Equal("Y", row.restrictadd);
            Assert.Equal(" ", row.restrictedit);
            Assert.Equal(" ", row.restrictdelete);
            Assert.Equal("N", row.restrictview);
            Assert.Equal(" ", row.branchcode);
            Assert.Equal("clerk", row.coperator);
        }

        // The remissier pass-on screen gets each client with the share passed on to each of
        // its four sub-brokers.
        [Fact]
        public void OrderPassonVariationListsSubBrokerShares()
        {
            Prepare();
            string[] columns = { "CCLIENTCODE", "CCLIENTNAME", "CFAMILY", "CBRANCHCODE", "CSUBFAMILY", "CDEALERCODE", "CTEAMLEADER", "CINTRODUCERCODE", "CRELATIONSHIPCODE",
                "CSUBBROKER1", "CSUBROKERNAME1", "NORDERPASSON1", "CSUBBROKER2", "CSUBROKERNAME2", "NORDERPASSON2",
                "CSUBBROKER3", "CSUBROKERNAME3", "NORDERPASSON3", "CSUBBROKER4", "CSUBROKERNAME4", "NORDERPASSON4" };
            OracleStandIn.Load("USP_GET_REMISSIERORDERPASSON", Table(columns,
                new object[] { "C001", "Asha Traders", "F1", "B01", "", "D1", "T1", "I1", "R1", "SB1", "First Sub", "40", "SB2", "Second Sub", "10.5", "", "", "0", "", "", "0" }));

            List<ModOrderPassonVariation> list = Unpack<ModOrderPassonVariation>(new bllOrderPassonVariation(User()).Remissierorderpasson());

            ModOrderPassonVariation client = Assert.Single(list);
            Assert.Equal("C001", client.CCLIENTCODE);
            Assert.Equal("SB2", client.CSUBBROKER2);
            Assert.Equal(40.0, client.NORDERPASSON1);
            Assert.Equal(10.5, client.NORDERPASSON2);
            Assert.Equal(0.0, client.NORDERPASSON3);
        }

        // Synchronizing client details across firms sends the chosen kinds of detail; an error
        // the procedure answers with reaches the screen as an exception.
        [Fact]
        public void MasterDetailSynchronizationRaisesTheProceduresError()
        {
            Prepare();
            OracleStandIn.LoadOutput("USP_SYNCH_MASTDETAILS", "ocresult", "ERROR: firm 1002 is closed");

            Assert.ThrowsAny<Exception>(() => new bllMastDetSynchronization(User()).GetSynchDetails("1002", 1, 0, 1, 0, 0, 0));
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "USP_SYNCH_MASTDETAILS");
            Assert.Equal("1002", Convert.ToString(run["ICCOMPFILTER"]));
            Assert.Equal(1, Convert.ToInt32(run["INCLIEMAILDET"]));
        }
    }
}
