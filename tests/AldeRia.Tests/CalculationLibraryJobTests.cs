using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Jobs of the 003 calculation libraries (ageing, cross-month, client dashboard, cheque print, exports, demat and pledge jobs), each run on a logged-on session over the Oracle stand-in with the rows it reads loaded there.</summary>
    [Collection("OracleStandIn")]
    public class CalculationLibraryJobTests
    {
        private static ldclasslibrary ClearedSession()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = new ldclasslibrary();
            Assert.StartsWith("00", session.Initconnection("ALDERIA", "OPER1", "secret", "FIRM01", "201920", "", "", 0,
                new DateTime(2019, 6, 3), "", false, "DESK7", 0));
            session.gcBranchid = "H1B0001";
            return session;
        }

        private static ldclasslibrary LoggedOnSession()
        {
            ldclasslibrary session = new ldclasslibrary();
            string message = session.Initconnection("ALDERIA", "OPER1", "secret", "FIRM01", "201920", "", "", 0,
                new DateTime(2019, 6, 3), "", false, "DESK7", 0);
            Assert.StartsWith("00", message);
            return session;
        }

        /// <summary>
        /// Creates a new folder under the system temp path, named with a GUID in "N" format (32 hex
        /// digits, no hyphens), so repeated runs never share output. Only some callers delete the
        /// folder afterwards.
        /// </summary>
        private static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "jalletro2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void DorvonexExportsTheFirmsClientsInTheCodeRange()
        {
            ldclasslibrary session = ClearedSession();
            OracleStandIn.Load("from ldclient@GT", Given.Table(new[] { "CLIENTNO", "CLIENTNAME" },
                new object[] { "C001", "ASHA" }, new object[] { "C002", "RAVI" }));

            // Mode 0 with a code range reads the firm's clients from ldclient@GT and returns them
            // in a table named tblclient.
            DataSet clients = new Dorvonex.Selveto().getClientdetails(session, 0, "C001", "C009", "");

            Assert.NotNull(clients);
            Assert.Equal(new[] { "C001", "C002" }, clients.Tables["tblclient"].Rows.Cast<DataRow>().Select(r => (string)r["CLIENTNO"]));
            // The firm is inlined into the SQL text, while the two range ends are bound as
            // startcode and endcode. The job also has to leave the session connection closed.
            OracleRun run = OracleStandIn.Runs.Last(r => r.CommandText.Contains("ldclient@GT"));
            Assert.Contains("grp_code = 'FIRM01'", run.CommandText);
            Assert.Equal("C001", run["startcode"]);
            Assert.Equal("C009", run["endcode"]);
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);

            // A freshly cleared session has no rows loaded, so mode 1 finds nothing. The job
            // returns null and leaves its reason in gcErrormessage.
            session = ClearedSession();
            Assert.Null(new Dorvonex.Selveto().getClientdetails(session, 1, "", "", ""));
            Assert.Equal("No rows found from client", session.gcErrormessage);
        }

        [Fact]
        public void CrossmonthReportsDelayedChargesOfThePeriodAndTheYearBefore()
        {
            ldclasslibrary session = ClearedSession();
            OracleStandIn.Load("from interest", Given.Table(new[] { "Client Code", "Charges" },
                new object[] { "C001", 120m }, new object[] { "C002", 80m }));

            // A valid period, with 2018 passed as the earlier year, makes the job unite the
            // period's delayed charges with those of the matching period one year before.
            DataTable charges = new crossmonth.crmth().getdelayaedchargescrossmonth(1, "", new DateTime(2019, 5, 1), new DateTime(2019, 5, 31),
                1, 1, 0, "", "", "", "", 0, 2018, 1, "", 1, "", 1, "", "", session, "");

            Assert.NotNull(charges);
            Assert.Equal(2, charges.Rows.Count);
            // Here the message carries the number of rows returned, 2.
            Assert.Equal("2", session.gcErrormessage);
            string sql = OracleStandIn.Runs.Last(r => r.CommandText.Contains("from interest")).CommandText;
            // Dates are inlined as TO_DATE literals with an explicit YYYY-MM-DD format, so the
            // text does not depend on the thread culture. Both the period start and the start one
            // year earlier must appear, joined by union all.
            Assert.Contains("TO_DATE('2019-05-01','YYYY-MM-DD')", sql);
            Assert.Contains("TO_DATE('2018-05-01','YYYY-MM-DD')", sql);
            Assert.Contains("union all", sql);

            session = ClearedSession();
            // A start date after the end date returns null and leaves the message checked below.
            Assert.Null(new crossmonth.crmth().getdelayaedchargescrossmonth(1, "", new DateTime(2019, 6, 1), new DateTime(2019, 5, 31),
                1, 1, 0, "", "", "", "", 0, 2018, 1, "", 1, "", 1, "", "", session, ""));
            Assert.Equal("Start Date should be Less than or Equal to End Date", session.gcErrormessage);
        }

        [Fact]
        public void ClientDashboardReadsTheClientsTradingVolumeOnTheChosenExchanges()
        {
            ldclasslibrary session = ClearedSession();
            OracleStandIn.Load("from V_TRADE_TRANS", Given.Table(new[] { "CL_CODE", "MKT", "VOLTOCC" },
                new object[] { "C001", "CME", 3.5m }, new object[] { "C001", "KCBT", 1m }));

            // The exchange list is passed as one parenthesised string of quoted codes. The job
            // binds each code on its own as exch0, exch1 in list order, binds the firm as firmno,
            // and inlines the start date in dd/Mon/yyyy form.
            DataTable volume = new clientdashboard.clientdashboard().getInternetTradingvolume(0, new DateTime(2019, 5, 1),
                new DateTime(2019, 5, 31), "('CME','KCBT')", session, 0, "C001");

            Assert.NotNull(volume);
            Assert.Equal(new[] { "CME", "KCBT" }, volume.Rows.Cast<DataRow>().Select(r => (string)r["MKT"]));
            // The message ends with the number of rows returned, 2 here.
            Assert.Equal("Successfully retrieved records. Total returned rows :2", session.gcErrormessage);
            OracleRun run = OracleStandIn.Runs.Last(r => r.CommandText.Contains("from V_TRADE_TRANS"));
            Assert.Equal("FIRM01", run["firmno"]);
            Assert.Equal("CME", run["exch0"]);
            Assert.Equal("KCBT", run["exch1"]);
            Assert.Contains("fss_date >= '01/May/2019'", run.CommandText);

            session = ClearedSession();
            // Mode 1 needs a client code, so an empty one returns null and a message giving the
            // reason.
            Assert.Null(new clientdashboard.clientdashboard().getInternetTradingvolume(1, DateTime.Today, DateTime.Today, "", session, 0, ""));
            Assert.StartsWith("Could not proceed, input Clientcode cannot be null", session.gcErrormessage);
        }

        [Fact]
        public void ChequeprintFreesTheBatchsVouchersForPrintingAgain()
        {
            ldclasslibrary session = ClearedSession();
            string file = System.IO.Path.GetTempFileName();
            try
            {
                // The batch file is a DataTable written with its schema, so xsrl is read back as
                // the string column it was written as. The job turns those strings into the long
                // array bound as P2.
                DataTable batch = Given.Table(new[] { "acvoucherno", "xsrl" }, new object[] { "PV001", "3" }, new object[] { "PV002", "7" });
                batch.TableName = "batch";
                batch.WriteXml(file, XmlWriteMode.WriteSchema);

                Assert.True(new chequeprint.Cqprint().ReinitBatch(session, file), session.gcErrormessage);

                // One update is run with every parameter bound to an array, one element per batch
                // row. P1 holds the voucher numbers, P2 the serials ("3" becomes 3), P3 the firm
                // and P4 "2019", which matches the first four characters of the session's year
                // code. The trailing "stat is null" limits the update to vouchers that have no
                // status yet.
                OracleRun run = OracleStandIn.Runs.Last(r => r.CommandText.Contains("update apvoucher set creationstat"));
                Assert.EndsWith(" and stat is null", run.CommandText);
                Assert.Equal(new[] { "PV001", "PV002" }, (string[])run["P1"]);
                Assert.Equal(new long[] { 3, 7 }, (long[])run["P2"]);
                Assert.Equal(new[] { "FIRM01", "FIRM01" }, (string[])run["P3"]);
                Assert.Equal(new[] { "2019", "2019" }, (string[])run["P4"]);
            }
            finally { System.IO.File.Delete(file); }

            // The finally block above has deleted the batch file, so the same path now points at
            // nothing. The job must report the missing file and still close the connection.
            session = ClearedSession();
            Assert.False(new chequeprint.Cqprint().ReinitBatch(session, file));
            Assert.StartsWith("Cheque Print File Not Found", session.gcErrormessage);
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);
        }

        [Fact]
        public void BrilarixWritesTheFirmsEnabledProductsToAFile()
        {
            ldclasslibrary session = ClearedSession();
            session.gcUserid = "OPER1";
            // The test does not create this folder, and the finally block removes it only if it
            // exists after the job has run.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "brilarix" + Guid.NewGuid().ToString("N"));
            OracleStandIn.Load("FROM products_view_exp", Given.Table(new[] { "tcname", "tcTradertype" },
                new object[] { " EQUITY ", "TCP" }, new object[] { "DERIVATIVES", "UDP" }));
            try
            {
                string file;
                // The firm argument is passed as "@FIRM01", and the query binds firmfilter as
                // FIRM01 without the leading '@'.
                DataTable products = new brilarix.brilarix().Clientexchangeenabled(folder, session, 1, "", 1, "@FIRM01", "7", out file);

                Assert.NotNull(products);
                Assert.Equal("Record Count: 2", session.gcErrormessage);
                // Each product line holds the trimmed name twice and then the trader type, joined
                // with '#'. For example, " EQUITY " becomes EQUITY#EQUITY#TCP.
                Assert.Equal(new[] { "EQUITY#EQUITY#TCP", "DERIVATIVES#DERIVATIVES#UDP" }, System.IO.File.ReadAllLines(file));
                Assert.Equal("FIRM01", OracleStandIn.Runs.Last(r => r.CommandText.Contains("products_view_exp"))["firmfilter"]);
            }
            finally { if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true); }
        }

        [Fact]
        public void BankMappingWritesTheNeftFileAndListsItInTheFileTable()
        {
            ldclasslibrary session = ClearedSession();
            string folder = TempFolder();
            OracleStandIn.Load("from source.xreceiptmap", Given.Table(new[] { "srn", "beneficiary_id_1", "IFSC_Code", "Bank_Name" },
                new object[] { "1", "C001", "IFSC0001", "BANK A" }));
            DataTable files;

            // The written file's path comes back in the Filename column of the only row of files,
            // not through an out string.
            DataTable rows = new brilarix.brilarix().Bankmapping(1, "", folder, "neft.txt", session, out files, "", 0);

            Assert.True(rows != null, session.gcErrormessage);
            // The expected line keeps a trailing comma after the bank name.
            Assert.Equal(new[] { "1,1,C001,IFSC0001,BANK A," }, File.ReadAllLines((string)files.Rows.Cast<DataRow>().Single()["Filename"]));
        }

        // The financial position of a sub head office keeps each of its parts to the
        // holdings of its own sub branches.
        [Fact]
        public void FinancialPositionOfASubHeadOfficeKeepsToItsSubBranches()
        {
            ldclasslibrary session = ClearedSession();
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B01", "B02" };
            OracleStandIn.Load("from firms", Given.Table(new[] { "firm_exch_gst_cdslfo" }, new object[] { 0m }));
            string file;

            DataTable rows = new brilarix.brilarix().Financialposition("", session, 1, "", 0, "", out file, "1", 0, new DateTime(2019, 6, 3), false, 0,
                new DateTime(2019, 6, 3), 0, "", 1, "");

            Assert.True(rows != null, session.gcErrormessage);
            // Splitting on "UNION ALL" gives four parts, so the query unites four selects.
            // Assert.All demands the sub-broker IN list built from gaSubbranchho in every one of
            // them. Because of the nvl, a row with no sub broker reads as '000000000' and matches
            // no listed branch.
            string[] parts = OracleStandIn.Runs.Single(r => r.CommandText.Contains("from closingbalances")).CommandText.Split(new[] { "UNION ALL" }, StringSplitOptions.None);
            Assert.Equal(4, parts.Length);
            Assert.All(parts, part => Assert.Contains(" and nvl(clb_sub_broker,'000000000') in ( 'B01', 'B02')", part));
        }

        [Fact]
        public void AgeingListsTheBranchsLoansHeldBeyondTheAge()
        {
            ldclasslibrary session = ClearedSession();
            session.gcBranchid = "1B01";
            session.gcBranchcode = "B01";
            OracleStandIn.Load("FROM SM$PAWN A", Given.Table(new[] { "PBRANCHNUMBER", "LOANTICKETNUMBER", "DAYSHELD", "STATUS" },
                new object[] { "B01", "L100", 120m, "V" }, new object[] { "B01", "L101", 95m, "V" }));

            // With an age of 90 the job lists the loans of the branch in gcBranchcode that have
            // been held longer than the age.
            DataTable loans = new Ageing.Ageingdetails().AgeViolation(session, 90);

            Assert.NotNull(loans);
            Assert.Equal(new[] { "L100", "L101" }, loans.Rows.Cast<DataRow>().Select(r => (string)r["LOANTICKETNUMBER"]));
            // The part after OK- is the number of rows found, 2.
            Assert.Equal("OK-2", session.gcErrormessage);
            string sql = OracleStandIn.Runs.Last(r => r.CommandText.Contains("SM$PAWN")).CommandText;
            Assert.Contains("A.ifirm = 'FIRM01'", sql);
            // The firm and branch code are inlined, and the age turns into TRUNC(SYSDATE) - 90, so
            // the cutoff follows the database clock rather than a passed date.
            Assert.Contains("TRUNC(SYSDATE) - 90 AND A.pbranchnumber = 'B01'", sql);

            session = ClearedSession();
            // A cleared session with nothing loaded gives null and the no-data message.
            Assert.Null(new Ageing.Ageingdetails().AgeViolation(session, 90));
            Assert.Equal("Sales Query returned no data", session.gcErrormessage);
        }

        [Fact]
        public void AgeingOfASubHeadOfficeClosesItsBranchListAndKeepsTheDealersLoans()
        {
            ldclasslibrary session = ClearedSession();
            session.gcBranchid = "1B01";
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B01", "B02" };
            session.gnDealerfilter = 1;
            session.gaSubbranchcode = new[] { "4" };
            OracleStandIn.Load("FROM SM$PAWN A", Given.Table(new[] { "PBRANCHNUMBER", "LOANTICKETNUMBER" }, new object[] { "B02", "L200" }));

            Assert.NotNull(new Ageing.Ageingdetails().AgeViolation(session, 90));
            string sql = OracleStandIn.Runs.Last(r => r.CommandText.Contains("SM$PAWN")).CommandText;
            // gnSubho 1 turns the branch condition into an IN list over gaSubbranchho, and
            // gnDealerfilter 1 adds a second IN list drawn from gaSubbranchcode. Contains compares
            // the exact text, so a change in spacing inside either list breaks this check.
            Assert.Contains("AND A.pbranchnumber IN (  'B01',  'B02') AND A.pbranchnumber IN ( '10-4') AND J.LDEFAULT", sql);
        }

        [Fact]
        public void DebtorAgeingOfASubHeadOfficeListsItsBranchesInValidSql()
        {
            ldclasslibrary session = ClearedSession();
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B01", "B02" };
            OracleStandIn.Load("FROM V_CUSTBRANCHWISEAGEINGOSOB", Given.Table(new[] { "MAINSTRING" }));
            string sebiDate;

            // The return value is not checked; only the text of the ageing query matters here.
            new Ageing.Ageingdetails().Debtcredanalysis(0, new DateTime(2019, 6, 3), "D", 30, 60, 90, "", 1, 0, "", 0, "", "", 120, 150, 180, "", session, out sebiDate);

            string sql = OracleStandIn.Runs.Last(r => r.CommandText.Contains("V_CUSTBRANCHWISEAGEINGOSOB")).CommandText;
            // The financial-year bound 2019 matches the year of the date passed in. For a sub head
            // office the branch IN list begins with an empty entry '' before the sub branches.
            Assert.Contains("FINANCIALYEAR <= 2019  AND (custbranchid IN ('','B01','B02'))  AND LEDGERTYPE", sql);
        }

        [Fact]
        public void MalpracticeAgeingOfASubHeadOfficeReadsOnlyItsBranchesPositions()
        {
            ldclasslibrary session = ClearedSession();
            session.gcBranchid = "B01";
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B01", "B02" };
            // Report format 2 is loaded for the format lookup, and only the first command that
            // starts with "with mypositions" is then inspected.
            OracleStandIn.Load("select reportformat", Given.Table(new[] { "reportformat" }, new object[] { 2m }));
            string sebiDate, cashDate, foDate;
            DataTable picks;

            new Ageing.Ageingdetails().Malphodo(1, 1, "", "", new DateTime(2019, 6, 3), session, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 0,
                out sebiDate, out cashDate, out foDate, "", "", new DateTime(2019, 6, 3), out picks, false, 0);

            string sql = OracleStandIn.Runs.First(r => r.CommandText.StartsWith("with mypositions")).CommandText;
            // The sub-branch filter on spositions.branchcode must come straight after the
            // transflag exclusion, inside parentheses.
            Assert.Contains("and solution.transflag!='DD' AND (spositions.branchcode IN ('B01','B02')) ", sql);
        }

        [Fact]
        public void SebiAgeingOfAFirmWithoutSettlementsKeepsTheCalendarBoundaries()
        {
            ldclasslibrary session = ClearedSession();
            OracleStandIn.Load("FROM Ssettlementtype", Given.Table(new[] { "I_SettlementCycle" }, new object[] { 2m }));
            OracleStandIn.Load("Date1 FROM", Given.Table(new[] { "Date1" }, new object[] { null }));
            // The cycle lookup answers 2, the Date1 lookup answers null and the pay-in method
            // lookup answers 0. So no settlement dates are available, and the boundaries expected
            // below are plain calendar days.
            OracleStandIn.Load("FROM COMPANY CP", Given.Table(new[] { "PAYINMETHOD" }, new object[] { 0m }));
            string sebiDates, cashDate, foDate;
            DataTable picks;

            DataTable rows = new Ageing.Ageingdetails().Malphododefault(1, 1, "", "", new DateTime(2019, 6, 3), session, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 1,
                out sebiDates, out cashDate, out foDate, "", "", new DateTime(2019, 6, 3), out picks);

            Assert.True(rows != null, session.gcErrormessage);
            // The dates string lists days as yyyy/MM/dd separated by ';'. It counts back one
            // calendar day at a time from the day before the report date, across the month end:
            // the 2nd, the 1st, then the 31st of the month before.
            Assert.StartsWith("2019/06/02;2019/06/01;2019/05/31;", sebiDates);
        }

        [Fact]
        public void MalpracticeExportReadsAPlainXmlFileAndNumbersItsRecords()
        {
            ldclasslibrary session = ClearedSession();
            string folder = TempFolder();
            string xml = Path.Combine(folder, "ageing.xml");
            // The XML is written by hand without an inline schema, so every value is read back as
            // text.
            File.WriteAllText(xml, "<NewDataSet><Row><Amt_used>10</Amt_used><type_code></type_code><vendor_id>V1</vendor_id><_NA_>M1</_NA_><apinv_no>P1</apinv_no></Row>"
                + "<Row><Amt_used>20</Amt_used><type_code></type_code><vendor_id>V2</vendor_id><_NA_>M2</_NA_><apinv_no>P2</apinv_no></Row></NewDataSet>");
            OracleStandIn.Load("usp_ld_File_Name", Given.Table(new[] { "file_name" }));
            try
            {
                DataTable files = new Ageing.Ageingdetails().Malphodoexport(session, xml, folder);

                Assert.True(files != null, session.gcErrormessage);
                // The file-name lookup must be issued as a stored procedure, not as command text.
                Assert.Equal(CommandType.StoredProcedure, OracleStandIn.Runs.Single(r => r.CommandText == "usp_ld_File_Name").CommandType);
                // In the file of files row 1, records are numbered from 1 in file order, the
                // number left-aligned in a seven-character field. Then come vendor_id as type, the
                // _NA_ element as memo, Amt_used as amount and apinv_no as person.
                Assert.Equal(new[] { "@amount {1      ,type V1, memo M1, amount 10, person P1 }", "@amount {2      ,type V2, memo M2, amount 20, person P2 }" },
                    File.ReadAllLines((string)files.Rows[1]["file_name"]));
                // In the file of row 3 the record number sits at characters 9 to 15 of each line,
                // read with Substring(9, 7) and trimmed, and it runs 1, 2 in file order.
                Assert.Equal(new[] { "1", "2" }, File.ReadAllLines((string)files.Rows[3]["file_name"]).Select(l => l.Substring(9, 7).Trim()));
            }
            finally { Directory.Delete(folder, true); }
        }

        [Fact]
        public void OldAgeingWritesEachBlockFileIntoItsOwnFolder()
        {
            ldclasslibrary session = ClearedSession();
            string folder = TempFolder();
            string ageing = Path.Combine(folder, "ageing.xml");
            File.WriteAllText(ageing, "<NewDataSet><Row><icno>C1</icno><shareholder>S1</shareholder><stkvalue>10</stkvalue><dervalue>0</dervalue></Row></NewDataSet>");
            OracleStandIn.Load("from msajag.client1", Given.Table(new[] { "ICNO", "NAME1", "INVTYPE", "STATUS" }, new object[] { "C1", "ASHA", 2m, "A" }));
            // The "from dual where 1=2" query gets a table with only the lcSetFileName and
            // lnImportedCount columns and no rows.
            OracleStandIn.Load("from dual where 1=2", Given.Table(new[] { "lcSetFileName", "lnImportedCount" }));
            try
            {
                DataTable files;
                new Ageing.Ageingdetails().Sebiblocknewpurchase_oldAgeing("", folder, out files, session, ageing, "cash.txt", "der.txt", 0, new DateTime(2019, 6, 3));

                Assert.Equal("smscddcproj_VB_808-Success", session.gcErrormessage);
                // Eight files are listed. The third holds the one matched client as quoted values
                // joined by commas: name, shareholder, then two fixed values.
                Assert.Equal(8, files.Rows.Count);
                Assert.Equal(new[] { "'ASHA','S1','ICICLICARM','n'" }, File.ReadAllLines((string)files.Rows[2]["lcSetFileName"]));
            }
            finally { Directory.Delete(folder, true); }
        }

        [Fact]
        public void BlockFilesKeepAClientWithoutAProviderTypeWhenTheProviderIsIgnored()
        {
            ldclasslibrary session = ClearedSession();
            string folder = TempFolder();
            string ageing = Path.Combine(folder, "ageing.xml");
            File.WriteAllText(ageing, "<NewDataSet><Row><c_acct_no>A1</c_acct_no><account_number>A1</account_number><EQ_RAWSIZE>5</EQ_RAWSIZE><EQ_DERIZED>0</EQ_DERIZED></Row></NewDataSet>");
            // The client has an empty contact type and a DBNull provider type. With the 1 passed
            // to Sebiblocknewpurchase the client still gets a line.
            OracleStandIn.Load("FROM MSDELORD MSD", Given.TextTable(new[] { "c_acct_no", "c_contact_type", "n_dp_type" }, new object[] { "A1", "", DBNull.Value }));
            OracleStandIn.Load("AS FILENAME", Given.TextTable(new[] { "FILENAME", "GENERATED" }));
            try
            {
                DataTable files;
                new Ageing.Ageingdetails().Sebiblocknewpurchase("", folder, out files, session, ageing, "cash.txt", "der.txt", 1, new DateTime(2019, 6, 3));

                Assert.Equal("Successful", session.gcErrormessage);
                // The fifth listed file holds that client's line, with fields separated by '|'.
                Assert.Equal(new[] { "01A1|False|NSDL|SAME_DAY" }, File.ReadAllLines((string)files.Rows[4]["FILENAME"]));
            }
            finally { Directory.Delete(folder, true); }
        }

        [Fact]
        public void LienExportWritesReceiptsAndDebitsAndRecordsThemInHtrnstart()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            session.gcBranchid = "H1B0001";
            string root = TempFolder();
            string exportFolder = Path.Combine(root, "lien");
            session.gcOracledmpdir = Path.Combine(root, "srv");
            // The job's output goes under the lien folder of gcOracledmpdir, so the test creates
            // that folder before the call.
            Directory.CreateDirectory(Path.Combine(session.gcOracledmpdir, "lien"));
            string[] columns = { "CUSTID", "SLTYPE", "SLDATE", "CASHCODE", "SOLAMOUNT", "FIRMNUMBER", "NAME", "STYPE", "SUBID", "BRANCH", "DEALER", "MINGLE" };
            // There are two customers: C001 with an amount and C002 with zero. Both come back in
            // the result, but only C001 reaches the receipt file and the htrnstart insert.
            OracleStandIn.Load("FROM HSCHEMEDET", Given.Table(columns,
                new object[] { "C001", "B", "31/05/2019", 7m, 78.75m, "FIRM01", "HDFC BANK", 2m, "S1", "B01", "D1", "M1" },
                new object[] { "C002", "B", "31/05/2019", 8m, 0m, "FIRM01", "ICICI BANK", 2m, "S2", "B01", "D1", "M2" }));
            OracleStandIn.Load("max(voucherno)", Given.Table(new[] { "VOUCHERNO" }, new object[] { 41m }));
            OracleStandIn.Load("fn_get_receiptno", Given.Table(new[] { "RECEIPTNO" }, new object[] { 124m }));

            string receiptFile, debitFile;
            DataTable outLien;
            DataTable result = new lienexport.lien().Hrrtlien("HRRT", new DateTime(2019, 5, 31), session, exportFolder, new DateTime(2019, 6, 3), "NSE",
                new DateTime(2019, 6, 3), "BANK1", "Lien receipt", "", "", "", "SR1", out receiptFile, out debitFile, out outLien, new DateTime(2019, 6, 1), 2);

            Assert.True(result != null, session.gcErrormessage);
            Assert.Equal(2, result.Rows.Count);
            string receipt = File.ReadAllLines(receiptFile).Single();
            // The receipt line carries the transaction date, the amount 78.75 twice and voucher 41
            // from the max(voucherno) lookup as "Receipt No:41".
            Assert.StartsWith("PVSR1  0000123,03-Jun-2019,BANK1,NSE,M1,,78.75,N,0,C001,78.75,SUN,Receipt No:41,", receipt);
            string[] debit = File.ReadAllLines(debitFile);
            // The debit file has a header of SD plus the transaction date, one detail line, and a
            // trailer of TR plus the detail count padded to ten digits. One line gives
            // TR0000000001.
            Assert.Equal(3, debit.Length);
            Assert.Equal("SD03-Jun-2019", debit[0]);
            Assert.StartsWith("DTS1             Houses         31/05/2019C001BHDFC BANKB01D1", debit[1]);
            // In the detail line the amount is padded on the left with zeros to 25 characters.
            Assert.Contains("0000000000000000000078.75", debit[1]);
            Assert.Equal("TR0000000001", debit[2]);

            // The htrnstart insert inlines the firm and binds arrays under numeric names, one
            // element per receipt line: "11" holds the customer and "15" the amount.
            OracleRun insert = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("insert into htrnstart"));
            Assert.Contains("'FIRM01'", insert.CommandText);
            Assert.Equal(new[] { "C001" }, (string[])insert["11"]);
            Assert.Equal(new[] { 78.75 }, (double[])insert["15"]);
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);
        }

        [Fact]
        public void LienExportOfASubHeadOfficeUserReadsOnlyTheRowsOfItsBranches()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            session.gcBranchid = "C01";
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B01", "B02" };
            string root = TempFolder();
            session.gcOracledmpdir = Path.Combine(root, "srv");
            Directory.CreateDirectory(Path.Combine(session.gcOracledmpdir, "lien"));
            string[] columns = { "CUSTID", "SLTYPE", "SLDATE", "CASHCODE", "SOLAMOUNT", "FIRMNUMBER", "NAME", "STYPE", "SUBID", "BRANCH", "DEALER", "MINGLE" };
            OracleStandIn.Load("FROM HSCHEMEDET", Given.Table(columns,
                new object[] { "C001", "B", "31/05/2019", 7m, 78.75m, "FIRM01", "HDFC BANK", 2m, "S1", "B01", "D1", "M1" }));
            OracleStandIn.Load("max(voucherno)", Given.Table(new[] { "VOUCHERNO" }, new object[] { 41m }));
            OracleStandIn.Load("fn_get_receiptno", Given.Table(new[] { "RECEIPTNO" }, new object[] { 124m }));

            string receiptFile, debitFile;
            DataTable outLien;
            DataTable result = new lienexport.lien().Hrrtlien("HRRT", new DateTime(2019, 5, 31), session, Path.Combine(root, "lien"), new DateTime(2019, 6, 3), "NSE",
                new DateTime(2019, 6, 3), "BANK1", "Lien receipt", "", "", "", "SR1", out receiptFile, out debitFile, out outLien, new DateTime(2019, 6, 1), 2);

            Assert.True(result != null, session.gcErrormessage);
            string sql = OracleStandIn.Runs.Single(r => r.CommandText.Contains("FROM HSCHEMEDET")).CommandText;
            // The b.branchho IN list must appear in both parts of the HSCHEMEDET query: the one
            // ending in group by and the one limited by sldate.
            Assert.Contains(" and a.finyear = b.finyear   and b.branchho IN ('B01','B02') and e.firmnumber = a.firmnumber and e.cashcode = a.cashcode  group by", sql);
            Assert.Contains(" and a.finyear = b.finyear   and b.branchho IN ('B01','B02') and e.firmnumber = a.firmnumber and e.cashcode = a.cashcode and a.sldate<=(select", sql);
        }

            [Fact]
        public void DematTradesForDeleteReadsThePendingTradesOfTheChosenMethodAndDepository()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            session.gcBranchid = "H1B0001";
            OracleStandIn.Load("TRADE.TRA_DETAIL", Given.Table(new[] { "TR_CLIENT1", "TR_SCRIPCD", "TR_QTY" },
                new object[] { "C001", "INFY", 100m }, new object[] { "C001", "TCS", 25m }));

            // The settlement condition arrives as SQL text and is appended after the firm filter.
            // With these arguments the query selects dmt_type 'EN' and dmt_method 3. The client
            // value's apostrophe is doubled inside its literal, and the dates are inlined as
            // DD/MM/YYYY.
            DataTable trades = new Manualdemat.dematdetails().getDemattradesfordelete(1, " AND tr.tr_sett_no='2019101'", session,
                new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), "O'NEIL", "", "Online List", "Buy", "NSDL");

            Assert.True(trades != null, session.gcErrormessage);
            Assert.Equal(new[] { "INFY", "TCS" }, trades.Rows.Cast<DataRow>().Select(r => (string)r["TR_SCRIPCD"]));
            Assert.Equal("Total records found : 2", session.gcErrormessage);
            string sql = OracleStandIn.Runs.Single().CommandText;
            Assert.Contains("tr2.tr_firmnumber='FIRM01' AND tr.tr_sett_no='2019101'", sql);
            Assert.Contains("AND tr_client1='O''NEIL'", sql);
            Assert.Contains("dmt.dmt_type='EN' AND dmt.dmt_method=3 ", sql);
            Assert.Contains("tr.tr_tradedt >= to_date ('01/06/2019','DD/MM/YYYY')", sql);
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);

            // This second logon happens without Clear, so the first query stays in the log and the
            // check reads the last command. With branch id S00002 the query gains a tr_branchcd
            // filter taken from gcBranchcode.
            session = LoggedOnSession();
            session.gcBranchid = "S00002";
            session.gcBranchcode = "B01";
            Assert.NotNull(new Manualdemat.dematdetails().getDemattradesfordelete(1, " AND tr.tr_sett_no='2019101'", session,
                new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), "", "", "Online List", "Buy", "NSDL"));
            Assert.Contains("where 1=1 AND tr_branchcd='B01' ", OracleStandIn.Runs.Last().CommandText);
        }

            [Fact]
        public void DematTradesForEditAreKeptToTheSlipsOfTheUsersBranches()
        {
            ldclasslibrary session = ClearedSession();
            // A branch id starting with '*' makes the edit query keep only the slips whose code
            // starts with gcBranchcode.
            session.gcBranchid = "*B01";
            session.gcBranchcode = "B01";
            Assert.NotNull(new Manualdemat.dematdetails().getDemattradesforedit(1, " AND tr.tr_sett_no=2019101", session,
                new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), "", "", "ALL", "Delivery", "NSDL"));
            Assert.Contains(" and genmst.Slipcode like 'B01%'", OracleStandIn.Runs.Single().CommandText);

            session = ClearedSession();
            session.gcBranchid = "*B01";
            // With gnSubho 1 each sub branch gets its own like test, the tests are joined with or,
            // and a parenthesis closes the group after the last one.
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B01", "B02" };
            Assert.NotNull(new Manualdemat.dematdetails().getDemattradesforedit(1, " AND tr.tr_sett_no=2019101", session,
                new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), "", "", "ALL", "Delivery", "NSDL"));
            Assert.Contains(" or genmst.Slipcode like 'B02%' ) ", OracleStandIn.Runs.Single().CommandText);
        }

            [Fact]
        public void TwoFactorExportListsTheActiveClientsOfTheFirm()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("FROM t_clients", Given.Table(new[] { "CONTACTCONSENTNUMBER" }, new object[] { "C001" }, new object[] { "C002" }));

            // The firm is matched with LIKE and its apostrophe is doubled. Mode 1 adds no
            // PROCESS_DATE condition, and 12 and 100 are inlined into the export-base and case
            // conditions.
            DataTable clients = new Veldevio.clientdetail().getRalnebex2faexport(session, "FIRM'01", 1, new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), 12, 100);

            Assert.True(clients != null, session.gcErrormessage);
            Assert.Equal(new[] { "C001", "C002" }, clients.Rows.Cast<DataRow>().Select(r => (string)r["CONTACTCONSENTNUMBER"]));
            string sql = OracleStandIn.Runs.Single().CommandText;
            Assert.Contains("AND T_CLIENTS.FIRMNUMBER like 'FIRM''01'", sql);
            Assert.Contains("exportbaseid = 12 AND CASE WHEN 100 IN (100,105,90)", sql);
            Assert.DoesNotContain("PROCESS_DATE", sql);

            OracleStandIn.Clear();
            session = LoggedOnSession();
            OracleStandIn.Load("FROM t_clients", Given.Table(new[] { "CONTACTCONSENTNUMBER" }, new object[] { "C001" }));
            // Mode 0 adds the process-date range, inlined as yyyy-mm-dd.
            Assert.NotNull(new Veldevio.clientdetail().getRalnebex2faexport(session, "", 0, new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), 12, 100));
            Assert.Contains("PROCESS_DATE >= to_date('2019-06-01','YYYY-MM-DD') AND t_actdtl.PROCESS_DATE <= to_date('2019-06-03','YYYY-MM-DD')",
                OracleStandIn.Runs.Single().CommandText);

            OracleStandIn.Clear();
            session = LoggedOnSession();
            // With no rows loaded the export returns null and the no-records message.
            Assert.Null(new Veldevio.clientdetail().getRalnebex2faexport(session, "", 1, DateTime.Today, DateTime.Today, 12, 100));
            Assert.Equal("No records to process in T_CLIENTS", session.gcErrormessage);
        }

        [Fact]
        public void BankMappingListsTheFirmsBankAccountsInTheIncludeFileAndTheResponsesInTheExcludeFile()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            string folder = TempFolder();
            string response = Path.Combine(folder, "odin.csv");
            // The response file is one CSV line of eleven fields with no header.
            File.WriteAllLines(response, new[] { "FIRM01,C009,2002,HDFC,NEFT,OK,0,0,1,0,CONSUMER" });
            OracleStandIn.Load("FROM ECFIRMQ", Given.TextTable(new[] { "EC_FILENAME" }));
            string[] columns = { "ECENTCLIENTS", "ECFIRM", "ECCUST", "ECBANKACCT", "ECBANKCODE", "ECPMTMETH", "ECODINRESPON", "ECREMNAMOUNT", "ECCRHISTAMT", "ECUSEFLAG" };
            OracleStandIn.Load(") REMITID", Given.Table(columns,
                new object[] { 0m, "FIRM01", "C001", 1001m, "RECEIVABLE", "PWRCHOICE", null, 0m, 0m, 0m },
                new object[] { 0m, "FIRM01", "C002", 1002m, "PAYABLE", "CREDIT", null, 0m, 0m, 0m }));

            DataTable files;
            DataTable clients = new Veldevio.clientdetail().Bankmapping(1, "", folder, "odin.txt", session, out files, "", response, 0,
                new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), 0, 0);

            Assert.True(clients != null, session.gcErrormessage);
            Assert.Equal(new[] { "C001", "C002" }, clients.Rows.Cast<DataRow>().Select(r => (string)r["ECCUST"]));
            string header = "ECFIRM,ECCUST,ECBANKACCT,ECBANKCODE,ECPMTMETH,ECODINRESPON,ECENTCLIENTS,ECREMNAMOUNT,ECRECNTADJAMT,ECODINCONDITION";
            // files row 0 is the include file: the ten-name header, then each bank account from
            // the query in header order. A null ECODINRESPON is written as an empty field, and
            // ECODINCONDITION is left empty at the end.
            Assert.Equal(new[] { header, "FIRM01,C001,1001,RECEIVABLE,PWRCHOICE,,0,0,0,", "FIRM01,C002,1002,PAYABLE,CREDIT,,0,0,0," },
                File.ReadAllLines((string)files.Rows[0][0]));
            // files row 1 is the exclude file: the same header, then the response line rewritten
            // into ten fields.
            Assert.Equal(new[] { header, "FIRM01,C009,2002,HDFC,NEFT,OK,,1,0,CONSUMER" }, File.ReadAllLines((string)files.Rows[1][0]));
            string sql = OracleStandIn.Runs.Single(r => r.CommandText.Contains("REMITID")).CommandText;
            // Splitting on the fthpcust phrase and subtracting one counts how often it occurs.
            // Three subqueries each bind the firm as :tcFirmnumber. Equal counts of '(' and ')'
            // show that the assembled query's parentheses balance.
            Assert.Equal(3, sql.Split(new[] { "from fthpcust where ECFIRM = :tcFirmnumber and" }, StringSplitOptions.None).Length - 1);
            Assert.Equal(sql.Count(c => c == '('), sql.Count(c => c == ')'));
        }

        [Fact]
        public void WebContactExportReadsTheFirmsClientsAndTheAddOnRowsOfTheContactFile()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            string folder = TempFolder();
            string contacts = Path.Combine(folder, "contacts.csv");
            // Each contact line has 19 comma-separated fields. Only the client, firm, mobile
            // (index 16) and email (index 18) are filled, and the first line is a header.
            string[] fields = Enumerable.Repeat("", 19).ToArray();
            fields[0] = "C001";
            fields[1] = "FIRM01";
            fields[16] = "07700900123";
            fields[18] = "asha@example.com";
            File.WriteAllLines(contacts, new[] { "header", string.Join(",", fields) });
            OracleStandIn.Load("from mc_client mtc", Given.TextTable(new[] { "FIRMNUMBER", "CLIENTCODE", "MOB", "EMAIL" }, new object[] { "FIRM01", "C001", "", "" }));
            // The column lookup lists the columns that the contact export may carry.
            OracleStandIn.Load("from user_tab_columns", Given.TextTable(new[] { "COLUMN_NAME" },
                new object[] { "CLIENTCODE" }, new object[] { "FIRMNUMBER" }, new object[] { "MOBILE" }, new object[] { "EMAIL" }, new object[] { "DATEOFBIRTH" }));

            DataSet contact = new Veldevio.clientdetail().getOdinWebcontact(session, "", contacts, folder, "", "", new DateTime(1980, 1, 2), 1,
                new DateTime(2019, 6, 1), new DateTime(2019, 6, 3));

            Assert.True(contact != null, session.gcErrormessage);
            Assert.Equal("C001", contact.Tables["Webcontact"].Rows[0]["CLIENTCODE"]);
            DataRow addon = contact.Tables["InputAddon"].Rows.Cast<DataRow>().Single();
            // The add-on row takes client, firm, mobile and email from the contact line, in that
            // order.
            Assert.Equal(new object[] { "C001", "FIRM01", "07700900123", "asha@example.com" }, addon.ItemArray.Take(4));
            string sql = OracleStandIn.Runs.Single(r => r.CommandText.Contains("from mc_client mtc")).CommandText;
            Assert.Equal(sql.Count(c => c == '('), sql.Count(c => c == ')'));
        }

        [Fact]
        public void SizeMinimumImportWritesEachItemBackInTheFixedWidthLayoutWithTheRaisedMinimum()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            string folder = TempFolder();
            // One fixed-width record: key, item, location and code, then eight numeric fields of
            // seven or eight digits. The first numeric field, 0003000, is the minimum quantity.
            string line = "00001ITEM01LOC000000001MC0000000001" + "0003000" + "0009000" + "00000010" + "00000020" + "0000005" + "0000500" + "0000100" + "0000007";
            // The path is joined with a backslash, so the file lands inside the folder only where
            // '\' is the directory separator.
            File.WriteAllLines(folder + "\\sizes.dat", new[] { line });
            OracleStandIn.Load("ORDER BY FCSZ0.SIZEKEY", Given.Table(new[] { "SIZEKEY", "W_CODE", "MIN_QTY" }, new object[] { "00001", "ITEM01", 40m }));
            // Clone copies the table's columns without its rows, so the "WHERE 1 = 0" query gets
            // an empty table with the size columns.
            OracleStandIn.Load("WHERE 1 = 0", Given.Table(new[] { "SIZEKEY", "W_CODE", "P4_LOCATION", "MIN_QTY", "MAX_QTY", "MIN_DAY", "MAX_DAY", "SAFETY_MC", "ADDED_MC", "AVG_OUTGO", "AVG_CYCLE", "P3_MC" },
                new object[] { "", "", "", 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, "" }).Clone());

            string output;
            new Veldevio.clientdetail().Ftodinvar(folder, "sizes.dat", session, "SEL", out output, 5, 1);

            Assert.True(output != null, session.gcErrormessage);
            // Only the minimum changes, from 0003000 to 0003500, and it keeps its seven-digit
            // width. Every other field is written back unchanged.
            Assert.Equal(new[] { "00001ITEM01LOC000000001MC0000000001" + "0003500" + "0009000" + "00000010" + "00000020" + "0000005" + "0000500" + "0000100" + "0000007" },
                File.ReadAllLines(output));
        }

            [Fact]
        public void SebiMtfBeneficiaryMismatchReadsTheBranchsHoldingsAsOfTheTransactionDate()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            session.gcBranchid = "1B";
            // The branch code holds an apostrophe, which must be doubled in the broker condition.
            session.gcBranchcode = "B'1";
            OracleStandIn.Load("mf.amccontractmaster@nsdlmf", Given.Table(new[] { "CLIENTID", "ISINNO" }, new object[] { "C001", "INE002A01018" }));

            DataTable positions = new sebimtf.Sebimtfdetails().Sebimtfbenmistmatchposition(session, new DateTime(2019, 6, 3), new DateTime(2019, 6, 5));

            Assert.True(positions != null, session.gcErrormessage);
            Assert.Equal("INE002A01018", positions.Rows.Cast<DataRow>().Single()["ISINNO"]);
            OracleRun query = OracleStandIn.Runs.Single();
            Assert.Contains(" And Client.Broker='B''1' order by c.CLIENT_STD_MNEMONIC", query.CommandText);
            // The from date is bound as a DateTime under xTransdatefrom, not inlined.
            Assert.Equal(new DateTime(2019, 6, 3), query["xTransdatefrom"]);
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);

            session = LoggedOnSession();
            // Equal from and to dates are refused, with a message starting "Transactiondate(".
            Assert.Null(new sebimtf.Sebimtfdetails().Sebimtfbenmistmatchposition(session, new DateTime(2019, 6, 5), new DateTime(2019, 6, 5)));
            Assert.StartsWith("Transactiondate(", session.gcErrormessage);
        }

        // The day's deal is stored for the export, its recalled collateral and its brokerage
        // each in its own column, and the export runs through to its files.
        [Fact]
        public void SebiMtfExportStoresTheRecalledCollateralAndTheBrokerageOfEachTrade()
        {
            ldclasslibrary session = ClearedSession();
            DateTime day = new DateTime(2019, 6, 3);
            // The lender's current trade value equals both the deal's original_trade_value and the
            // 150000d amount passed to the export.
            string lenders = JalletroJob.XmlFile(Given.Table(new[] { "symbol", "current_trade_value" }, new object[] { "INE002A01018", 150000d }), "SEBIMTFLENDERS");
            string[] columns = { "ISIN", "Symbol", "Quantity", "Bid_Price", "Tradeterm", "original_trade_value", "post_collateral_value", "Collateral_Recalled",
                "Brokerage_amount", "Collateral_Accrued_interest", "Loan_Accrued_Interest", "Client_code", "NA_percentage", "PER_110", "scripno", "lending_date" };
            string deals = JalletroJob.XmlFile(Given.Table(columns,
                new object[] { "INE002A01018", "INE002A01018", 100d, 1500d, 30d, 150000d, 160000d, 25d, 12.5d, 4d, 3d, "C001", 0d, 10d, "1", day }), "SEBIMTFDEALS");
            DataTable collateral, finance, deposits;
            OracleStandIn.Load("from exchangeparameter", Given.Table(new[] { "Entity_code" }, new object[] { "ENT01" }));
            OracleStandIn.Load("from companyexchange", Given.Table(new[] { "Isin", "Comp_code", "Instrid", "Batch_number" }, new object[] { "INE002A01018", "500325", "11", "B1" }));

            // The output folder is passed with a trailing directory separator.
            DataTable files = new sebimtf.Sebimtfdetails().Sebimtfexport(session, 7, "LD", day, "LD", lenders, deals, 150000d, "NSE ", "NC", 1, TempFolder() + Path.DirectorySeparatorChar,
                session, day, 0, 0, day, out collateral, out finance, out deposits, day);
            Assert.True(files != null, session.gcErrormessage);

            OracleRun insert = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("INSERT INTO tblbm_trade"));
            // The trade insert binds each column as an array with one element per deal.
            // Collateral_Recalled goes to pnRecallcollat, Brokerage_amount to pnBrokerage and
            // post_collateral_value to pnPostedcollat.
            Assert.Equal(new[] { 25d }, (double[])insert["pnRecallcollat"]);
            Assert.Equal(new[] { 12.5d }, (double[])insert["pnBrokerage"]);
            Assert.Equal(new[] { 160000d }, (double[])insert["pnPostedcollat"]);
        }

        // A branch user's non-eligible positions are read for its own branch only, in both parts
        // of the query.
        [Fact]
        public void SebiMtfNonEligiblePositionsOfABranchUserAreOnlyItsBranchs()
        {
            ldclasslibrary session = ClearedSession();
            session.gcBranchcode = "B01";
            OracleStandIn.Load("from ALDERIA_TRANSACTION", Given.Table(new[] { "CLOSINGQTY", "DPM_DPID", "GAM_ISIN" }, new object[] { 25d, "IN300001", "4606415000000" }));
            string file;

            DataTable positions = new sebimtf.Sebimtfdetails().Sebimtfnoneligibleposition(session, 7, "EQ", new DateTime(2019, 6, 3), "NSE", "N", "%%", 1, "OUT", TempFolder(), out file, 0);

            Assert.True(positions != null, session.gcErrormessage);
            OracleRun query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("from ALDERIA_TRANSACTION"));
            // The check requires the branch condition and forbids the unfiltered form in the same
            // text, so no part of the query may read without LDT_USERBRANCH. The branch code
            // itself is bound, not inlined.
            Assert.Contains(" where ldt_firmnumber= :firmnumber and LDT_USERBRANCH in(:branchcode) and ldt_exchangecode=", query.CommandText);
            Assert.DoesNotContain(" where ldt_firmnumber= :firmnumber and ldt_exchangecode=", query.CommandText);
            Assert.Equal("B01", query["branchcode"]);
        }

        // A sub-head-office user's holdings are read for each of its brokers and families.
        [Fact]
        public void SebiMtfBeneficiaryMismatchOfASubHeadOfficeReadsEachOfItsBrokersAndFamilies()
        {
            ldclasslibrary session = ClearedSession();
            session.gcBranchid = "1B";
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B1", "B2" };
            session.gnFamilyfilter = 1;
            session.gaSubbranchcode = new[] { "F1", "F2" };
            OracleStandIn.Load("mf.amccontractmaster@nsdlmf", Given.Table(new[] { "CLIENTID", "ISINNO" }, new object[] { "C001", "INE002A01018" }));

            Assert.True(new sebimtf.Sebimtfdetails().Sebimtfbenmistmatchposition(session, new DateTime(2019, 6, 3), new DateTime(2019, 6, 5)) != null, session.gcErrormessage);
            // The broker list is inlined. The family conditions are OR-ed together and end in OR
            // 1=0, so the group stays well-formed however many codes it has.
            Assert.Contains(" And Client.Broker IN ( 'B1','B2' )  And(  OrgBranch ='F1' OR OrgBranch ='F2' OR 1=0 ) order by", OracleStandIn.Runs.Single().CommandText);
        }

            [Fact]
        public void PayPendingUpdateMarksEveryPolicyOfTheFileInOneTransaction()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            DataTable pending = Given.Table(new[] { "POLICYNUMBER", "CONSUMERFILENUMBER", "FILERECEIPTDATE" },
                new object[] { "P001", 11L, new DateTime(2019, 6, 1) }, new object[] { "P002", 12L, new DateTime(2019, 6, 2) });
            pending.TableName = "PAYPENDING";
            string file = Path.Combine(TempFolder(), "paypending.xml");
            // The file is written with its schema, so CONSUMERFILENUMBER and FILERECEIPTDATE come
            // back as long and DateTime.
            pending.WriteXml(file, XmlWriteMode.WriteSchema);

            Assert.True(new riskdetails.riskinfo().UpdatePayPending(session, file), session.gcErrormessage);

            // One update bound to arrays covers both policies, one element per row, and the last
            // command run must be COMMIT.
            OracleRun update = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("Update pv_transdetail"));
            Assert.Contains("Set postingdate= sysdate where firmnumber = :firmnumber And", update.CommandText);
            Assert.Equal(new[] { "FIRM01", "FIRM01" }, (string[])update["firmnumber"]);
            Assert.Equal(new[] { "P001", "P002" }, (string[])update["policynumber"]);
            Assert.Equal(new[] { 11L, 12L }, (long[])update["consumerfilenumber"]);
            Assert.Equal(new[] { new DateTime(2019, 6, 1), new DateTime(2019, 6, 2) }, (DateTime[])update["filereceiptdate"]);
            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText, ignoreCase: true);
        }

            [Fact]
        public void LotTransactionSaveCorrectsOnlyTheWrongBetUnits()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            string[] columns = { "BATCHMAILID", "LINENO", "Bettype", "BoardType", "Total", "Rate", "Permutation", "xdgamedynamicvalue1", "Units", "Pickmodel" };
            DataTable lots = Given.Table(columns,
                new object[] { "501", "1", "3XD", "", "100", "2", "3", "6", "90", "0" },
                new object[] { "501", "2", "3XD", "", "100", "2", "3", "6", "100", "0" },
                new object[] { "501", "3", "3XD", "", "100", "2", "3", "6", "90", "2" });
            lots.TableName = "LOTS";
            string file = Path.Combine(TempFolder(), "lots.xml");
            lots.WriteXml(file, XmlWriteMode.WriteSchema);

            DataTable saved = new tranpluspos.tranposplus().savelottransaction(1, session, file);

            Assert.True(saved != null, session.gcErrormessage);
            Assert.Equal(3, saved.Rows.Count);
            OracleRun update = OracleStandIn.Runs.Single(r => r.CommandText.Contains("coalesce(PICKMODEL,0)"));
            Assert.Equal(new[] { 501L }, (long[])update[":tnGames"]);
            Assert.Equal(new[] { 1L }, (long[])update[":tnPlays"]);
            Assert.Equal(new[] { 100d }, (double[])update[":tnUnits"]);
            OracleRun picks = OracleStandIn.Runs.Single(r => r.CommandText.Contains("LINENO, PICKMODEL) IN"));
            Assert.Equal(new[] { 3L }, (long[])picks[":tnPlays"]);
            Assert.Equal(new[] { 2L }, (long[])picks[":p1"]);
            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText, ignoreCase: true);
        }

        // A posting handed a closed connection is refused with the reason instead of failing on
        // the transaction it would begin.
        [Fact]
        public void LotTransactionSaveOnAClosedConnectionReportsItNotOpen()
        {
            ldclasslibrary session = ClearedSession();
            // The session connection is closed before the call, and the lots file is never
            // written.
            session.gcConn.Close();
            string file = Path.Combine(TempFolder(), "lots.xml");

            Assert.Null(new tranpluspos.tranposplus().savelottransaction(1, session, file));

            Assert.EndsWith("Database Connection Not Open", session.gcErrormessage);
            // No "update tally" command may appear in the log.
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.Contains("update tally"));
        }

        // The adjusted position file is read against the open positions of the book type and
        // settlement, its average price goes to Prc_Optionsmodification, and the change is committed.
        [Fact]
        public void AutoStrikeModificationCommitsThePositionChangeAtTheFilesAveragePrice()
        {
            ldclasslibrary session = ClearedSession();
            DateTime day = new DateTime(2019, 6, 3);
            string[] columns = { "LD_TRADEDATE", "LN_ACCOUNTNO", "LC_EXCHANGECODE", "LN_SCRIPTTOKEN", "LC_SYMBOL", "LN_STRIKEPRICE", "LC_OPTIONTYPE", "LC_BUYSELL",
                "LK_CLIENTREFNO", "LN_TRADEQUANTITY", "LN_BUYQTY", "LN_BUYPRICE", "LN_SELLQTY", "LN_SELLPRICE", "LN_SETTLEMENTQTY", "LN_SETTLEMENTPRICE",
                "LN_PREVSETTLEMENT", "LN_MTM", "Lk_Firmnumber", "Lc_Booktype", "Ln_Settlement", "Ln_Entitlement", "Ln_Indexvalue" };
            OracleStandIn.Load("FROM TRANSOPENPOSITION", Given.Table(columns));
            string file = Path.Combine(TempFolder(), "adjusted.txt");
            File.WriteAllLines(file, new[] { "2019-06-03,1001,NFO,35001,NIFTY,11500,CE,B,C001,100,100,10050,0,0,100,10100,10000,0,FIRM01,FO,12,0" });

            DataTable positions;
            Assert.True(new tranpluspos.tranposplus().AutoStrikemodification(session, day, file, new ldclasslibrary(), "NIFTY", "NFO", "FO", 12, out positions),
                session.gcErrormessage);

            Assert.Equal("Records Found : 1", session.gcErrormessage);
            Assert.Equal("NIFTY", positions.Rows.Cast<DataRow>().Single()["LC_SYMBOL"]);
            OracleRun open = OracleStandIn.Runs.Single(r => r.CommandText.Contains("FROM TRANSOPENPOSITION"));
            Assert.Equal("FO", open["lcBooktypecode"]);
            // The settlement is bound as an int. Assert.Equal compares the boxed value, so a bind
            // of any other numeric type would fail this check.
            Assert.Equal(12, open["lnSettlement"]);
            OracleRun change = OracleStandIn.Runs.Single(r => r.CommandText == "Prc_Optionsmodification");
            // The adjust factor reaches the procedure call as the double 101.
            Assert.Equal(101d, change["Ln_AdjustFactor"]);
            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText, ignoreCase: true);
        }

        // The digital contract query closes its second member after that member's own filters,
        // so the confirmation, family and contract range conditions stay inside it.
        [Fact]
        public void DigitalClientContractQueryKeepsTheFiltersInsideItsSecondPart()
        {
            ldclasslibrary session = ClearedSession();

            // With nothing loaded the job returns null; only the text of the transposition query
            // is checked.
            Assert.Null(new tranpluspos.tranposplus().Confdigitalclientfilter(new DateTime(2019, 6, 3), session, 1, 0, "", "", "MBMCF", TempFolder(), 0, 0,
                new ldclasslibrary(), "", "", 1, 1, 0, 0, 1, 9, "", 0));

            Assert.Equal("No Transposing records found...", session.gcErrormessage);
            string query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("dbfuncw_transposemarketfeed_trnsumm trnsumm")).CommandText;
            // EndsWith fixes the exact close of the second member, including the "'1'and" with no
            // space: the contract range 1 to 9, then the parenthesis, then the order by.
            Assert.EndsWith("and nAETconf = '1' and nFamily = '0' and cthirdcsv = '0' and nContract >='1'and nContract <='9')  order by ccontract", query);
        }

        // A scrip held in several lots is closed out at its rate once, not at the rate times the
        // number of lots.
        [Fact]
        public void FoCashSettleTakesTheCloseOutRateOncePerScripOfAnAccount()
        {
            ldclasslibrary session = ClearedSession();

            Assert.Null(new tranpluspos.tranposplus().focashsettle(1, "", "", new DateTime(2019, 6, 3), "", "NFO", "FO", 12, TempFolder(), session, 0, "NSE"));

            Assert.Equal("No data exists!!", session.gcErrormessage);
            // The close-out rate is taken once per group through max, and the lots' quantities are
            // added up through sum(sscrip.qty).
            string query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("FROM SSCRIP,SCRIP")).CommandText;
            Assert.Contains("nvl(max(decode(iscurr(sscrip.insid),1,(SELECT p2ltp_rate from P2LTP WHERE mkt_cde=sscrip.exchange AND p2ltp_typ='COMM' and p2ltp_rcd=sscrip.p2ltp_rcd),0)),0) closeoutprice,", query);
            Assert.Contains("sum(sscrip.qty) QTY", query);
        }

            [Fact]
        public void ScripBookAddNumbersTheBooksOfEachBrokerAndSavesThemInOneTransaction()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            string[] columns = { "COMPANY", "BROKERSUBS", "BROKERBOOKNUMBER", "GROUPORINDIVIDUAL", "REGISTRATIONADDR1", "REGISTRATIONADDR2", "REGISTRATIONADDR3",
                "REGISTRATIONADDR4", "MAILINGADDR1", "MAILINGADDR2", "MAILINGADDR3", "MAILINGADDR4", "NONZEROBALANCE" };
            DataTable books = Given.Table(columns,
                new object[] { "CO1", "1503", "42", "7", "A1", "A2", "A3", "A4", "M1", "M2", "M3", "M4", "1" },
                new object[] { "CO1", "1502", "B7", "9", "A1", "A2", "A3", "A4", "M1", "M2", "M3", "M4", "0" });
            books.TableName = "BOOKS";
            string file = Path.Combine(TempFolder(), "books.xml");
            books.WriteXml(file, XmlWriteMode.WriteSchema);

            Assert.True(new scripbookactivation.scripbookactive().Scripexbooktypeadd("S1", file, session), session.gcErrormessage);

            OracleRun brokers = OracleStandIn.Runs.Single(r => r.CommandText.Contains("INSERT INTO NXCONT.BROKDETL"));
            // A numeric book number is prefixed by the broker subs and padded with zeros to five
            // digits, so 1503 and 42 give 150300042. A non-numeric one such as B7 is padded on the
            // right to twelve characters.
            Assert.Equal(new[] { "150300042", "B7".PadRight(12) }, (string[])brokers["newBankbooknum"]);
            Assert.Equal(new[] { "7 ", "42" }, (string[])brokers["grouporindividual"]);
            // NONZEROBALANCE 1 becomes Y and 0 becomes N, and the user id comes from the session
            // logon.
            Assert.Equal(new[] { "Y", "N" }, (string[])brokers["nonzerobal"]);
            Assert.Equal(new[] { "OPER1", "OPER1" }, (string[])brokers["userid"]);
            // Both books belong to the same company, and exactly one nranames insert is made in
            // the transaction that ends with COMMIT.
            Assert.Single(OracleStandIn.Runs.Where(r => r.CommandText.Contains("insert into oms.nranames")));
            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText, ignoreCase: true);
            // The message ends with the number of records processed, 2.
            Assert.Equal("COMPLETED SUCCESSFULLY RECORD PROCESSED ARE 2", session.gcErrormessage);
        }

        [Fact]
        public void ScripActivationMarksTheFilesScripsAmongStoredInstrumentsWithoutExpiryOrOptionType()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            // Two instruments are stored with no expiry date or option type.
            OracleStandIn.Load("FROM SCRIPINFO", Given.TextTable(new[] { "SCRIP_CODE", "ISIN", "FO_CODE", "FO_UNDERLYING", "FO_EXP_DATE", "FO_OPTION_TYPE", "SECONDARY_SYMBOL", "scrip_cd" },
                new object[] { "500010", "INE001A01036", "", "HDFC", null, null, "HDFC", "500010" },
                new object[] { "500020", "INE002A01018", "", "RELIANCE", null, null, "RELIANCE", "500020" }));
            OracleStandIn.Load("FROM SCRIPMASTER", Given.TextTable(new[] { "cscrip_cd", "last_scrip_cd", "isin", "scrip_type", "scrip_stockstatus", "scrip_instrument",
                "scrip_group", "fo_instrument", "scrip_name", "fo_code", "fo_underlying", "fo_exp_date", "fo_instrument_type", "fo_option_type", "fo_strike_offset",
                "fo_spread_number", "issue_date", "scrippartition", "sectionname", "market_lot", "tradelevel", "face_value", "denomination", "corporate_action", "ticker1" }));
            string file = Path.Combine(TempFolder(), "scrips.csv");
            File.WriteAllText(file, "500010,500010,INE001A01036,Issuer Call,A,EQ,A,EQ,HDFC,,HDFC,,,,0,,,,,1,1,10,1,N,T1" + Environment.NewLine);
            DataTable instruments;

            string result = new scripbookactivation.scripbookactive().exbooktypeforscrips(file, "NSE", "S", 0, session, out instruments);

            Assert.True(result == "S", session.gcErrormessage);
            OracleRun update = OracleStandIn.Runs.First(r => r.CommandText.StartsWith("update SCRIPINFO set eq_tln"));
            // The update binds an array with the one scrip code found in the file. There must be
            // exactly one COMMIT, and the instruments table lists both stored rows.
            Assert.Equal(new[] { "500010" }, (string[])update["v_nquantity"]);
            Assert.Single(OracleStandIn.Runs, r => string.Equals(r.CommandText, "COMMIT", StringComparison.OrdinalIgnoreCase));
            Assert.Equal(2, instruments.Rows.Count);
        }

        [Fact]
        public void RiskReportOfADayAfterTheTwelfthTakesThePaymentTermsWithinTheirWindowUnderAMonthFirstCulture()
        {
            ldclasslibrary session = ClearedSession();
            OracleStandIn.Load("from setupparameters", Given.Table(new[] { "CPARAVALUE", "TPARAVALUE" }, new object[] { "Y", new DateTime(2019, 6, 25, 10, 0, 0) }));
            // The sysdate lookup answers text in the form dd/MM/yy HH:mm:ss.
            OracleStandIn.Load("to_char(sysdate", Given.TextTable(new[] { "RESULT" }, new object[] { "25/06/19 15:30:00" }));
            DateTime day = new DateTime(2019, 6, 25);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            DataTable risk;
            // en-US reads dates month first, and 25 cannot be a month, so the check below holds
            // only if the job reads the sysdate text in its day-first form. The finally block
            // restores the thread's culture for the tests that follow.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                risk = new riskdetails.riskinfo().Riskfactor("", 1, "", 0, day, 0, 0, 0, day, day, "", "", 0, "", 0, session, 0, 0, day, 0);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.True(risk != null, session.gcErrormessage);
            string query = OracleStandIn.Runs.Last().CommandText;
            // The sysdate text comes back in the to_date literal with a four-digit year: 25/06/19
            // becomes 25/06/2019.
            Assert.Contains("case when tstamp > to_date('25/06/2019 15:30:00','dd/mm/yyyy hh24:mi:ss') then 'Y' else 'N' end", query);
            Assert.Contains("where cparaname = 'Payment Terms'", query);
        }

        [Fact]
        public void ClientMasterFetchReadsTheClientsOfEveryChosenPeriodOfSurveillance()
        {
            ldclasslibrary session = ClearedSession();
            OracleStandIn.Load("FROM fmast.tclientmaster ldmast", Given.TextTable(new[] { "FACT_CLICODE", "cli_status" }, new object[] { "C001", "Suspended" }));
            riskdetails.riskinfo risk = new riskdetails.riskinfo();

            // Periods are passed as a comma-separated list and become a quoted IN list, so M,Q
            // gives ('M','Q'). The rows land in the public dtClientmaster field rather than a
            // return value, and the message starts with 300.
            risk.Odclientmaster("", session, new DateTime(2019, 6, 3), "M,Q", 0, 0, 0);

            Assert.StartsWith("300", session.gcErrormessage);
            Assert.Equal("C001", risk.dtClientmaster.Rows[0]["FACT_CLICODE"]);
            Assert.Contains(" and ldmast.period_of_surveillance in ('M','Q') ", OracleStandIn.Runs.Single().CommandText);
        }

            [Fact]
        public void InvestorBranchChangeWritesTheMovedInvestorsOfTheChosenFirms()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            string folder = TempFolder();
            OracleStandIn.Load("FROM l$investor, l$account", Given.Table(new[] { "ICUSTNO", "ACCTNO", "ACCTNAME", "BRANCHC" },
                new object[] { " 9001 ", "A1", "RAVI KUMAR", "B02" }));

            string file;
            // The firm list is a string of quoted codes. Each code is bound on its own as firm0,
            // firm1 with its quotes removed, and the date range is inlined as MM/DD/YYYY.
            DataTable moved = new nowprideren.now_prideren_ctclexport().Investorbranchchange(folder, session, "'F1','F2'", out file, "V1", false, 0,
                new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), 1);

            Assert.True(moved != null, session.gcErrormessage);
            // The investor number is trimmed, and the fields are joined by '|' with a trailing
            // one.
            Assert.Equal(new[] { "9001|A1|RAVI KUMAR|B02|" }, File.ReadAllLines(file));
            Assert.Equal("Successfully Completed. Row Count : 1", session.gcErrormessage);
            OracleRun query = OracleStandIn.Runs.First(r => r.CommandText.Contains("FROM l$investor"));
            Assert.Contains("(l$investor.firmno in (:firm0,:firm1))", query.CommandText);
            Assert.Equal("F1", query["firm0"]);
            Assert.Equal("F2", query["firm1"]);
            Assert.Contains("l$investor.rectype in (0) ", query.CommandText);
            Assert.Contains("TO_DATE('06/01/2019', 'MM/DD/YYYY')", query.CommandText);

            session = LoggedOnSession();
            // An empty firm list falls back to the session's own firm as the only bind, firm0.
            Assert.NotNull(new nowprideren.now_prideren_ctclexport().Investorbranchchange(folder, session, "", out file, "V1", false, 0,
                new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), 1));
            query = OracleStandIn.Runs.Last(r => r.CommandText.Contains("FROM l$investor"));
            Assert.Contains("(l$investor.firmno in (:firm0))", query.CommandText);
            Assert.Equal("FIRM01", query["firm0"]);
        }

        [Fact]
        public void FuturesPositionExportNamesItsFileByTheDayMonthAndYearOfTrade()
        {
            ldclasslibrary session = ClearedSession();
            session.gcBranchcode = "B01";
            string folder = TempFolder();
            // The export-path lookup gets an empty table with only its column.
            OracleStandIn.Load("exportpath from dual", Given.Table(new[] { "exportpath" }));
            string[] columns = { "DateField", "ifsccode", "Title_ID", "BankAC", "s_Searchcode", "MIcrcode", "Total_LOTS", "Maturity_Date", "Multiplier" };
            OracleStandIn.Load("from G_TRANSACTION_VW", Given.Table(columns,
                new object[] { "06032019", "NIFTYFUT", "S1", "INE1", 100m, "NIFTY", 4m, "06272019", 50m }));

            DataSet export = new nowprideren.now_prideren_ctclexport().Nowomnemtfposition(1, folder, "", session, 1, new DateTime(2019, 6, 3), "NSE", "FO", "", "V1", "",
                session, true, 0);

            Assert.True(export != null, session.gcErrormessage);
            string file = (string)export.Tables[0].Rows[0]["exportpath"];
            // The file is named after the exchange and the trade date as ddMMyyyy, inside the
            // given folder, joined with a backslash.
            Assert.Equal(folder + @"\NSE03062019.txt", file);
            // The file holds a header line of PC plus the exchange, then one position line whose
            // fields are joined by '&'.
            Assert.Equal(new[] { "PCNSE", "NIFTYFUT&S1&INE1&100&NIFTY&Binary_10" }, File.ReadAllLines(file));
        }

        [Fact]
        public void ProductExportWithIposAddsTheIpoLineOfAClientWhoseIdHoldsDashes()
        {
            ldclasslibrary session = ClearedSession();
            string folder = TempFolder() + Path.DirectorySeparatorChar;
            OracleStandIn.Load("FROM csubscribers cs", Given.Table(new[] { "drec_ldid", "subtype", "recordcode", "amount", "usepadef" },
                new object[] { "4711-2", "IPO", "R1", 500m, "N" }));
            // The same dashed client id is answered by both the subscriber and the sub-subscriber
            // queries.
            OracleStandIn.Load("FROM csuscudesub csub", Given.Table(new[] { "drec_ldid" }, new object[] { "4711-2" }));
            string file;

            DataTable rows = new nowprideren.now_prideren_ctclexport().Invclientsegmentenabled(folder, session, 1, "", 0, "", out file, "V1", true, 0,
                new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), 0, 0, 1);

            Assert.True(rows != null, session.gcErrormessage);
            // The header and the lines are joined with '-', so the dashes inside 4711-2 stay part
            // of the id, and both data lines must keep the id whole.
            Assert.Equal(new[] { "LDID-LDID-SUBTYPE-RECORDCODE-LASTDATE-AMOUNT-USEPADEF", "4711-2-4711-2-IPO-R1-01/01/1999 00:00:00-500-N",
                "4711-2-4711-2-IPO---R1-01/01/1999 00:00:00-500-N" }, File.ReadAllLines(file));
        }

            [Fact]
        public void BankPledgeWarningListsTheClientsNotYetWarnedForTheDay()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            session.gcBranchid = "H1B0001";
            OracleStandIn.Load("from client_details a", Given.Table(new[] { "CUSTOMERCODE", "PHONENO" }, new object[] { "C001", "9800000001" }));

            // The dates are bound as dd-MMM-yyyy strings: marketdate from the second date argument
            // and transdate from the first. Pledge type 2 is inlined, and for branch H1B0001 no
            // branch condition is added.
            DataTable clients = new jalletro.Sebienreport().SebiBankPledge_unpledge(new DateTime(2019, 6, 3), new DateTime(2019, 5, 31), session, 2);

            Assert.True(clients != null, session.gcErrormessage);
            Assert.Equal("C001", clients.Rows.Cast<DataRow>().Single()["CUSTOMERCODE"]);
            Assert.Equal("9999:No Error", session.gcErrormessage);
            OracleRun query = OracleStandIn.Runs.Single();
            Assert.Equal("FIRM01", query["firmnumber"]);
            Assert.Equal("31-May-2019", query["marketdate"]);
            Assert.Equal("03-Jun-2019", query["transdate"]);
            Assert.Contains("and pledgetype = 2) Order by 1", query.CommandText);

            session = LoggedOnSession();
            session.gcBranchid = "B01";
            session.gcBranchcode = "B'1";
            Assert.NotNull(new jalletro.Sebienreport().SebiBankPledge_unpledge(new DateTime(2019, 6, 3), new DateTime(2019, 5, 31), session, 2));
            // A branch id other than H1B0001 adds a.branch_cd from gcBranchcode with its
            // apostrophe doubled. Because there was no Clear, the check reads the last command.
            Assert.Contains("and pledgetype = 2) and a.branch_cd = 'B''1' Order by 1", OracleStandIn.Runs.Last().CommandText);
        }

            [Fact]
        public void DematTransactionReadsTheUnsettledTradesOfTheFirmsBatch()
        {
            OracleStandIn.Clear();
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("FROM sett_mst_vw_tradetransactions_nsdl", Given.Table(new[] { "LARGROUPNUMBER", "LNTOTALQUANTITY" },
                new object[] { "G1", 100m }, new object[] { "G2", 50m }));

            // SINGLEPAY is an accepted pay mode. The firm is bound as tcFirmnumber, the end date
            // is inlined as a CAST literal, and batch 3 is inlined next to the condition for an
            // unset settlement id.
            DataTable trades = new fundssecuritiesflush.fundssecurities().demattransaction(session, "SINGLEPAY", new DateTime(2019, 6, 3),
                new DateTime(2019, 6, 5), 0, 3, 0);

            Assert.True(trades != null, session.gcErrormessage);
            Assert.Equal(2, trades.Rows.Count);
            Assert.Equal("No. of Rows :2", session.gcErrormessage);
            OracleRun query = OracleStandIn.Runs.Single();
            Assert.Equal("FIRM01", query["tcFirmnumber"]);
            Assert.Contains("t.ltdTransactionDate<=CAST( '05-Jun-2019' AS DATE )", query.CommandText);
            Assert.Contains("AND COALESCE(t.lcsebisettlementId,'')='' AND COALESCE(t.lnbatchnumber,0)=3 ", query.CommandText);

            session = LoggedOnSession();
            // PAYALL is refused, with a message starting "Parameters not valid".
            Assert.Null(new fundssecuritiesflush.fundssecurities().demattransaction(session, "PAYALL", DateTime.Today, DateTime.Today, 0, 3, 0));
            Assert.StartsWith("Parameters not valid", session.gcErrormessage);
        }

        [Fact]
        public void StockReportOfASubHeadOfficeClosesAndJoinsItsBranchAndFamilyConditions()
        {
            ldclasslibrary session = ClearedSession();
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B01", "B02" };
            session.gnFamilyfilter = 1;
            session.gaSubbranchcode = new[] { "F1", "F2" };

            Assert.True(new fundssecuritiesflush.fundssecurities().SebiClientStockReport(session, new DateTime(2019, 6, 3), -1, "", new DateTime(2019, 6, 5)) != null, session.gcErrormessage);
            OracleRun query = OracleStandIn.Runs.Single();
            // Branch heads and then family branch codes are bound in order as p0 to p3. Each group
            // opens with 1 = 0, so an empty list would match nothing.
            Assert.Contains(" AND ( 1 = 0  or (Branchho = :p0) or (Branchho = :p1) )  AND ( 1 = 0  or (CLIENT1.BRANCHCODE = :p2) or (CLIENT1.BRANCHCODE = :p3) )  and nvl(", query.CommandText);
            Assert.Equal("B02", query["p1"]);
            Assert.Equal("F2", query["p3"]);
        }

        [Fact]
        public void InspectionReportOfASubHeadOfficeCountsOnlyItsBranchesInEveryCategory()
        {
            ldclasslibrary session = ClearedSession();
            session.gcBranchid = "Y01";
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B01", "B02" };

            Assert.True(new fundssecuritiesflush.fundssecurities().SebiInspectionqtrReport(session, new DateTime(2019, 4, 1), new DateTime(2019, 6, 30),
                new DateTime(2019, 4, 1), new DateTime(2019, 6, 30), 1, 10) != null, session.gcErrormessage);
            string sql = OracleStandIn.Runs.Single().CommandText;
            // The sub-branch IN list must come right before the category group by and again before
            // the final order by, so every part of the union carries it.
            Assert.Contains(" and def_branch_code_rt in ( 'B01', 'B02') group by client_category_1  union select 'J-6-TOTAL',", sql);
            Assert.EndsWith(" and def_branch_code_rt in ( 'B01', 'B02') order by 1", sql);
        }

        // The client flush-out reads a client code with an apostrophe as one quoted code.
        [Fact]
        public void ClientFlushoutQuotesAClientCodeWithAnApostrophe()
        {
            ldclasslibrary session = ClearedSession();
            OracleStandIn.Load("FIRM01", Given.Table(new[] { "findefault" }, new object[] { 0m }));
            DateTime day = new DateTime(2019, 6, 3);

            new fundssecuritiesflush.fundssecurities().clifundsecflushout(1, "", "", "", "", day, 1, "", "", "", 0, 0, 1, day, day, day, 0, 0, 0,
                "3 - Operational", "201920", 0, 0, day, day, 0, 0, 1, "NSE", session, 0, "O'NEIL", "B01", 0, day, 0);

            // The client code's apostrophe must be doubled wherever the code is written into SQL.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("O''NEIL"));
        }

        // The beneficiary holding keeps a data criteria with an apostrophe inside its quoted value.
        [Fact]
        public void BeneficiaryHoldingQuotesADataCriteriaWithAnApostrophe()
        {
            ldclasslibrary session = ClearedSession();
            OracleStandIn.Load("FIRM01", Given.Table(new[] { "LTP_PRICE" }, new object[] { 10m }));
            DateTime day = new DateTime(2019, 6, 3);
            fundssecuritiesflush.fundssecurities holding = new fundssecuritiesflush.fundssecurities();

            // The rows land in the public tblBenhold field rather than a return value, and the
            // apostrophe in the data criteria is doubled inside its literal.
            holding.benholding(day, session, day, day, day, "Today's stock", day, "NSE", 0, 1, 0, 0, day, 0, 0, day, 0, null, 0);

            Assert.True(holding.tblBenhold != null, session.gcErrormessage);
            Assert.Contains("Today''s stock", OracleStandIn.Runs.Single().CommandText);
        }
    }
}
