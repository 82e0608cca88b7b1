using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client master: look-ups, client lists, imports, nominees, demat details and the account-opening letters.</summary>
    [Collection("OracleStandIn")]
    public class ClientMasterTests
    {
        /// <summary>
        /// Builds a one-row table whose column types are taken from the values' runtime types. For
        /// example, -2500.5d makes a double column and 3 an int column, so typed asserts later
        /// compare like with like. Every value must be non-null, or GetType throws.
        /// </summary>
        private static DataTable Row(string[] columns, params object[] values)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column, values[Array.IndexOf(columns, column)].GetType());
            table.Rows.Add(values);
            return table;
        }

        /// <summary>
        /// Administrator user with firm "00001" and year "2024-2025"; only the account-opening
        /// letter test uses it.
        /// </summary>
        private static modUser Administrator()
        {
            return new modUser { UserName = "ADMIN", Password = "ADMIN", FirmNumber = "00001", FinancialYear = "2024-2025", CompanyName = "ALDERIA SECURITIES" };
        }

        /// <summary>
        /// User whose firm "1001" and year "2026" match the other tests' users; the city/state and
        /// unmask-role tests use it.
        /// </summary>
        private static modUser CompanyUser()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        /// <summary>
        /// Its UserCode holds an apostrophe, so tests can check that the code reaches SQL text with
        /// the quote doubled, as in CUSERCODE='O''NEIL'.
        /// </summary>
        private static modUser UserWithQuotedCode()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", UserCode = "O'NEIL" };
        }

        // The demat screen finds the client by its code, then reads the client's demat master for
        // the client's group; the master row comes back with its grade, balance and product.
        [Fact]
        public void DematClientMasterDetailsReadsTheMasterForTheClientsGroup()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("getClientlisttable", Row(new[] { "CCLIENTNAME", "CBRANCHCODE", "CGROUPCODE" }, "O'Neil Traders", "BR01", "G7"));
            string[] master = { "CDEMATGRADE", "FINBALANCE", "CPAYOUTSTATUS", "CPOAACCOUNT", "CBENDPCODE", "CBENDPID", "CGIVDEPOSITORY", "CCLIENTDPCODE", "CCLIENTDPID", "CCLIENTGIVDEPOSITORY", "NPRODUCTCODE" };
            // The master row's FINBALANCE is a negative double and NPRODUCTCODE an int; the
            // asserts below check that both types survive into the details object.
            OracleStandIn.Load("getClientmasterdetails", Row(master, "A", -2500.5d, "Y", "POA1", "IN300", "1234", "NSDL", "IN301", "5678", "CDSL", 3));

            ModDematDetails details = new bllDematDetails(Given.User()).getClientmasterdetails("NSE", "O'NEIL", 1, "NSDL", new DateTime(2026, 12, 11));

            OracleRun lookup = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getClientlisttable");
            // The client code arrives as literal SQL filter text, not a bound value, so its
            // apostrophe must be doubled.
            Assert.Equal("CCLIENTCODE='O''NEIL'", lookup["tcMainfilter"]);
            OracleRun read = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getClientmasterdetails");
            // The group code "G7" comes from the lookup's row, so the master read depends on the
            // first call's answer.
            Assert.Equal("G7", read["tcInternalcode"]);
            Assert.Equal("O'Neil Traders", details.CCLIENTNAME);
            Assert.Equal("BR01", details.CBRANCHCODE);
            Assert.Equal("A", details.CDEMATGRADE);
            Assert.Equal(-2500.5d, details.FINBALANCE);
            Assert.Equal(3, details.NPRODUCTCODE);
        }

        // A code the client list does not know stops the screen before the master is read.
        [Fact]
        public void DematClientMasterDetailsRefusesAnUnknownClient()
        {
            OracleStandIn.Clear();
            DataTable none = new DataTable();
            // Loading a table with the columns but no rows is how the lookup is made to find
            // nothing.
            foreach (string column in new[] { "CCLIENTNAME", "CBRANCHCODE", "CGROUPCODE" }) none.Columns.Add(column);
            OracleStandIn.Load("getClientlisttable", none);

            // Assert.Throws<Exception> passes only for exactly System.Exception, not for a
            // subclass.
            Exception error = Assert.Throws<Exception>(() => new bllDematDetails(Given.User()).getClientmasterdetails("NSE", "X9", 1, "NSDL", DateTime.Today));

            Assert.Equal("Client Not Found", error.Message);
            // The refusal must come before the second procedure, so no master read is recorded.
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "getClientmasterdetails");
        }

        // The account-opening letters (the data the letter screen packs): the use of the option is
        // logged first, then the letter library's procedure answers the letters' tables, the
        // digital-book rows coming back as the table after them.
        [Fact]
        public void AccountOpeningLettersAreLoggedThenReadWithTheDigitalBook()
        {
            DataTable clients = new DataTable();
            clients.Columns.Add("CLIENTCODE");
            clients.Rows.Add("C001");
            DataTable digibook = new DataTable();
            digibook.Columns.Add("accountNumber");
            digibook.Rows.Add("AC-9");
            OracleStandIn.Clear();
            DataTable none = new DataTable();
            none.Columns.Add("CLIENTCODE");
            // Seven result tables in order: the client rows first, then five empty tables, then
            // the digital-book rows in seventh place.
            OracleStandIn.Load("Openingletter", clients, none, none, none, none, none, digibook);

            DataTable book;
            DataSet letters = new DAL.dalAccountOpeningLetter(Administrator()).Openingletter(new DateTime(2024, 4, 1), new DateTime(2024, 4, 30), "NSE", "01", "NSE", "01",
                "NFO", "11", "C001", "A", "Z", "PDF", out book, "");

            Assert.Equal("C001", letters.Tables[0].Rows[0]["CLIENTCODE"]);
            Assert.Equal("AC-9", book.Rows[0]["accountNumber"]);
            // FindIndex gives -1 when no such run exists. InRange(history, 0, letter - 1)
            // therefore requires the history insert to exist and to come before the letter
            // procedure. With history 0 and letter 1 the range is 0..0 and the assert passes.
            int history = OracleStandIn.Runs.ToList().FindIndex(r => r.CommandText.StartsWith("Insert into OPTIONHISTORY") && ((string)r["menu"]).StartsWith("Account Letter for PDF"));
            int letter = OracleStandIn.Runs.ToList().FindIndex(r => r.CommandText == "Openingletter");
            Assert.InRange(history, 0, letter - 1);
            Assert.Equal("C001", OracleStandIn.Runs[letter]["tcClientfilter"]);
        }

        /// <summary>
        /// A code made only of spaces is treated as no code, and InternalCode returns null instead
        /// of the blank string.
        /// </summary>
        [Fact]
        public void InternalCodeGivesNullForABlankAnswer()
        {
            OracleStandIn.Clear();
            DataTable code = new DataTable();
            code.Columns.Add("cinternalcode");
            code.Rows.Add("   ");
            OracleStandIn.Load("GetInternalCode", code);

            Assert.Null(new dalClientInformation(Given.User()).InternalCode("M", "C001"));
        }

        // The city/state lookup keeps the full country and a copy cut to 25 characters; a
        // column the table lacks comes out null.
        [Fact]
        public void CityStateLookupCutsCountryTo25()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Ccountry");
            table.Columns.Add("Ccity");
            table.Columns.Add("ccountrycode");
            table.Rows.Add("UNITED KINGDOM OF GREAT BRITAIN", "LONDON", "GB");
            table.Rows.Add("INDIA", "PUNE", "IN");

            List<getCityStateLookupSC> list = new bllClientInformation(CompanyUser()).getCityStateLookupSC(table);

            Assert.Equal(2, list.Count);
            Assert.Equal("UNITED KINGDOM OF GREAT BRITAIN", list[0].Ccountry);
            // 25 characters: "UNITED KINGDOM OF GREAT B" ends at the B. "INDIA" is shorter, so its
            // cut copy equals the full value.
            Assert.Equal("UNITED KINGDOM OF GREAT B", list[0].Ccountry25);
            Assert.Equal("INDIA", list[1].Ccountry25);
            // The table has no state column, so Cstate comes out null rather than throwing.
            Assert.Null(list[0].Cstate);
            Assert.Equal("PUNE", list[1].Ccity);
        }

        // The unmask right holds only when the role query finds a row for the user.
        [Fact]
        public void UnmaskRightFollowsTheRoleQuery()
        {
            OracleStandIn.Clear();
            // Nothing is loaded under "from ld_roles" yet, so the role query finds no row and the
            // right is denied.
            Assert.False(new bllClientInformation(CompanyUser()).checkUnmaskedrole());

            DataTable roles = new DataTable();
            roles.Columns.Add("LD_ROLES");
            roles.Rows.Add("UNMASK");
            OracleStandIn.Load("from ld_roles", roles);
            Assert.True(new bllClientInformation(CompanyUser()).checkUnmaskedrole());
            // Clears again so the loaded role row cannot grant the right in a later test.
            OracleStandIn.Clear();
        }

        /// <summary>
        /// With these flags, the bank-details import procedure runs once after the batch import and
        /// the DP import procedure does not run at all.
        /// </summary>
        [Fact]
        public void InstitutionalKsImportPushesTheBankDetailsOnlyWhenAsked()
        {
            OracleStandIn.Clear();

            string result = new dalClientInformation(Given.User()).importInstitutionalKsClient("42", "1", "0");

            Assert.Equal("Successful", result);
            OracleRun import = OracleStandIn.Runs.Single(r => r.CommandText == "importinstclientbankdpdetails");
            // Convert.ToString is used because the batch number may be bound as a non-string type.
            Assert.Equal("42", Convert.ToString(import["cinsertbatchnumber"]));
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "instclientbankimport");
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "clientdpimport");
        }

        // The PAN verification answer is stored with every field bound by name, the PAN itself
        // as the internal reference.
        [Fact]
        public void PanVerificationAnswerIsStoredFieldByField()
        {
            OracleStandIn.Clear();

            // Nine pipe-separated fields. The asserts map the first to INTERNALREF, the second to
            // SCROSSREF and the fourth to PAN_FROM_SERVER.
            string result = new dalClientInformation(Given.User()).InsertPanVerification("ABCDE1234F|ASHA RAO|0|T77|Valid|N|1|03/04/2026|Found");

            Assert.Equal("", result);
            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("insert into S_PANVERIFICATION"));
            Assert.Equal("ABCDE1234F", insert["INTERNALREF"]);
            Assert.Equal("ASHA RAO", insert["SCROSSREF"]);
            Assert.Equal("T77", insert["PAN_FROM_SERVER"]);
        }

        /// <summary>
        /// In update mode "U" the import calls 28 ImportKs loaders and 5 PostKs steps. The client
        /// backup runs before the family-link loader, and the Omnisys post runs before the final
        /// client post.
        /// </summary>
        [Fact]
        public void KsClientUpdateRunsEveryLoaderThenThePostSteps()
        {
            // The import is given a download folder that already exists.
            Directory.CreateDirectory(DAL.bllBase.getDownloadPath());
            OracleStandIn.Clear();

            DataTable response;
            string result = new dalClientInformation(Given.User()).importKsClient("77", out response, "U", "N");

            Assert.Equal("Data Upload Success", result);
            string[] runs = OracleStandIn.Runs.Select(r => r.CommandText).ToArray();
            // StartsWith counts every loader whose name begins with ImportKs, the DpClientForm
            // loader read at the end included.
            Assert.Equal(28, runs.Count(r => r.StartsWith("MASTERINITIALIZATION.ImportKs")));
            Assert.Equal(5, runs.Count(r => r.StartsWith("MASTERINITIALIZATION.PostKs")));
            Assert.True(Array.IndexOf(runs, "MASTERINITIALIZATION.PRC_KS_BACKUP_CLIENT") < Array.IndexOf(runs, "MASTERINITIALIZATION.ImportKsFamilyLink"));
            Assert.True(Array.IndexOf(runs, "MASTERINITIALIZATION.PostKsOmnisysCm") < Array.IndexOf(runs, "MASTERINITIALIZATION.PRC_KS_POST_CLIENT"));
            Assert.Equal("77", Convert.ToString(OracleStandIn.Runs.First(r => r.CommandText == "MASTERINITIALIZATION.ImportKsDpClientForm")["P_BATCHNUMBER"]));
        }

        // A new clients' insert that the procedure takes without error splits no failure
        // reasons, so no row of the batch is reported as a failure.
        [Fact]
        public void KsClientInsertSplitsOnlyTheProcedureErrorsIntoFailureRows()
        {
            Directory.CreateDirectory(DAL.bllBase.getDownloadPath());
            OracleStandIn.Clear();
            // The split is given an empty status/reason table, so it yields no failure rows for
            // the batch.
            OracleStandIn.Load("FN_SPLITSTRING", Given.TextTable(new[] { "status", "reason" }));

            DataTable response;
            Assert.Equal("", new dalClientInformation(Given.User()).importKsClient("77", out response, "C", "N"));

            OracleRun split = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("FN_SPLITSTRING"));
            // The split function receives exactly one parameter, the procedure's error text, which
            // is empty on a clean insert.
            Assert.Equal("", Assert.Single(split.Parameters).Value);
        }

        /// <summary>
        /// A blank DP code is sent as a single space " ". YEAR carries "2026", the financial year
        /// the other tests bind for Given.User.
        /// </summary>
        [Fact]
        public void ClientDpIdSaveRunsItsProcedureWithBlankIdsAsASpace()
        {
            OracleStandIn.Clear();
            ClientmasterSplitdpid dp = new ClientmasterSplitdpid
            {
                icclientcode = "C001", icfirmnumber = "1001", icuseraction = "A", iccterminal = "T1",
                icclientdpid = "IN300001", icclientdpcode = "", icholdingcost = 12.5
            };

            string result = new dalclientdpidmaster(Given.User()).GetdpidDetails(dp, "A");

            // The success constant must not be read as an error by ErrorHelper.HasError, or
            // callers would treat a good save as a failure.
            Assert.Equal(DAL.Constants.SUCCESSFULSAVE, result);
            Assert.False(ErrorHelper.HasError(result));
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText == "USP_CLIENTDPID");
            Assert.Equal("IN300001", save["DPID"]);
            Assert.Equal(" ", save["DPCODE"]);
            Assert.Equal("2026", save["YEAR"]);
            Assert.Equal(12.5, save["HOLDINGCOST"]);
        }

        // All of a client's DP ids are read from a derived table whose parenthesis is closed.
        [Fact]
        public void AllClientDpIdsAreReadFromAClosedDerivedTable()
        {
            OracleStandIn.Clear();

            // A null first argument and true ask for all of the client's DP ids; the out count is
            // not checked.
            new dalclientdpidmaster(Given.User()).GetClientDPID(null, true, "C001", out int count);

            string sql = OracleStandIn.Runs.Single(r => r.CommandText.Contains("from qry_ClientmstDpmapMster")).CommandText;
            // Only the totals of '(' and ')' are compared, which catches an unclosed derived table
            // but not wrong nesting.
            Assert.Equal(sql.Count(c => c == '('), sql.Count(c => c == ')'));
        }

        // The third nominee's details: the PAN and mobile are masked unless the user may see them
        // in full; a column the table lacks comes out "NA" (0 for numbers); no table gives null.
        [Fact]
        public void ThirdNomineeDetailsMaskThePanUnlessShownInFull()
        {
            DataTable table = Given.TextTable(new[] { AppMsg.ColNomineeName, AppMsg.ColNomineePANNo, AppMsg.ColNomineeMobile, AppMsg.ColNomineePin },
                new object[] { "ASHA RAO", "ABCDE1234F", "9876543210", "411001" });
            bllClientInformation client = new bllClientInformation(Given.User());

            // The second argument chooses the view: false gives the masked PAN and mobile, true
            // gives them in full.
            ThirdNomineeDetailsSC masked = client.GetThirdNomineeDetail(table, false);
            ThirdNomineeDetailsSC full = client.GetThirdNomineeDetail(table, true);

            Assert.Equal("ASHA RAO", masked.C3rdnomineename);
            // The raw PAN field keeps the unmasked value in both views; only the Masked fields
            // differ.
            Assert.Equal("ABCDE1234F", masked.C3rdnomineepanno);
            Assert.NotEqual("ABCDE1234F", masked.Masked3rdNomineepan);
            Assert.Equal("ABCDE1234F", full.Masked3rdNomineepan);
            Assert.Equal("9876543210", full.Masked3rdnomineemobile);
            // The pin text "411001" is parsed into the numeric field.
            Assert.Equal(411001, masked.n3rdNnomineepincode);
            Assert.Equal("NA", masked.C3rdnomineecity);
            Assert.Null(client.GetThirdNomineeDetail(null, true));
        }

        // The client list reads the firm's client master, narrowed to the client code asked for; the
        // screen gets each row's code, name and terminal trimmed.
        [Fact]
        public void ClientListReadsTheFirmsClientAndTrimsItsFields()
        {
            OracleStandIn.Clear();
            // A fresh, empty AppSettings collection keeps settings left by another test from
            // changing the read.
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            DataTable clients = new DataTable();
            clients.Columns.Add("ClientCode");
            clients.Columns.Add("ClientName");
            clients.Columns.Add("TermCode");
            // Padded values let the assert show that code and name are trimmed; the terminal has
            // no padding to trim.
            clients.Rows.Add("C01  ", " Asha Rao ", "T9");
            OracleStandIn.Load("Procld_getLDClientMaster", clients);

            int total;
            string[] roles;
            // Null first argument and the code filter "C01"; total and roles come back through out
            // parameters.
            clsZipFile zip = new bllClientBankAccounts(Given.User()).getClients(null, "C01", out total, out roles);

            ClientDetailsForSearch client = Assert.Single(Given.Unpack<ClientDetailsForSearch>(zip));
            Assert.Equal("C01", client.ClientCode);
            Assert.Equal("Asha Rao", client.ClientName);
            Assert.Equal("T9", client.TermCode);
            // total stays 0 although one row comes back, so it is not the returned row count.
            Assert.Equal(0, total);
            OracleRun read = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("Procld_getLDClientMaster"));
            // The procedure's arguments are written into the command text as @name=value pairs, so
            // the asserts check that text, not bound parameters.
            Assert.Contains("@pcFirmNumber=1001,", read.CommandText);
            Assert.Contains("@pcFilterClientcode='C01'", read.CommandText);
        }

        // The dormant/suspension list runs the procedure with the screen's filters and returns its
        // rows with their dates.
        [Fact]
        public void DormantSuspensionListRunsTheFiltersAndReturnsTheClients()
        {
            Given.Prepare();
            DataTable rows = new DataTable();
            foreach (string c in new[] { "CCLIENTCODE", "CCLIENTNAME", "CMOBILENO", "CEMAILID", "CCLIENTSTATUS", "CCLSTATUSREMARK", "CACTIVEFLAG" })
                rows.Columns.Add(c, typeof(string));
            foreach (string c in new[] { "DCLSTATUS", "DLASTTRADEDT", "DLASTTRANSDT", "DOPENING" })
                rows.Columns.Add(c, typeof(DateTime));
            // Values follow column order: seven strings, then the four dates DCLSTATUS,
            // DLASTTRADEDT, DLASTTRANSDT and DOPENING.
            rows.Rows.Add("C01", "ASHA", "9800000001", "a@x.in", "DORMANT", "no trades", "N",
                new DateTime(2026, 3, 1), new DateTime(2025, 2, 3), new DateTime(2025, 2, 4), new DateTime(2020, 6, 15));
            OracleStandIn.Load("DormantSuspensionDetails", rows);

            clsZipFile zip = new bllClientOpeningDate(UserWithQuotedCode()).getDormantSuspensionDetail(new DormantSuspensionDetail
            {
                NENTIREOPDATE = "0", NENTIRECLSTATUS = "1", DOPENINGFROM = "2020-01-01", DOPENINGTO = "2026-03-31"
            });

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "DormantSuspensionDetails");
            // Filter values are compared as text because the bound type may differ from the
            // screen's strings.
            Assert.Equal("1", Convert.ToString(run["tnEntireclstatus"]));
            Assert.Equal("2020-01-01", Convert.ToString(run["tdOpeningfrom"]));
            // The rows are unpacked from the zip's first section.
            DormantSuspensionDetail client = Given.Unpack<DormantSuspensionDetail>(zip, 0).Single();
            Assert.Equal("C01", client.CCLIENTCODE);
            Assert.Equal("DORMANT", client.CCLIENTSTATUS);
            Assert.Equal(new DateTime(2020, 6, 15), client.DOPENING);
            Assert.Equal(new DateTime(2026, 3, 1), client.DCLSTATUS);
        }

        // The unmasking right is looked up for the user's code (quotes doubled); no row, no right.
        [Fact]
        public void UnmaskRoleIsGrantedOnlyWhenTheUsersRoleRowIsThere()
        {
            Given.Prepare();
            Assert.False(new bllClientOpeningDate(UserWithQuotedCode()).checkUnmaskedrole());
            // The role query is found by the table name in its text, and the user code is written
            // into it literally.
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("TCUSTOMUSERDEN"));
            Assert.Contains("CUSERCODE='O''NEIL'", run.CommandText);
        }

        // The back office's reference grid of option VI finds the client by its code and the
        // firm by its number.
        [Fact]
        public void GenOptionReferenceGridMatchesTheClientCodeAndTheFirm()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM genoption p", Given.TextTable(new[] { "LDNAME" }, new object[] { "ASHA RAO" }));

            DataTable rows = new dalBackOffice(Given.User()).LDGenOptionVIGridII("C01");

            Assert.Equal("ASHA RAO", Assert.Single(rows.Rows.Cast<DataRow>())["LDNAME"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("FROM genoption p"));
            // Both the client code and the firm number are bound by name rather than written into
            // the SQL.
            Assert.Contains("p.ldcode = :clientcode", run.CommandText);
            Assert.Contains("p.firmnumber= :firmnumber", run.CommandText);
            Assert.Equal("C01", run["clientcode"]);
        }

        // The back office's address of option VI keeps a home address's first line when the
        // second line is blank.
        [Fact]
        public void GenOptionAddressKeepsTheHomeFirstLine()
        {
            Given.Prepare();

            new dalBackOffice(Given.User()).LDGenOptionVI("C01");

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("HT_ADR"));
            // Together the checks fix which column the CASE tests: the home first line C278 is
            // kept when C278 itself is non-blank, not when C279 is.
            Assert.DoesNotContain("NVL(CLIMAST.C279,' ') !=' ' THEN CLIMAST.C278", run.CommandText);
            Assert.Contains("NVL(CLIMAST.C278,' ') !=' ' THEN CLIMAST.C278", run.CommandText);
        }

        // The client's brokerage screen reads its jobbing, delivery and extra-levies documents
        // under column names in double quotes, as the database takes a name with spaces.
        [Fact]
        public void BrokerageDocumentsAreReadUnderDoubleQuotedColumnNames()
        {
            Given.Prepare();

            new bllBackOffice(Given.User()).getBrokerage("C01");

            OracleRun[] runs = OracleStandIn.Runs.Where(r => r.CommandText.Contains("from trx_pos")).ToArray();
            // One read for each of the three documents: jobbing, delivery and extra levies.
            Assert.Equal(3, runs.Length);
            // An alias containing spaces is valid in Oracle only in double quotes.
            Assert.All(runs, run => Assert.Contains("c.firstname as \"Client Surname\",", run.CommandText));
        }

        // A client's branch codes are read from the client master rows of that client within the
        // user's firm.
        [Fact]
        public void BranchCodesOfAClientAreReadWithinTheFirm()
        {
            Given.Prepare();
            OracleStandIn.Load("SELECT distinct  branchcode", Given.TextTable(new[] { "BRANCHCODE" }, new object[] { "B01" }));

            Ldcommon.ldclasslibrary library = new Ldcommon.ldclasslibrary();
            // The library must be connected through DBConnection.Initconnection before
            // clsClientInformation reads with it.
            DBConnection.Initconnection(Given.User(), library);

            DataTable rows = new clsClientInformation().getBranchCode("C01", library);

            Assert.Equal("B01", Assert.Single(rows.Rows.Cast<DataRow>())["BRANCHCODE"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("SELECT distinct  branchcode"));
            // The fragment is matched exactly, spacing included, along with the named binds for
            // firm and client.
            Assert.Contains("afmast   where firmno=:firmno  AND clientcode=:clientcode", run.CommandText);
            Assert.Equal("C01", run["clientcode"]);
        }
    }
}
