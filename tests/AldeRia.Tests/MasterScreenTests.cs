/*
 * Checks the master screens' list and save calls against OracleStandIn. Each test registers rows
 * under a fragment of the command text it expects, then calls a BLL or DAL screen class for a firm
 * 1001 user. It then checks the unpacked rows, the recorded runs' command text, or their named
 * parameters. Most tests start with Given.Prepare, and the rest call OracleStandIn.Clear
 * themselves. Runs records every command, so Single asserts that an action ran exactly once and
 * Contains asserts only that it ran.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using DAL;
using Model;
using Model.SystemSupport;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The master screens' lists and saves (request process, category, brokerage sharing, span pick-up, CTCL IP, corporate dealer, commodity items, state-wise stamp, NEAT terminals, global charges) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class MasterScreenTests
    {
        /// <summary>
        /// Builds a session user whose firm defaults to 1001 and whose financial year is a single
        /// year, so code that reads the year gets 2026 unchanged.
        /// </summary>
        private static modUser UserOfFirm(string firm = "1001")
        {
            return new modUser { FirmNumber = firm, FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        /// <summary>
        /// Same user with a year range, for code that must send only the leading four digits (2026
        /// from 2026-2027).
        /// </summary>
        private static modUser UserOfYearRange()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026-2027", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        // The screen lists the process settings: each percentage column of procselect comes back as
        // a number, fractions kept.
        [Fact]
        public void RequestProcessMasterListsTheSettingsAsNumbers()
        {
            Given.Prepare();
            DataTable rows = new DataTable();
            // Every setting column is typed double, so the check below covers the mapping from
            // double to the model's numeric fields.
            foreach (string column in new[] { "NMINLEG", "NADDDEBITPER", "NNETMARGIN", "NNETMARBHAIRCUT", "NOSSALEPER", "NADDSPANPER", "NADDSTOCKPER", "NADDINTERPER" })
                rows.Columns.Add(column, typeof(double));
            // 12.5 and 7.25 carry fractions, so truncation to whole numbers would fail the asserts
            // on lnadddebitper and lnnetmarbhaircut.
            rows.Rows.Add(2d, 12.5d, 50d, 7.25d, 100d, 3d, 4d, 18d);
            // Rows are keyed by text that the screen's query must contain; a query without it gets
            // none of these rows.
            OracleStandIn.Load("select * from procselect", rows);

            // GetData returns a packed result, which Given.Unpack turns back into typed rows.
            List<ProcessMasterSC> list = Given.Unpack<ProcessMasterSC>(new bllRequestProcessMaster(Given.User()).GetData());

            ProcessMasterSC row = Assert.Single(list);
            Assert.Equal(2d, row.lnminleg);
            Assert.Equal(12.5d, row.lnadddebitper);
            Assert.Equal(7.25d, row.lnnetmarbhaircut);
            Assert.Equal(18d, row.lnaddinterper);
        }

        // Adding a setting inserts one procselect row for the firm, with the values as entered.
        [Fact]
        public void RequestProcessMasterAddInsertsTheFirmsRow()
        {
            Given.Prepare();
            // The values match the rows of the list test, so the insert text can be checked as one
            // literal.
            ProcessMasterSC entry = new ProcessMasterSC { lnminleg = 2, lnadddebitper = 12.5, lnnetmargin = 50, lnnetmarbhaircut = 7.25, lnossaleper = 100, lnaddspanper = 3, lnaddstockper = 4, lnaddinterper = 18 };

            // The firm and the A action are passed separately from the entry; the firm must land
            // first in the inserted values.
            string result = new bllRequestProcessMaster(Given.User()).InsertRequestprocMas(entry, "1001", "A");

            // The message is compared character for character, spelling included.
            Assert.Equal("Added succesfully...", result);
            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("INSERT INTO procselect"));
            // The firm goes in quoted and the numbers in column order, unquoted and without
            // trailing zeros: 12.5 stays 12.5 and 50 prints as 50.
            Assert.Contains("'1001', 2,12.5,50,7.25,100,3,4,18", insert.CommandText);
        }

        // The brokerage sharing screen checks its buttons against role 1831, the interest sharing
        // screen against role 3071, then lists the sharing schemes.
        [Theory]
        [InlineData("VIEW", "'1831'")]
        [InlineData("VIEW|INTEREST", "'3071'")]
        public void BrokerageSharingChecksTheScreensRole(string optionType, string role)
        {
            Given.Prepare();
            DataTable schemes = new DataTable();
            // The scheme columns are strings and the row number is an int, as the sharing view's
            // unpacker reads them.
            foreach (string column in new[] { "BROKCODE", "BROKNAME", "CHARGESINTERVAL", "BROKSCHEMETYPE" })
                schemes.Columns.Add(column, typeof(string));
            schemes.Columns.Add("NROWNUMBER", typeof(int));
            schemes.Rows.Add("BS01", "BRANCH SHARE", "M", "F", 1);
            OracleStandIn.Load("FROM MISBMASTER", schemes);
            DataTable allowed = new DataTable();
            allowed.Columns.Add("MAXBROKALLOWED", typeof(double));
            // A single allowed-brokerage figure is loaded from the COREG lookup; the asserts below
            // only need the call to get through.
            allowed.Rows.Add(0.5d);
            OracleStandIn.Load("from lookupd where luh_type ='COREG'", allowed);
            int count;
            string[] buttons;

            // The user's firm here is 10010, not the default. The only assert on this call's
            // commands is the role check, so the firm is not tested. The VIEW|INTEREST option
            // switches the role sent to the button check.
            clsZipFile zip = new bllBrokerageSharing(UserOfFirm("10010")).GetBrokerageSharingView(null, true, out count, false, "", optionType, out buttons);

            Assert.NotNull(zip);
            // The role is sent quoted, and the button check is always made against the client
            // master form, whichever role applies.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("EXEC Ld_Checkviewallbuttons(" + role + ",'Client','frmClientMaster'"));
        }

        // The category master screen, asked for its categories by option name, lists the firm's
        // categories in the first slot and leaves the approved persons' slot empty.
        [Fact]
        public void CategoryMasterListsTheFirmsCategories()
        {
            Given.Prepare();
            DataTable rows = new DataTable();
            foreach (string column in new[] { "CCATEGORYCODE", "CSUBCATEGORYCODE", "CSCHEME", "CCATEGORYDESCRIPTION" })
                rows.Columns.Add(column, typeof(string));
            rows.Rows.Add("RET", "R1", "GOLD", "RETAIL CLIENTS");
            OracleStandIn.Load("FROM TBL_CATEGORYMASTER", rows);
            string[] buttons;

            // The category type is passed as the enum member's name, the same text the screen
            // receives as its option.
            clsZipFile zip = new bllCategoryMaster(UserOfFirm()).getCategoryDetails(EnumMaster.CategoryMasterType.ExCategory.ToString(), out buttons);

            // Slot 0 of the zip holds the categories and slot 1 the approved persons. No
            // approved-person rows are loaded, so slot 1 must unpack empty.
            CategoryMasterSC category = Assert.Single(Given.Unpack<CategoryMasterSC>(zip, 0));
            Assert.Equal("RET", category.CCATEGORYCODE);
            Assert.Equal("RETAIL CLIENTS", category.CCATEGORYDESCRIPTION);
            Assert.Empty(Given.Unpack<ModApprovedpersonSC>(zip, 1));
            // The firm filter is quoted text on the category master's firm column.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("WHERE TBL_CATEGORYMASTER.CFIRMNUMBER ='1001'"));
        }

        // The span and pickup screen's exchange lookup comes back ordered by exchange code,
        // whatever order the master answers in.
        [Fact]
        public void SpanPickupExchangeLookupIsSortedByCode()
        {
            Given.Prepare();
            DataTable exchanges = new DataTable();
            // The "Country " column keeps its trailing space, as the exchange master query returns
            // it.
            foreach (string column in new[] { "Exchcode", "ExchangeName", "Addinfo", "Address1", "Address_2", "Address_3", "Country ", "Email", "Lock", "Phones", "Website" })
                exchanges.Columns.Add(column, typeof(string));
            // Rows are loaded out of order (NSE, BSE, MCX) so that only a sort in the screen can
            // produce BSE, MCX, NSE.
            exchanges.Rows.Add("NSE", "National", "", "", "", "", "IN", "", "N", "", "");
            exchanges.Rows.Add("BSE", "Bombay", "", "", "", "", "IN", "", "N", "", "");
            exchanges.Rows.Add("MCX", "Multi Commodity", "", "", "", "", "IN", "", "Y", "", "");
            OracleStandIn.Load("select * from exchangemaster", exchanges);

            List<getExchangemaster> list = Given.Unpack<getExchangemaster>(new bllSpanPickupMaster(Given.User()).getSpanPickUpDetails());

            Assert.Equal(new[] { "BSE", "MCX", "NSE" }, list.Select(e => e.Exchcode).ToArray());
            // After sorting, MCX is at index 1, and its Lock value Y must come back as Locked.
            Assert.Equal("Y", list[1].Locked);
        }

        [Fact]
        public void CtclIpMasterNumbersTheFirmsAddressesFromOneWithTheirBranches()
        {
            // Only Clear is called here, so the settings and folder the call needs are set up by
            // hand below.
            OracleStandIn.Clear();
            // The host hands BLL its settings; none are needed here.
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            // The download folder, one level above the base directory, is created before the call
            // so that it exists when the CTCL list runs.
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
            DataTable rows = new DataTable();
            rows.Columns.Add("cIpAddress");
            rows.Columns.Add("cEltalioBranchCode");
            rows.Rows.Add("10.0.0.11", "PUNE");
            rows.Rows.Add("10.0.0.12", "MUMBAI");
            // The procedure's rows carry only the address and branch; the row numbers are not
            // loaded.
            OracleStandIn.Load("Procld_getCTCLIPMaster", rows);

            clsZipFile zip = new BLLCTCLIPMaster(Given.User()).getCTCLIPMaster("optCtcLipMast");

            List<BranchGrpMasterSC> list = Given.Unpack<BranchGrpMasterSC>(zip);
            // Row numbers come from the screen itself, counting 1 and 2 in the order the procedure
            // returned the rows.
            Assert.Equal(new[] { 1, 2 }, list.Select(x => x.NROWNUMBER));
            Assert.Equal(new[] { "10.0.0.11", "10.0.0.12" }, list.Select(x => x.cEltalioIpAddress));
            Assert.Equal(new[] { "PUNE", "MUMBAI" }, list.Select(x => x.cEltalioBranchCode));
            // The option optCtcLipMast leads to the LDCPMAST filter description. The firm is sent
            // unquoted as a number.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("@pcFilterControlDescription='LDCPMAST',@pcFirmNumber=1001,"));
        }

        // Adding an address runs the insert/update procedure with it.
        [Fact]
        public void CtclIpMasterAddSavesTheAddress()
        {
            Given.Prepare();

            // The A action with a blank last argument must return this exact message.
            Assert.Equal("Saved Successfully", new BLLCTCLIPMaster(Given.User()).SaveCTCLIPMast("optCtcLipMast", "A", "10.0.0.13", ""));

            // The command must match exactly: firm unquoted, address quoted, and nothing added for
            // the blank argument.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "Procld_Insupd_CtcLipMaster @pcFirmNumber=1001,@pcIpAddress='10.0.0.13'");
        }

        [Fact]
        public void CorporateDealerSaveWithoutGroupSendsTheLDDGroupAndTheYearsFirstFourDigits()
        {
            OracleStandIn.Clear();

            // A blank group on Save must not come back as an error; the return value is null when
            // the save goes through.
            string error = new dalCorporateCtctlDealer(UserOfYearRange()).SetCorporateELTALIODealer("", "D01", "D00", "Save");

            Assert.Null(error);
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText == "stp_addCorporateELTALIODealer");
            // With a blank group, Save substitutes LDD.
            Assert.Equal("LDD", save["par_ELTALIOGroupCode"]);
            // The year parameter is compared as text because the range 2026-2027 is cut to 2026
            // before sending.
            Assert.Equal("2026", save["par_FINANCIALYEAR"].ToString());
            Assert.Equal("D01", save["par_ELTALIODealerCode"]);
            Assert.Equal("Save", save["par_EntryType"]);
        }

        [Fact]
        public void CorporateDealerOtherActionsPassABlankGroupThrough()
        {
            OracleStandIn.Clear();

            new dalCorporateCtctlDealer(UserOfYearRange()).SetCorporateELTALIODealer("", "D01", "D00", "Delete");

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "stp_addCorporateELTALIODealer");
            // On Delete, the same blank group goes through unchanged, so only Save applies the LDD
            // default.
            Assert.Equal("", run["par_ELTALIOGroupCode"]);
        }

        [Fact]
        public void ClientCommodityItemsListForTheClientAndSaveThroughTheCommodityPackage()
        {
            OracleStandIn.Clear();
            DataTable rows = new DataTable();
            rows.Columns.Add("LCCOMMITEMUPDATE");
            rows.Columns.Add("CSUBCATDESC");
            rows.Rows.Add("GOLD", "BULLION");
            // The key keeps the query's four spaces after FROM; a different spacing in the query
            // would miss these rows.
            OracleStandIn.Load("FROM    COMMODITYMASTER", rows);

            dalClientCommodityItemModification screen = new dalClientCommodityItemModification(Given.User());
            int count;
            // The client code holds a quote on purpose, to check how it reaches the SQL.
            DataSet list = screen.GetClientCommID(null, true, "C0'1", out count);

            Assert.Equal("GOLD", list.Tables[0].Rows[0]["LCCOMMITEMUPDATE"]);
            // The single quote is doubled ('C0''1'), so the code stays inside the literal.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("AND CLIENTCODE ='C0''1'"));

            // The U action saves one grid row and returns a status string.
            string result = screen.GetClientCommItemUpdate(new modclientcommitemModificationgrd { CLIENTCODE = "C01", lcCommodityCategory = "MCX", csubcatdesc = "BULLION", lcCommItemUpdate = "GOLD" }, "U");

            // The status is compared as the literal 1898.
            Assert.Equal("1898", result);
            // The save must be the last command recorded, run as a stored procedure with named
            // parameters rather than as SQL text.
            OracleRun save = OracleStandIn.Runs.Last();
            Assert.Equal("PKG_CM_COMMODITY_SAVE.PROC_COMMODITY_SAVE", save.CommandText);
            Assert.Equal(CommandType.StoredProcedure, save.CommandType);
            // The firm comes from the user and the client code from the grid row.
            Assert.Equal("1001", save["Pfirmnumber"]);
            Assert.Equal("C01", save["CCLIENTCODE"]);
            Assert.Equal("GOLD", save["lcCommItemUpdate"]);
        }

        [Fact]
        public void StateWiseStampSaveReplacesTheExchangesRow()
        {
            DataTable count = new DataTable();
            count.Columns.Add("ncount", typeof(int));
            count.Rows.Add(1);
            OracleStandIn.Clear();
            // A count of 1 for the exchange means a row already exists, so the save must take the
            // replace path.
            OracleStandIn.Load("select count(*) ncount from slsanscheme", count);
            StateWiseStampSC row = new StateWiseStampSC
            {
                cExchcode = "NSE", Cstate = "MH ", Ccashsearchcode = "EQ", cStampon = "B", nJobstampcharges = "0.003", nDeliverystampcharges = "0.015",
                nJobstampocharges = "0", nDeliverystampocharges = "0", nMinimumamount = "0", nMaximumamount = "0", nAgriJobstampcharges = "0",
                nBondJobstampcharges = "0", nBondJobstampocharges = "0", nBondDeliverystampcharges = "0", nBondDeliverystampocharges = "0",
                NDAYMINIMUMAMOUNT = "0", NDAYMAXIMUMAMOUNT = "0"
            };

            string result = new DALStateWiseStamp(Given.User()).InsertUpdateComDet(new System.Collections.Generic.List<StateWiseStampSC> { row });

            Assert.Equal("Info~Record Updated Successfully", result);
            // The old row is deleted by exchange code NSE, exactly once.
            Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("delete from slsanscheme") && r.CommandText.Contains("s.cexchangecode='NSE'"));
            // Exactly one insert follows. It carries the state trimmed to MH, then the stamp-on
            // flag and the two charges as unquoted numbers.
            Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("insert into slsanscheme") && r.CommandText.Contains("'NSE','MH','B',0.003,0.015"));
        }

        // The terminal list is read from the firm's NEAT terminals and comes back ordered by
        // computer, whatever order the query gives.
        [Fact]
        public void NeatTerminalListComesBackOrderedByComputer()
        {
            Given.Prepare();
            // PC-B comes before PC-A in the loaded rows, so the PC-A, PC-B order below can only
            // come from the screen's sort.
            OracleStandIn.Load("NEAT_TERMINAL_TABLE", Given.Table(new[] { "CASHDERIVATIVES", "COMPUTER", "USERID" },
                new object[] { "C", "PC-B", "U2" }, new object[] { "D", "PC-A", "U1" }));

            string[] roles;
            List<NEATrminalSC> list = Given.Unpack<NEATrminalSC>(new bllNEATreaminal(Given.User()).getNEATeminalreg(out roles), 0);

            Assert.Equal(new[] { "PC-A", "PC-B" }, list.Select(t => t.CCOMPUTER).ToArray());
            // The first item after sorting must keep its own user and segment (U1, D), so whole
            // rows are sorted, not just the computer column.
            Assert.Equal("U1", list[0].CUSERID);
            Assert.Equal("D", list[0].CCASHDERIVATIVES);
            // The terminal query filters on the firm number as quoted text.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("FIRMNO='1001'"));
        }

        [Fact]
        public void GlobalChargeSaveRunsTheChargeProcedureForTheScreensAction()
        {
            OracleStandIn.Clear();
            // The row's own action is A, and the screen's action is passed separately as the ADD
            // resource text.
            getglobalcharges charge = new getglobalcharges { icuact = "A", CCHARGECODE = "IGR", CCHARGEDESC = "IGR tax", CDEFAULT = "Y", icgriddetails = "grid.xml" };

            string result = new dalGlobalCharges(Given.User()).GetGlobalChargeDetails(charge, DAL.Properties.CommonResEnglish.ADD);

            // A null return means no error.
            Assert.Null(result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "DAL.PRICALC_GLOBALCHARGE");
            // Parameter names come from the same resource constants the DAL uses, and the year is
            // the user's 2026.
            Assert.Equal("2026", run[DAL.Properties.CommonResEnglish._YEAR]);
            Assert.Equal("IGR", run[DAL.Properties.CommonResEnglish._CCHARGECODE]);
            Assert.Equal("grid.xml", run[DAL.Properties.CommonResEnglish._ICGRIDDETAILS]);
        }
    }
}
