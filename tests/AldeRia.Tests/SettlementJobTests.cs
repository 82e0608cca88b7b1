/*
 * Runs batch jobs of the settlement, pledge, payout, demat and client-control libraries on a
 * session from LoggedOnSession. OracleStandIn is loaded with the master rows each job reads first,
 * and input is handed in as the path of an XML file from XmlFile. Each test checks the job's
 * result and the message left in session.gcErrormessage. It also checks OracleStandIn.Runs:
 * array-bound parameters for bulk writes, literal filters in the SQL text and a closing COMMIT.
 * Most tests then repeat the call on a new LoggedOnSession with one input changed to trip a check,
 * expecting null or false and a fixed message. FIRM01 and OPER1 are never passed by the tests, so
 * they come from the session.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.JalletroJob;

namespace AldeRia.Tests
{
    /// <summary>
    /// Jobs of the 003 libraries that read the set-up or settlement master first (Intersettle,
    /// Derposprofitloss, directpayout, ...), run on a logged-on session over the Oracle stand-in.
    /// </summary>
    [Collection("OracleStandIn")]
    public class SettlementJobTests
    {
        /// <summary>
        /// The job reads BEGINDATE and the XML file's two rows, then writes them with two
        /// array-bound commands. The first is an insert into the temporary market-price table,
        /// binding instruction and asset IDs in file order, with the step code and the session's
        /// firm written into its SQL. The second is a merge onto the asset table, binding
        /// MARKETVALUE and, under par_STEPINCODE, the file's ISSUECODE values. COMMIT must be the
        /// last run, and the connection must end closed.
        /// </summary>
        [Fact]
        public void PledgeMarketPriceCopiesThePricesAndWritesTheFilesValuesOntoTheAssetsInOneTransaction()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from setupparameters", Given.Table(new[] { "BEGINDATE" }, new object[] { new DateTime(2019, 4, 1) }));
            // XmlFile returns the path of the written file. The later call appends .missing to
            // that path so it points at a file that does not exist.
            string file = XmlFile(Given.Table(new[] { "FK_INSTRUCTIONID", "FK_ASSETID", "SSN_REF", "PLEDGEE", "MSB_REF", "PLEDGER_ACCTNO", "ISSUECODE", "MARKETVALUE_DATE", "MARKETVALUE" },
                new object[] { 11L, 101L, "S1", "BANK1", "M1", "A1", "INE1", new DateTime(2019, 5, 31), 250.5 },
                new object[] { 12L, 102L, "S2", "BANK1", "M2", "A2", "INE2", new DateTime(2019, 5, 31), 99.0 }), "PLEDGE");

            // gcErrormessage is passed as the assertion message, so a failing job reports its own
            // reason. The same pattern recurs through this class.
            Assert.True(new Intersettle.HoldandIntersettle().Changeinprocessstatusadd(session, file, 1, "PLED07"), session.gcErrormessage);

            OracleRun copy = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("INSERT INTO ALDERIA.TEMP_BROKER_PLEDGE_MSB_ASSET_MKPRICE"));
            Assert.Equal(new[] { 11L, 12L }, (long[])copy["par_Fk_Instructionid"]);
            Assert.Equal(new[] { 101L, 102L }, (long[])copy["par_Fk_ASSETID"]);
            Assert.Contains("STEPINCODE='PLED07'", copy.CommandText);
            Assert.Contains("fk_firmid='FIRM01'", copy.CommandText);
            OracleRun assets = OracleStandIn.Runs.Single(r => r.CommandText.Contains("merge into ALDERIA.Broker_pledge_msb_asset"));
            Assert.Equal(new[] { 250.5, 99.0 }, (double[])assets["par_MARKETVALUE"]);
            Assert.Equal(new[] { "INE1", "INE2" }, (string[])assets["par_STEPINCODE"]);
            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText, ignoreCase: true);
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);

            session = LoggedOnSession();
            // On a fresh session, the path with no file makes the job return false and leave a
            // message starting with the asserted error code.
            Assert.False(new Intersettle.HoldandIntersettle().Changeinprocessstatusadd(session, file + ".missing", 1, "PLED07"));
            Assert.StartsWith("(Error -4665050)", session.gcErrormessage);
        }

        /// <summary>
        /// Setup parameters give the allowed execution-date window, and the new date falls inside
        /// it. One array-bound update on the instruction master binds im_entryno as instidparm and
        /// sm_entryno as entrynoparm at the same index. Each instruction is therefore paired with
        /// its own sub-instruction row.
        /// </summary>
        [Fact]
        public void ExecutionDateChangeUpdatesEachInstructionAndItsSubInstructionByTheirOwnEntryNumbers()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from setupparameters", Given.Table(new[] { "sf_minexecutedate", "sf_maxexecutedate" },
                new object[] { new DateTime(2019, 6, 1), new DateTime(2019, 6, 30) }));
            string file = XmlFile(Given.Table(new[] { "al_actioncode", "im_entryno", "sm_entryno" },
                new object[] { 1, 501L, 9001L }, new object[] { 1, 502L, 9002L }), "INSTRUCTIONS");

            Assert.True(new Intersettle.HoldandIntersettle().Changeexecutionadd(session, file, new DateTime(2019, 6, 10), 0), session.gcErrormessage);

            OracleRun update = OracleStandIn.Runs.Single(r => r.CommandText.Contains("idda_instructionmaster"));
            Assert.Equal(new[] { 501L, 502L }, (long[])update["instidparm"]);
            Assert.Equal(new[] { 9001L, 9002L }, (long[])update["entrynoparm"]);
            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText, ignoreCase: true);
        }

        [Fact]
        public void DerivativePositionSummaryWritesTheViolationMailOfEachClientInDebit()
        {
            ldclasslibrary session = LoggedOnSession();
            // DFIRSTDAY and DLASTDAY bound the settlement. The first call's transaction date falls
            // inside them, while the second call's falls after DLASTDAY.
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "DFIRSTDAY", "DLASTDAY" },
                new object[] { new DateTime(2019, 6, 1), new DateTime(2019, 6, 7) }));
            OracleStandIn.Load("ACT_VIOLATION_FROM_EMAIL_DESC FROM", Given.Table(new[] { "ACT_VIOLATION_FROM_EMAIL_DESC" }, new object[] { "RISK-DESK" }));
            OracleStandIn.Load("LDINVDATA.CONFIGDBTABLE", Given.Table(new[] { "NVALUE", "BODYCONTENT" }, new object[] { 5m, "" }));
            // Only the first client has a nonzero RAMNT. Its party name carries spaces that the
            // mail body trims.
            OracleStandIn.Load("R.ACCODE CCD", Given.Table(new[] { "CCD", "PBNAME", "BRKUP", "RAMNT", "ROAMNT", "BODYCONTENT" },
                new object[] { "C001", " ASHA ", "STT", 1500.5m, 0m, "" }, new object[] { "C002", "RAVI", "STT", 0m, 0m, "" }));

            // Arguments checked below are the exchange code and settlement number, bound on the
            // master read. The text " = '19101'" is spliced after TRIM(TRD.NPOSTNO) in the
            // position query. The session is passed twice.
            DataTable summary = new Derposprofitloss.derivatives().derpossummary(1, "NSEFO", "FO", 19101, new DateTime(2019, 6, 3), "", 1, "", 0,
                new DateTime(2019, 4, 1), 0, false, 0, 0, "", 0, 0, 0, 0, session, " = '19101'", session, 0, DateTime.Today, 0, 0, 0, new DateTime(2019, 6, 3));

            Assert.True(summary != null, session.gcErrormessage);
            Assert.Equal("OK2", session.gcErrormessage);
            // The debit client's body holds its trimmed name, the amount 1500.5 and the
            // from-description with its dash turned into a tilde. The client with zero amounts
            // gets an empty body.
            Assert.Equal("INTV#ASHASUM(NBRKAMT)#1500.5SUM(NBRKAMT)##RISK~DESK#SUM(NBRKAMT)", summary.Rows[0]["BODYCONTENT"]);
            Assert.Equal("", summary.Rows[1]["BODYCONTENT"]);
            // The first run is the settlement master read and the last is the position query. That
            // query binds EXCHCODE3 and filters on the session's branch as a literal.
            OracleRun settlement = OracleStandIn.Runs.First();
            Assert.Equal("NSEFO", settlement["exchangecode"]);
            Assert.Equal(19101, settlement["settlementno"]);
            OracleRun positions = OracleStandIn.Runs.Last();
            Assert.Equal("NSE3", positions["EXCHCODE3"]);
            Assert.Contains("TRIM(TRD.NPOSTNO)  = '19101'", positions.CommandText);
            Assert.Contains("T.BRANCHCODE = 'B01'", positions.CommandText);

            session = LoggedOnSession();
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "DFIRSTDAY", "DLASTDAY" },
                new object[] { new DateTime(2019, 6, 1), new DateTime(2019, 6, 7) }));
            // Fresh session: a transaction date past DLASTDAY returns null with the message below.
            Assert.Null(new Derposprofitloss.derivatives().derpossummary(1, "NSEFO", "FO", 19101, new DateTime(2019, 6, 10), "", 1, "", 0,
                new DateTime(2019, 4, 1), 0, false, 0, 0, "", 0, 0, 0, 0, session, " = '19101'", session, 0, DateTime.Today, 0, 0, 0, DateTime.Today));
            Assert.Equal("Transaction date cannot be Later than Last day for the settlement", session.gcErrormessage);
        }

        [Fact]
        public void DerivativePositionSummaryFiltersOnlyTheBranchesTheUserIsKeptTo()
        {
            // A head-office branch id adds neither a branch filter nor a firm filter to the query.
            string headOffice = DerivativePositionQuery("HOKD");
            Assert.DoesNotContain("BRANCHCODE", headOffice);
            Assert.DoesNotContain("Z.FIRMNUMBER", headOffice);

            // With sub-branches, the query's branch filter is an IN list of exactly those codes.
            string subBranches = DerivativePositionQuery("H1B0001", "B01", "B02");
            Assert.Contains("AND T.BRANCHCODE IN ('B01', 'B02')  AND", subBranches);
        }

        /// <summary>
        /// Sets the session's branch fields and loads the masters but no positions, so the job ends
        /// with the no-records message. It returns the text of the last recorded command for the
        /// caller to inspect.
        /// </summary>
        private static string DerivativePositionQuery(string branchId, params string[] subBranches)
        {
            ldclasslibrary session = LoggedOnSession();
            session.gcBranchid = branchId;
            // gnSubho is 1 only when sub-branch codes are given; gaSubbranchho carries them and is
            // empty for head office.
            session.gnSubho = subBranches.Length > 0 ? 1 : 0;
            session.gaSubbranchho = subBranches;
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "DFIRSTDAY", "DLASTDAY" },
                new object[] { new DateTime(2019, 6, 1), new DateTime(2019, 6, 7) }));
            OracleStandIn.Load("ACT_VIOLATION_FROM_EMAIL_DESC FROM", Given.Table(new[] { "ACT_VIOLATION_FROM_EMAIL_DESC" }, new object[] { "RISK-DESK" }));
            OracleStandIn.Load("LDINVDATA.CONFIGDBTABLE", Given.Table(new[] { "NVALUE", "BODYCONTENT" }, new object[] { 5m, "" }));

            new Derposprofitloss.derivatives().derpossummary(1, "NSEFO", "FO", 19101, new DateTime(2019, 6, 3), "", 1, "", 0,
                new DateTime(2019, 4, 1), 0, false, 0, 0, "", 0, 0, 0, 0, session, " = '19101'", session, 0, DateTime.Today, 0, 0, 0, new DateTime(2019, 6, 3));

            Assert.Equal("No Records found with the specified filters", session.gcErrormessage);
            return OracleStandIn.Runs.Last().CommandText;
        }

        [Fact]
        public void DirectPayoutReleasesEachClientsHoldingsUpToItsCreditAndPartlyTheLastOne()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            OracleStandIn.Load("from setupparameters", Given.Table(new[] { "YRSTART", "YREND" }, new object[] { new DateTime(2019, 4, 1), new DateTime(2020, 3, 31) }));
            // Only the first client has a ledger credit, of 1000; the second client has no row.
            OracleStandIn.Load("SUM(LEDGERBALANCE) AS TOTTRANS", Given.Table(new[] { "PARTYCODE", "TOTTRANS" }, new object[] { "C001", 1000m }));
            string[] columns = { "partycode", "branchcode", "scripcode", "holddelqty", "netdelqty", "tldgbal", "fobsegment", "balfacvalue", "balqty", "qdelbmargin", "netdelqtyid" };
            // Both of the first client's holdings carry a balfacvalue of 60 and a quantity of 10.
            string holdings = XmlFile(Given.Table(columns,
                new object[] { "C001", "B01", "INFY", 10d, 0d, 5d, "CLN", 60d, 10d, 0d, 1 },
                new object[] { "C001", "B01", "TCS", 10d, 0d, 5d, "CLN", 60d, 10d, 0d, 2 },
                new object[] { "C002", "B01", "WIPRO", 4d, 0d, 5d, "CLN", 10d, 4d, 0d, 3 }), "HOLDING");
            string branches = XmlFile(Given.Table(new[] { "branchcode", "qdelbmargin", "overridequeue" }, new object[] { "B01", 0, 0 }), "BRANCH");

            DataSet payout = new directpayout.directpayout().Autobenformula(1, 1, new DateTime(2019, 6, 3), new DateTime(2019, 6, 3), new DateTime(2019, 6, 3),
                0, "", "SQL-TRANS", 1, 0, 0, "", 1, "", session, "", 0, "", session, 0, 1, holdings, 0, branches, 0);

            Assert.True(payout != null, session.gcErrormessage);
            Assert.Equal("OK 1", session.gcErrormessage);
            DataTable released = payout.Tables[0];
            // Rows come back in reverse file order. The first client's credit of 1000 takes all 10
            // of its first scrip and 6 of the second. That fits a value of 60 a share: 16 shares
            // use 960, and a seventeenth would pass 1000. The client without credit gets 0.
            Assert.Equal(new[] { "WIPRO", "TCS", "INFY" }, released.Rows.Cast<DataRow>().Select(r => (string)r["scripcode"]));
            Assert.Equal(new[] { 0d, 6d, 10d }, released.Rows.Cast<DataRow>().Select(r => (double)r["netdelqty"]));
            // The last recorded command filters by the session's firm as a literal IN list.
            Assert.Contains("AND FIRMNUMBER IN ('FIRM01')", OracleStandIn.Runs.Last().CommandText);

            session = LoggedOnSession();
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            OracleStandIn.Load("from setupparameters", Given.Table(new[] { "YRSTART", "YREND" }, new object[] { new DateTime(2019, 4, 1), new DateTime(2020, 3, 31) }));
            // Fresh session: the third date falls after YREND, so the job returns null with the
            // financial-year message.
            Assert.Null(new directpayout.directpayout().Autobenformula(1, 1, new DateTime(2019, 6, 3), new DateTime(2019, 6, 3), new DateTime(2020, 6, 3),
                0, "", "SQL-TRANS", 1, 0, 0, "", 1, "", session, "", 0, "", session, 0, 1, holdings, 0, branches, 0));
            Assert.Equal("To Date does not fall between the current financial year.", session.gcErrormessage);
        }

        [Fact]
        public void LiquidbeesAllocationGivesEachCertificateItsOwnInwardNumberUidAndQuantity()
        {
            ldclasslibrary session = LoggedOnSession();
            string root = TempFolder();
            string folder = Path.Combine(root, "alloc");
            // gcOracledmpdir points at a separate folder that already has an alloc subfolder. The
            // written file is looked for in the folder argument instead.
            session.gcOracledmpdir = Path.Combine(root, "srv");
            Directory.CreateDirectory(Path.Combine(session.gcOracledmpdir, "alloc"));
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            // A WHERE 1 = 2 query yields only TINWARD's column layout, so an empty table with
            // those columns is loaded.
            OracleStandIn.Load("FROM TINWARD WHERE 1 = 2", Given.Table(new[] { "INWARDNUMERIC", "SHARECERTRANGE", "SHARECERTNO", "SHTRFMSFLG", "UIDNO", "TOFOLIO",
                "DISTINCTIVENO", "STT", "FROMRANGE", "FOLIONUMERIC", "CARRIGEAMT", "SERVICECOST" }));
            // MAX + 1 gives 501 as the first inward number, and the stake row maps inward 501 to
            // unit uid 71.
            OracleStandIn.Load("SELECT MAX(INWARDNUMERIC) + 1 INWARDNUMERIC", Given.Table(new[] { "INWARDNUMERIC" }, new object[] { 501m }));
            OracleStandIn.Load("FROM NSECLASSICSHARESTAKE", Given.Table(new[] { "INWARDNUMERIC", "UNITUID" }, new object[] { 501m, 71m }));
            string[] columns = { "SHARECERTTYPE", "SHAREWARDAMT", "SHARECERTNO", "CARRIGEAMT", "SHTRFMSFLG", "UIDNO", "ISINNO", "SHARECERTRANGE", "DISTINCTIVENO",
                "STT", "FROMRANGE", "FOLIONUMERIC", "SERVICECOST", "EVENTDATE" };
            // Two certificates are NEW and one is OLD. Each row's CARRIGEAMT is what later appears
            // as the share quantity.
            string file = XmlFile(Given.Table(columns,
                new object[] { "NEW", 0, "C1", 5d, "N", "IN300001", "F1", "R1", "D1", "S1", "1", 11, "0", new DateTime(2019, 6, 3) },
                new object[] { "NEW", 0, "C2", 3d, "N", "IN300002", "F2", "R2", "D2", "S2", "1", 12, "0", new DateTime(2019, 6, 3) },
                new object[] { "OLD", 0, "C3", 9d, "N", "IN300003", "F3", "R3", "D3", "S3", "1", 13, "0", new DateTime(2019, 6, 3) }), "SHARES");

            Assert.Equal("OK", new CorporateBenefits.DividendAllocation().SaveLiquidbeesallocation(session, "NSE", "CL", 19101, "LIQUIDBEES", file, folder, "CL",
                new DateTime(2019, 6, 3), new ldclasslibrary(), "NSE", "CL", 19101));

            OracleRun insert = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("INSERT INTO NSETCLASSICDATA"));
            // Only the two NEW certificates are inserted. They are numbered 501 and 502 by
            // counting up from MAX + 1, with quantities 5 and 3 taken from their CARRIGEAMT.
            Assert.Equal(new[] { 501L, 502L }, (long[])insert["setmstuidList"]);
            Assert.Equal(new[] { 5d, 3d }, (double[])insert["sharequantity"]);
            string[] lines = File.ReadAllLines(Directory.GetFiles(folder).Single());
            Assert.Equal(2, lines.Length);
            // One line is written per inserted certificate, and both carry unit uid 71 after their
            // own inward number.
            Assert.StartsWith("NSE|CL|19101|501|71|", lines[0]);
            Assert.Contains("|R1|C1|1|5|N|IN300001|444|", lines[0]);
            Assert.StartsWith("NSE|CL|19101|502|71|", lines[1]);
            Assert.Contains("|R2|C2|1|3|N|IN300002|444|", lines[1]);
        }

        [Fact]
        public void MarginPledgeMovesEachRequestedHoldingToItsPledgeeInOneTransaction()
        {
            ldclasslibrary session = LoggedOnSession();
            string[] columns = { "CLNTCODE", "LOANID", "firmpledgetype", "PLEDGEDQTY", "FIRMPLEDGENO", "TO_FIRMPLEDGENO", "SECISIN", "ENTRYDATE", "LOANNO", "LOANTRANSNO", "TRANSWITHPRICE" };
            // The file rows are out of client order, and the last one pledges quantity 0.
            string file = XmlFile(Given.Table(columns,
                new object[] { "C002", "L2", "P", 50d, 8L, 81L, "INE009A01021", new DateTime(2019, 6, 3), 2L, 21L, 0L },
                new object[] { "C001", "L1", "P", 100d, 7L, 71L, "INE002A01018", new DateTime(2019, 6, 3), 1L, 11L, 0L },
                new object[] { "C001", "L9", "P", 0d, 7L, 71L, "INE002A01018", new DateTime(2019, 6, 3), 9L, 19L, 0L }), "PLEDGE");

            // The address and terminal name passed here reappear, with the session user, in each
            // row's AENTRYDETAIL. The first DP code becomes AFROMPLEDGEDPCODE.
            Assert.Equal("3`EOP`FOP", new pledgeholding.pledge().UpdateExchangeMarginPledge(session, file, "10.0.0.7", "DESK", "12081600", "DP01",
                "12081700", "DP02", 3, 0, 0, 0, 0));

            OracleRun update = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("UPDATE SFIRMPLEDGE SET"));
            // The update holds two rows, sorted by client code, with the zero-quantity row left
            // out. TO_FIRMPLEDGENO is bound as ASEGMENTNO and FIRMPLEDGENO as AFROMFIRMPLEDGENO.
            Assert.Equal(new[] { "C001", "C002" }, (string[])update["ACLIENTCODE"]);
            Assert.Equal(new[] { 100d, 50d }, (double[])update["AEXCHANGEPLEDGEQTY"]);
            Assert.Equal(new[] { 71L, 81L }, (long[])update["ASEGMENTNO"]);
            Assert.Equal(new[] { 7L, 8L }, (long[])update["AFROMFIRMPLEDGENO"]);
            Assert.Equal(new[] { "FIRM01", "FIRM01" }, (string[])update["AFIRMNUMBER"]);
            Assert.Equal(new[] { "DESK,OPER1,10.0.0.7", "DESK,OPER1,10.0.0.7" }, (string[])update["AENTRYDETAIL"]);
            Assert.Equal(new[] { "DP01", "DP01" }, (string[])update["AFROMPLEDGEDPCODE"]);
            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText, ignoreCase: true);

            session = LoggedOnSession();
            // Fresh session: a blank address and terminal plus a different pledgor DP code make
            // the job return null with the pledgor/pledgee message.
            Assert.Null(new pledgeholding.pledge().UpdateExchangeMarginPledge(session, file, "", "", "12081600", "IN0001", "12081700", "DP02", 3, 0, 0, 0, 0));
            Assert.StartsWith("Please Enter Valid Pledgor Or Pledgee Details", session.gcErrormessage);
        }

        [Fact]
        public void ClientControlBreakupReadsTheClientsRightsAnglesAndSpanRatesOfTheChosenFirms()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from setupparameters", Given.Table(new[] { "clientbranchmulticlient", "interruptiondate1", "interruptiontime1" }, new object[] { "F", "", "" }));
            OracleStandIn.Load("as currdate from dual", Given.Table(new[] { "currdate" }, new object[] { new DateTime(2019, 6, 3) }));
            OracleStandIn.Load("as wholesaleinkr6", Given.Table(new[] { "wholesaleinkr6" }, new object[] { 1m }));
            // Rights come back for two products, and angles and span rates for one product each.
            // These give the table row counts asserted below.
            OracleStandIn.Load("with clientright as", Given.Table(new[] { "product", "rights" }, new object[] { "EQ", 1m }, new object[] { "FO", 0m }));
            OracleStandIn.Load("from usercontrol.anglesmaster", Given.Table(new[] { "product", "percentvalue" }, new object[] { "EQ", 20m }));
            OracleStandIn.Load("from systemfunctions.securityspanratedetail", Given.Table(new[] { "product", "spanrate" }, new object[] { "FO", 12.5m }));

            // The firm filter text 'F1' ends up inside an IN list. The client code contains a
            // quote, which every SQL literal must double.
            DataSet control = new clientcontroldetails.clctrl().Clientcontrolbreakup("ORACLE", 1, 1, "", "", "'F1'", new DateTime(2019, 6, 3), session, 0,
                "C'1", "B01", 0, 0, new DateTime(2019, 6, 3), new DateTime(2019, 5, 31));

            Assert.True(control != null, session.gcErrormessage);
            Assert.Equal("OK", session.gcErrormessage);
            Assert.Equal(new[] { 2, 1, 1 }, new[] { "Retrundetail", "Angles", "Securityspan" }.Select(t => control.Tables[t].Rows.Count));
            string rights = OracleStandIn.Runs.Single(r => r.CommandText.Contains("with clientright as")).CommandText;
            // The client code and broker go into the rights query as literals, with the quote
            // doubled.
            Assert.Contains(" and Trim(a.branch) in ('F1') and a.firm1 = 'C''1' and a.brokername1 = 'B01' and a.rights <> 99", rights);
            Assert.Contains("and a.clientmessage = '' and a.firm1 = a.acno1", rights);
            Assert.Contains("from USERCONTROL.PRODUCTMST pm where 1 = 1 and trim(branch) in ('F1') and Trim(SUBSTR(pm.positioncode, 8, 12)) = 'C''1'", rights);
            // The last date argument is written into the span-rate filter as dd/MM/yyyy text.
            Assert.Contains("processdate = '31/05/2019' and Trim(firm) in ('F1') and clientcode = 'C''1'",
                OracleStandIn.Runs.Single(r => r.CommandText.Contains("securityspanratedetail")).CommandText);

            session = LoggedOnSession();
            // Fresh session: a firm filter of only a space cannot be turned into a filter, so the
            // job returns null.
            Assert.Null(new clientcontroldetails.clctrl().Clientcontrolbreakup("ORACLE", 1, 1, "", "", " ", DateTime.Today, session, 0, "C1", "B01", 0, 0, DateTime.Today, DateTime.Today));
            Assert.Equal("Firm Filter could not be created.", session.gcErrormessage);
        }

        [Fact]
        public void BeneficiaryUploadLoadsTheFileThroughItsProcedureAndReadsBackTheFoldersRecords()
        {
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            OracleStandIn.Load("FROM BENIMPORTTEMPNSDL", Given.Table(new[] { "FOLDER_NO", "RECORD_NO", "ISIN", "QTY" },
                new object[] { 7m, 1m, "INE002A01018", 100m }, new object[] { 7m, 2m, "INE009A01021", 25m }));

            // Folder 7, the settlement type, the file name and the zip name are passed in. The
            // procedure call and the read below show where each one goes.
            DataTable records = new DematInsertion.DematInsert().Benupload(7, "NSE", "N", "BENUPLOAD", session, "", 0, "BEN0603.txt", "/upload", session, "BEN0603.zip");

            Assert.True(records != null, session.gcErrormessage);
            Assert.Equal("OK.2", session.gcErrormessage);
            // The first run is the upload procedure, called as a stored procedure with the
            // session's firm, the exchange, the settlement type and both file names.
            OracleRun load = OracleStandIn.Runs.First();
            Assert.Equal("SP_BENDESC_TEMPNSDL", load.CommandText);
            Assert.Equal(CommandType.StoredProcedure, load.CommandType);
            Assert.Equal(new object[] { "FIRM01", "NSE", "N", "BEN0603.txt", "BEN0603.zip" },
                new[] { "TCFIRM_CODE", "TCEXCH_CODE", "TCSETT_TYPE", "TCFILE_NAME", "TCMAIN_FILENAME" }.Select(p => load[p]));
            OracleRun read = OracleStandIn.Runs.Single(r => r.CommandText.Contains("FROM BENIMPORTTEMPNSDL"));
            Assert.Contains(" WHERE FOLDER_NO = 7 ORDER BY FOLDER_NO,RECORD_NO,SL_NO", read.CommandText);
            // The read binds the session's user id and is limited to folder 7.
            Assert.Equal("OPER1", read["TCUSERID"]);
            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText, ignoreCase: true);

            session = LoggedOnSession();
            // Fresh session with no settlement master row: the job returns null with the
            // settlement-not-found message.
            Assert.Null(new DematInsertion.DematInsert().Benupload(7, "NSE", "N", "UPLOAD", session, "", 0, "T.txt", "/upload", session, "T.zip"));
            Assert.Equal("1061: No settlement/series/depository found for this exchnage", session.gcErrormessage);
        }

        [Fact]
        public void PayoutUploadTotalsOnlyTheRowsItWritesForTheirTransaction()
        {
            ldclasslibrary session = LoggedOnSession();
            string folder = TempFolder();
            // The output file is written to the folder argument, which is passed with a trailing
            // separator, and not to gcOracledmpdir.
            session.gcOracledmpdir = TempFolder();
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            OracleStandIn.Load("FROM demattrn WHERE drcr = 'C'", Given.Table(new[] { "dprefno", "sno" }, new object[] { 71m, 1m }));
            string[] columns = { "demattrn", "Trxseq", "dpquantity", "Settlor", "sh_scripcode", "exchangecode", "isin", "poolaccount", "series", "bono",
                "dpid", "clientid", "depository", "pooldpid", "poolclientid", "pooldepository", "clientcode", "remarks", "trxno", "settno" };
            // The two payout rows share Trxseq 5. The first has demattrn 0 and quantity 100; the
            // second has demattrn 1 and quantity 50.
            string payout = XmlFile(Given.Table(columns,
                new object[] { 0, 5L, 100d, "S1", "INFY", 1, "INE009A01021", "P1", "EQ", "B1", "IN301", "1001", "NSDL", "", "", "", "C001", "", "T1", "19101" },
                new object[] { 1, 5L, 50d, "S1", "INFY", 1, "INE009A01021", "P1", "EQ", "B1", "IN301", "1002", "NSDL", "", "", "", "C002", "", "T2", "19101" }), "PAYOUT");

            Assert.NotNull(new DematInsertion.DematInsert().SavePayoutupload(1, "", session, "", "NSE", "N", 19101, "NSDL", new DateTime(2019, 6, 3),
                payout, folder + Path.DirectorySeparatorChar, 0, session, new DateTime(2019, 6, 4), true));

            string[] lines = File.ReadAllLines(Directory.GetFiles(folder, "PAYOUT*.TXT").Single());
            Assert.Equal(2, lines.Length);
            // Two lines are written, with the total in field 11 of the first and field 12 of the
            // second. The value 100 rather than 150 shows that the demattrn 1 row's 50 is not
            // counted.
            Assert.Equal("100", lines[0].Split('|')[11]);
            Assert.Equal("100", lines[1].Split('|')[12]);
        }

        [Fact]
        public void DematPrnConversionTakesInThePayoutRecordsOfTheBookTypesExchange()
        {
            ldclasslibrary session = LoggedOnSession();
            string folder = TempFolder();
            string prn = Path.Combine(folder, "payout.prn");
            // The first line is a header. Of the two data lines, one is for the book type's
            // exchange and one is for another exchange.
            File.WriteAllLines(prn, new[] { "header", "1201,BSE,19101,IN301,1001,EQ,INFY,100,CDSL,0,100", "1202,NSE,19101,IN301,1002,EQ,TCS,50,NSDL,0,50" });
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            OracleStandIn.Load("from isinmaster", Given.Table(new[] { "isin_symbol" }, new object[] { "INFY" }));
            OracleStandIn.Load("from trn_settrecdtl", Given.Table(new[] { "setd_acccode", "acc_dpid", "acc_benfid", "setd_dpid", "setd_benfid",
                "setd_scripname", "setd_netqty", "setd_amount", "setd_orderno", "setd_seqno", "setd_sharetype" }));
            string cdsl, nsdl;

            DataTable records = new DematInsertion.DematInsert().dematprnconversion(1, "BSE", "SB", 19101, session, prn, new DateTime(2019, 6, 3), folder,
                "", "SB", "BSE", out cdsl, out nsdl, 0, "N1", "C1", "CD81", session, session, new DateTime(2019, 6, 4));

            Assert.True(records != null, session.gcErrormessage);
            Assert.Equal("Record found 1", session.gcErrormessage);
            // One record comes through, from the data line of the book type's exchange. Its first
            // field becomes setd_benfid and its depository becomes sl_company.
            Assert.Equal(new object[] { "1201", "EQ", "CDSL", 19102 }, new[] { "setd_benfid", "sled_sharetype", "sl_company", "sled_slipseqno" }.Select(c => records.Rows[0][c]));
        }

        [Fact]
        public void AutoBeneficiaryDeliversEachAccountsScripsUpToItsOpenPositionAndPartlyTheLastOne()
        {
            ldclasslibrary session = LoggedOnSession();
            DateTime day = new DateTime(2019, 6, 3);
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            OracleStandIn.Load("from setupparameters", Given.Table(new[] { "FROM_YEAR", "TO_YEAR", "EXECUTION_TIME", "LAST_UPDATE" },
                new object[] { new DateTime(2019, 4, 1), new DateTime(2020, 3, 31), "", "" }));
            // The beneficiary account has an open position of 1000.
            OracleStandIn.Load("OPEN_POSITION_WITHOUT_MARGIN", Given.Table(new[] { "BEN_ACCOUNT", "OPEN_POSITION", "PAY_TYPE" }, new object[] { "B1", 1000m, "BEN" }));
            string[] columns = { "trandate", "flag", "scripname", "seg", "slipno", "deliverable", "PAY_TYPE", "SELLQTY", "PURQTY", "BEN_ACCOUNT", "QTY", "TRANSITBALANCE", "MORTGAGEBALANCE", "rate" };
            // In file order: a full lot at rate 60, a lot of 12 with 2 in transit at rate 60, and
            // a lot flagged L at rate 10.
            string items = XmlFile(Given.Table(columns,
                new object[] { day, "N", "TCS", "CM", "1", 0d, "BEN", 0d, 10d, "B1", 10d, 0d, 0d, 60d },
                new object[] { day, "N", "INFY", "CM", "1", 0d, "BEN", 0d, 10d, "B1", 12d, 2d, 0d, 60d },
                new object[] { day, "L", "WIPRO", "CM", "1", 0d, "BEN", 0d, 5d, "B1", 5d, 0d, 0d, 10d }), "ITEMS");

            DataSet benefit = new Autobeneficiary.Autobendemat().Autobenformula(1, 1, day, day, day, 0, " = '19101'", "", 0, 0, 0, "", 0, "", session, "", 0, "",
                session, 0, 1, items, 0, 0, day, 0, day, 0, 0, 0, 0, day, 0, 0, 0, 0, 0);

            Assert.True(benefit != null, session.gcErrormessage);
            Assert.Equal("OK COUNT IS -1", session.gcErrormessage);
            DataTable delivered = benefit.Tables[0];
            // Rows come back in reverse file order. The L-flagged lot gets 0, the lot of 12 gets
            // 10 (its QTY less TRANSITBALANCE) and the first lot gets a part of 7.
            Assert.Equal(new[] { "WIPRO", "INFY", "TCS" }, delivered.Rows.Cast<DataRow>().Select(r => (string)r["scripname"]));
            Assert.Equal(new[] { 0d, 10d, 7d }, delivered.Rows.Cast<DataRow>().Select(r => (double)r["deliverable"]));

            session = LoggedOnSession();
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            // Fresh session: moving the second date to the next day makes the job return null with
            // the effective-date message.
            Assert.Null(new Autobeneficiary.Autobendemat().Autobenformula(1, 1, day, day.AddDays(1), day, 0, "", "", 0, 0, 0, "", 0, "", session, "", 0, "",
                session, 0, 1, items, 0, 0, day, 0, day, 0, 0, 0, 0, day, 0, 0, 0, 0, 0));
            Assert.Equal("EFFECTIVEDATE SHOULD NOT BE GREATER THAN FINUPTO", session.gcErrormessage);
        }

        [Fact]
        public void BeneficiaryTransferSplitsAPartLotAndPledgesThePartThatMoves()
        {
            ldclasslibrary session = LoggedOnSession();
            DateTime day = new DateTime(2019, 6, 3);
            // One holding of quantity 100 is loaded for the client, account and ISIN that the
            // transfer file names.
            OracleStandIn.Load("from bendemat where", Given.Table(new[] { "firmname", "scode", "firmnumber", "exchangebook", "client1", "valuetype", "ib1actno", "accttype",
                "certno", "qty", "rights_no", "valuedte", "isin", "description", "effectivedate", "status", "python_curr", "srno", "orderno", "pledgerefno" },
                new object[] { "F1", "S1", 1, "NSE-CM", "C001", 1, "A1", "DPSAV", "", 100d, "", day, "INE1", "", day, "NORMAL", "", 1, 7L, 0L }));
            OracleStandIn.Load("pledgeno_seq.nextval", Given.Table(new[] { "nextno" }, new object[] { 5L }));
            // An external transfer of 30, all of it to be pledged, leaving nothing free.
            string file = XmlFile(Given.Table(new[] { "transfertype", "accttype", "pledgedpactno", "pledgedpname", "transferqty", "pledgeqty", "freeqty", "pledged", "firmname",
                "scode", "firmnumber", "exchangebook", "client1", "valuetype", "isin", "ib1actno", "ib1accttype", "ib1acctcategory", "ib1dpid" },
                new object[] { "EXTERNAL", "DP", "PD1", "PLEDGEE", 30d, 30d, 0d, 0d, "F1", "S1", 1, "NSE-CM", "C001", 1, "INE1", "A1", "DPSAV", "DEMT", "IN30" }), "TRANSFER");
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The job runs under a fixed en-US culture so that number and date text do not depend
            // on the machine. The finally block restores the thread's culture for later tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            string saved;
            try
            {
                saved = new Autobeneficiary.Autobendemat().SaveAutobentransfer(session, file, day, "'NSE-CM'", 1, "BO", "10.0.0.1");
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.True(saved != null, session.gcErrormessage);
            OracleRun pledge = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("insert into pld_pledge"));
            Assert.Equal(new[] { 30d }, (double[])pledge["pn_pledgeqty"]);
            // Only the pledged quantity of 30 is bound, and the pledge SQL carries a fixed date
            // literal.
            Assert.Contains("to_date('25/10/2016','DD/MM/YYYY')", pledge.CommandText);
            OracleRun scrips = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("insert into scrip2"));
            // The holding of 100 is split into the 30 that moves and the 70 that stays. Both rows
            // keep the account and its category.
            Assert.Equal(new[] { 30d, 70d }, (double[])scrips["pn_qty"]);
            Assert.Equal(new[] { "A1", "A1" }, (string[])scrips["pc_ib1actno"]);
            Assert.Equal(new[] { "DEMT", "DEMT" }, (string[])scrips["pc_ib1acctcategory"]);
        }
    }
}
