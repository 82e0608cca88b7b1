using System;
using System.Data;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>
    /// Jobs of the 003 calculation libraries (Ageing..Intellect, beneficiarytoclient..crossmonth),
    /// each run on a logged-on session over the Oracle stand-in.
    /// </summary>
    [Collection("OracleStandIn")]
    public class JalletroJobTests1
    {
        private static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            for (int i = 0; i < columns.Length; i++)
                table.Columns.Add(columns[i], rows.Length > 0 && rows[0][i] != null ? rows[0][i].GetType() : typeof(string));
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        private static ldclasslibrary LoggedOnSession()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = new ldclasslibrary();
            Assert.StartsWith("00", session.Initconnection("ALDERIA", "OPER1", "secret", "FIRM01", "201920", "", "", 0,
                new DateTime(2019, 6, 3), "", false, "DESK7", 0));
            session.gcBranchid = "H1B0001";
            return session;
        }

        [Fact]
        public void DorvonexExportsTheFirmsClientsInTheCodeRange()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from ldclient@GT", Table(new[] { "CLIENTNO", "CLIENTNAME" },
                new object[] { "C001", "ASHA" }, new object[] { "C002", "RAVI" }));

            DataSet clients = new Dorvonex.Selveto().getClientdetails(session, 0, "C001", "C009", "");

            Assert.NotNull(clients);
            Assert.Equal(new[] { "C001", "C002" }, clients.Tables["tblclient"].Rows.Cast<DataRow>().Select(r => (string)r["CLIENTNO"]));
            OracleRun run = OracleStandIn.Runs.Last(r => r.CommandText.Contains("ldclient@GT"));
            Assert.Contains("grp_code = 'FIRM01'", run.CommandText);
            Assert.Equal("C001", run["startcode"]);
            Assert.Equal("C009", run["endcode"]);
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);

            session = LoggedOnSession();
            Assert.Null(new Dorvonex.Selveto().getClientdetails(session, 1, "", "", ""));
            Assert.Equal("No rows found from client", session.gcErrormessage);
        }

        [Fact]
        public void CrossmonthReportsDelayedChargesOfThePeriodAndTheYearBefore()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from interest", Table(new[] { "Client Code", "Charges" },
                new object[] { "C001", 120m }, new object[] { "C002", 80m }));

            DataTable charges = new crossmonth.crmth().getdelayaedchargescrossmonth(1, "", new DateTime(2019, 5, 1), new DateTime(2019, 5, 31),
                1, 1, 0, "", "", "", "", 0, 2018, 1, "", 1, "", 1, "", "", session, "");

            Assert.NotNull(charges);
            Assert.Equal(2, charges.Rows.Count);
            Assert.Equal("2", session.gcErrormessage);
            string sql = OracleStandIn.Runs.Last(r => r.CommandText.Contains("from interest")).CommandText;
            Assert.Contains("Date('2019-05-01')", sql);
            Assert.Contains("Date('2018-05-01')", sql);
            Assert.Contains("union all", sql);

            session = LoggedOnSession();
            Assert.Null(new crossmonth.crmth().getdelayaedchargescrossmonth(1, "", new DateTime(2019, 6, 1), new DateTime(2019, 5, 31),
                1, 1, 0, "", "", "", "", 0, 2018, 1, "", 1, "", 1, "", "", session, ""));
            Assert.Equal("Start Date should be Less than or Equal to End Date", session.gcErrormessage);
        }

        [Fact]
        public void ClientDashboardReadsTheClientsTradingVolumeOnTheChosenExchanges()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from V_TRADE_TRANS", Table(new[] { "CL_CODE", "MKT", "VOLTOCC" },
                new object[] { "C001", "CME", 3.5m }, new object[] { "C001", "KCBT", 1m }));

            DataTable volume = new clientdashboard.clientdashboard().getInternetTradingvolume(0, new DateTime(2019, 5, 1),
                new DateTime(2019, 5, 31), "('CME','KCBT')", session, 0, "C001");

            Assert.NotNull(volume);
            Assert.Equal(new[] { "CME", "KCBT" }, volume.Rows.Cast<DataRow>().Select(r => (string)r["MKT"]));
            Assert.Equal("Successfully retrieved records. Total returned rows :2", session.gcErrormessage);
            OracleRun run = OracleStandIn.Runs.Last(r => r.CommandText.Contains("from V_TRADE_TRANS"));
            Assert.Equal("FIRM01", run["firmno"]);
            Assert.Equal("CME", run["exch0"]);
            Assert.Equal("KCBT", run["exch1"]);
            Assert.Contains("fss_date >= '01/May/2019'", run.CommandText);

            session = LoggedOnSession();
            Assert.Null(new clientdashboard.clientdashboard().getInternetTradingvolume(1, DateTime.Today, DateTime.Today, "", session, 0, ""));
            Assert.StartsWith("Could not proceed, input Clientcode cannot be null", session.gcErrormessage);
        }

        [Fact]
        public void ChequeprintFreesTheBatchsVouchersForPrintingAgain()
        {
            ldclasslibrary session = LoggedOnSession();
            string file = System.IO.Path.GetTempFileName();
            try
            {
                DataTable batch = Table(new[] { "acvoucherno", "xsrl" }, new object[] { "PV001", "3" }, new object[] { "PV002", "7" });
                batch.TableName = "batch";
                batch.WriteXml(file, XmlWriteMode.WriteSchema);

                Assert.True(new chequeprint.Cqprint().ReinitBatch(session, file), session.gcErrormessage);

                OracleRun run = OracleStandIn.Runs.Last(r => r.CommandText.Contains("update apvoucher set creationstat"));
                Assert.EndsWith(" and stat is null", run.CommandText);
                Assert.Equal(new[] { "PV001", "PV002" }, (string[])run["P1"]);
                Assert.Equal(new long[] { 3, 7 }, (long[])run["P2"]);
                Assert.Equal(new[] { "FIRM01", "FIRM01" }, (string[])run["P3"]);
                Assert.Equal(new[] { "2019", "2019" }, (string[])run["P4"]);
            }
            finally { System.IO.File.Delete(file); }

            session = LoggedOnSession();
            Assert.False(new chequeprint.Cqprint().ReinitBatch(session, file));
            Assert.StartsWith("Cheque Print File Not Found", session.gcErrormessage);
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);
        }

        [Fact]
        public void BrilarixWritesTheFirmsEnabledProductsToAFile()
        {
            ldclasslibrary session = LoggedOnSession();
            session.gcUserid = "OPER1";
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "brilarix" + Guid.NewGuid().ToString("N"));
            // The export reads OPTIONNAME and CADCONNTYPES, which its query does not select (see report).
            OracleStandIn.Load("FROM products_view_exp", Table(new[] { "OPTIONNAME", "CADCONNTYPES" },
                new object[] { " EQUITY ", "TCP" }, new object[] { "DERIVATIVES", "UDP" }));
            try
            {
                string file;
                DataTable products = new brilarix.brilarix().Clientexchangeenabled(folder, session, 1, "", 1, "@FIRM01", "7", out file);

                Assert.NotNull(products);
                Assert.Equal("Record Count: 2", session.gcErrormessage);
                Assert.Equal(new[] { "EQUITY#EQUITY#TCP", "DERIVATIVES#DERIVATIVES#UDP" }, System.IO.File.ReadAllLines(file));
                Assert.Equal("FIRM01", OracleStandIn.Runs.Last(r => r.CommandText.Contains("products_view_exp"))["firmfilter"]);
            }
            finally { if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true); }
        }

        [Fact]
        public void AgeingListsTheBranchsLoansHeldBeyondTheAge()
        {
            ldclasslibrary session = LoggedOnSession();
            session.gcBranchid = "1B01";
            session.gcBranchcode = "B01";
            OracleStandIn.Load("FROM SM$PAWN A", Table(new[] { "PBRANCHNUMBER", "LOANTICKETNUMBER", "DAYSHELD", "STATUS" },
                new object[] { "B01", "L100", 120m, "V" }, new object[] { "B01", "L101", 95m, "V" }));

            DataTable loans = new Ageing.Ageingdetails().AgeViolation(session, 90);

            Assert.NotNull(loans);
            Assert.Equal(new[] { "L100", "L101" }, loans.Rows.Cast<DataRow>().Select(r => (string)r["LOANTICKETNUMBER"]));
            Assert.Equal("OK-2", session.gcErrormessage);
            string sql = OracleStandIn.Runs.Last(r => r.CommandText.Contains("SM$PAWN")).CommandText;
            Assert.Contains("A.ifirm = 'FIRM01'", sql);
            Assert.Contains("TRUNC(SYSDATE) - 90 AND A.pbranchnumber = 'B01'", sql);

            session = LoggedOnSession();
            Assert.Null(new Ageing.Ageingdetails().AgeViolation(session, 90));
            Assert.Equal("Sales Query returned no data", session.gcErrormessage);
        }
    }
}
