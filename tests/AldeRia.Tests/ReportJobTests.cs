/*
 * Runs report jobs from several libraries against a logged-on session and checks what each one
 * sends to Oracle. Each test gets a session from LoggedOnSession and loads canned rows into
 * OracleStandIn under a fragment of the SQL that should read them. It then calls the job and
 * inspects OracleStandIn.Runs: the command text, the bound parameter values and the order of
 * commands. Jobs report status and errors through session.gcErrormessage, so null checks pass that
 * message to the assert and a failure prints it. The xUnit collection keeps these tests from
 * running in parallel with other users of OracleStandIn, which holds shared state.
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
    /// Report jobs of the 003 libraries (audit, reconciliation, registers, brokerage), run on a
    /// logged-on session over the Oracle stand-in with the rows each reads loaded there.
    /// </summary>
    [Collection("OracleStandIn")]
    public class ReportJobTests
    {
        [Fact]
        public void UniqueAccountsCountsTheAccountsRegisteredTodayForTheChosenFirms()
        {
            ldclasslibrary session = LoggedOnSession();
            // The single loaded value, 7, is what the job must hand back unchanged as its only
            // cell.
            OracleStandIn.Load("accountsregisteredtoday", Given.Table(new[] { "ACCOUNTSREGISTEREDTODAY" }, new object[] { 7m }));

            // The first date, 3 June, is the day counted; it is the one written into the query.
            // Flag 1 with the parenthesised list makes the job bind each firm separately rather
            // than paste the list into the SQL.
            DataTable counts = new bitools.Bitools().DailynoofUniqaccounts(new DateTime(2019, 6, 3), new DateTime(2019, 5, 31), session, 1, "('F1','F2')", 1);

            // Passing gcErrormessage as the message means a null result shows the job's own
            // reason.
            Assert.True(counts != null, session.gcErrormessage);
            Assert.Equal(7m, counts.Rows.Cast<DataRow>().Single()[0]);
            // The counting query is expected to be the last command the job runs.
            OracleRun query = OracleStandIn.Runs.Last();
            // The day goes in as a dd/mm/yyyy literal, while the firm list becomes numbered bind
            // names that follow the list order.
            Assert.Contains("registered_on = to_date('03/06/2019','dd/mm/yyyy') and cgw_ref_no1 in (:firmfilter0,:firmfilter1)", query.CommandText);
            Assert.Equal("F1", query["firmfilter0"]);
            Assert.Equal("F2", query["firmfilter1"]);

            // A fresh session runs the second case. With flag 0 and an empty list, the job binds
            // the session's firm, FIRM01, as firmno instead of a list.
            session = LoggedOnSession();
            Assert.NotNull(new bitools.Bitools().DailynoofUniqaccounts(new DateTime(2019, 6, 3), new DateTime(2019, 5, 31), session, 0, "", 1));
            Assert.Equal("FIRM01", OracleStandIn.Runs.Last()["firmno"]);
        }

        [Fact]
        public void CashBankRegisterKeepsTheSubLedgersThatHaveNoClientMapping()
        {
            ldclasslibrary session = LoggedOnSession();
            // The CASH row has no company, as an unmatched left outer join row would have, and
            // must still reach the register.
            OracleStandIn.Load("LEFT OUTER JOIN CLIENT_MAPPING_COMPANY", Given.Table(new[] { "ACT_NAME", "ACT_COMPANY", "VOUCHERNO" },
                new object[] { "BANK A", 2m, "R1-I1" },
                new object[] { "CASH", DBNull.Value, "R2-I2" }));

            DataTable register = new Inspection.Inspectionofbooksofaccounts().getCashBankRegister(new DateTime(2019, 4, 1), new DateTime(2019, 6, 3), session);

            Assert.True(register != null, session.gcErrormessage);
            // Both vouchers must come back in load order, including the unmapped one.
            Assert.Equal(new[] { "R1-I1", "R2-I2" }, register.Rows.Cast<DataRow>().Select(r => (string)r["VOUCHERNO"]));
        }

        [Fact]
        public void ClientTradeTransferInsertsTheDailyTransactionsWithBrokerageTurnedIntoQuantityAndRefreshesTheTotals()
        {
            ldclasslibrary session = LoggedOnSession();
            // The names carry the '!' paths used as XML columns, so the job reads each field under
            // that exact name.
            string[] columns = { "TRANDETAIL!TRANTYPE!NAME", "TRADE!QTY", "TRADEBOOK!MARKETRATE", "TRANDETAIL!TRANAMOUNT", "TRADEBOOK!EXCHANGERATE", "security!lotsize",
                "DAILYTRANSERIALNUMBER", "MASSDAILYTRANSERIALNUMBER", "TRADEBOOK!SSN", "SECURITY!SYMBOL", "CLEARPARTY!CODE", "TRADEID", "TRADE!TRADEVALUE",
                "TRADEBOOK!ORIGINALSETTLEMENTVALUE", "TRADEBOOK!ACLIENTCODE", "BUDGETNO", "TRADEBOOK!TRANSTOCKCODE", "SECURITY!JURISDICTIONCODE",
                "CLEARPARTY!JURISDICTIONCODE", "CLEARPARTY!BREAKINGPARTY", "BOOKTYPE!ACCOUNTNAME", "TRANDETAIL!TRANTYPE!CODE", "NOTES", "TRANDATE", "LIVE",
                "MATCHEDQTY", "HINSTITUTIONID" };
            // The first row is a brokerage line with quantity 1000 and market rate 0. The second
            // is an ordinary trade of 7 at 3 with an H9 institution. Both share SSN S1 and client
            // C001.
            string file = XmlFile(Given.Table(columns,
                new object[] { "Brokerage", 1000d, 0d, 0.5, 2d, 100d, 1L, 11L, "S1", "INFY", "CP1", 5, 200d, 180d, "C001", "BG1", "T1", "IN", "IN", "N", "AC1", "BR", "", new DateTime(2019, 6, 3), 1, 4d, "" },
                new object[] { "Trade", 7d, 3d, 0d, 1d, 1d, 2L, 12L, "S1", "INFY", "CP1", 6, 21d, 20d, "C001", "BG1", "T1", "IN", "IN", "N", "AC1", "TR", "", new DateTime(2019, 6, 3), 1, 7d, "H9" }), "TRAN");

            // The call must return a result; the checks below read what it wrote.
            Assert.NotNull(new clitradestrf.clienttrades().UpdateClDailytranmodification("NSE", "V", 19101, file, session, "TRD", "NSE", "CL", 19102));

            // Every row goes through one insert whose parameters are arrays, with one element per
            // row in file order.
            OracleRun insert = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("Insert into clearparty.Clientdailytran"));
            // The brokerage row arrives as quantity 10 at market rate 1000, while the trade row
            // keeps 7 at 3.
            Assert.Equal(new[] { 10d, 7d }, (double[])insert[":PARM_QUANTITY"]);
            Assert.Equal(new[] { 1000d, 3d }, (double[])insert[":PARM_MARKETRATE"]);
            // An empty institution id is sent as the text "None", not as an empty value.
            Assert.Equal(new[] { "None", "H9" }, (string[])insert[":PARM_HINSTITUTIONID"]);
            // Dates are bound as yyyyMMdd text, and the firm comes from the session.
            Assert.Equal(new[] { "20190603", "20190603" }, (string[])insert[":PARM_TRANDATE"]);
            Assert.Equal(new[] { "FIRM01", "FIRM01" }, (string[])insert[":PARM_FIRMNUMBER"]);
            // The first number passed to the job is written into the VALUES list as a literal, not
            // bound.
            Assert.Contains("VALUES (:PARM_FIRMNUMBER, :PARM_EXCHCODE, :PARM_BOOKTYPECODE, 19101, ", insert.CommandText);
            OracleRun ssb = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("Update ssb"));
            // Because both rows share SSN S1, the SB update binds that SSN only once.
            Assert.Contains("transgroup = 'SB'", ssb.CommandText);
            Assert.Equal(new[] { "S1" }, (string[])ssb[":PARM_SSN"]);
            Assert.Equal(new[] { "C001" }, (string[])OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("Update trade"))[":PARM_AC"]);
            // The batch must end with COMMIT, and the connection must be closed after it.
            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText, ignoreCase: true);
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);
        }

        [Fact]
        public void DailyHitCountsTheOperatorsMenuUseInTheChosenPeriod()
        {
            ldclasslibrary session = LoggedOnSession();
            // The menu names carry their codes in double quotes, while the caller below passes
            // single quotes.
            OracleStandIn.Load("as JUNIORMENUHEADER, LOG_ENTRY_SYSTEMMENU AS MENUNUMBER", Given.Table(new[] { "JUNIORMENUHEADER", "MENUNUMBER", "C1" },
                new object[] { "Login / Logout (\"101\")", "101", 4m }, new object[] { "Main Menu (\"100\")", "100", 2m }));

            // The operator name contains an apostrophe so the test can check how quotes are
            // escaped in the SQL text.
            DataSet hits = new Auditreports.Audit().getDailhit(session, new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), "Login / Logout ('101')", 1, "", 0, "O'NEIL");

            Assert.True(hits != null, session.gcErrormessage);
            // The DataSet must hold these six tables in this order, whatever data they contain.
            Assert.Equal(new[] { "Firing", "Voucher", "Allvoucher", "Servicevoucher", "Quotation", "Voucherfiling" }, hits.Tables.Cast<DataTable>().Select(t => t.TableName));
            Assert.Equal(2, hits.Tables["Firing"].Rows.Count);
            // On success, gcErrormessage reports the row count of the Firing table.
            Assert.Equal("DataSet return ! Table row count : 2", session.gcErrormessage);
            string sql = OracleStandIn.Runs.First().CommandText;
            // The end bound is "< end + 1", so every entry on the last day, 3 June, counts.
            Assert.Contains("AND LOG_ENTRY_DATE >= to_date('01/06/2019', 'dd/mm/yyyy')AND LOG_ENTRY_DATE < to_date('03/06/2019', 'dd/mm/yyyy') + 1 ", sql);
            // The operator's quote is doubled to O''NEIL inside the literal.
            Assert.Contains("AND LOG_ENTRY_JUNIORMENUGROUP = '8' AND LOG_ENTRY_OPERATOR = 'O''NEIL' ", sql);
            // Six commands run, the same count as the six tables above.
            Assert.Equal(6, OracleStandIn.Runs.Count);
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);

            // A fresh session runs the second case, with the end date before the start date.
            session = LoggedOnSession();
            // The job refuses the reversed period: it returns null and leaves the reason in
            // gcErrormessage.
            Assert.Null(new Auditreports.Audit().getDailhit(session, new DateTime(2019, 6, 3), new DateTime(2019, 6, 1), "", 1, "", 1, ""));
            Assert.Equal("Dail firing end date can't be smaller than start date", session.gcErrormessage);
        }

        [Fact]
        public void DailyHitVoucherFilingCountsOnlyTheChosenPeriodMenuAndOperator()
        {
            ldclasslibrary session = LoggedOnSession();

            // Menu 616 with operator OPER1 makes the voucher-filing query filter on that menu.
            DataSet hits = new Auditreports.Audit().getDailhit(session, new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), "Main Menu ('100')", 0, "616", 0, "OPER1");

            Assert.True(hits != null, session.gcErrormessage);
            // Exactly one command must build this prefix-plus-'6' grouping.
            string sql = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("select substr(LOG_ENTRY_SYSTEMMENU,1,3) || '6'")).CommandText;
            // The menu pair 616 and 618 bounds the rows read, and the chosen menu and operator
            // narrow them further.
            Assert.Contains("WHERE LOG_ENTRY_SYSTEMMENU in ('616','618') AND LOG_ENTRY_DATE >= to_date('01/06/2019', 'dd/mm/yyyy')", sql);
            Assert.Contains("AND LOG_ENTRY_SYSTEMMENU = '616' AND LOG_ENTRY_OPERATOR = 'OPER1' AND LOG_ENTRY_MENUMODULE = 'ATM'", sql);
        }

        [Fact]
        public void BranchMismatchImportWritesAVoucherGroupFollowedByAnotherTypeToTheMaster()
        {
            ldclasslibrary session = LoggedOnSession();
            // The firm name set here is used as the schema prefix of the master table.
            session.gcFirmname = "FIRMA";
            // The rows have two voucher types in sequence, JV then PV, each forming its own group.
            string file = XmlFile(Given.Table(new[] { "vouchtype", "vouchnum", "linenumber", "lgmf_lmfid", "phead_lmfid", "transvoucher", "voucher_no" },
                new object[] { "JV", "1", 1, "L1", "P1", "JV", "JV0001" },
                new object[] { "PV", "2", 1, "L2", "P2", "PV", "PV0002" }), "AUDIT");

            // The save reports success as a bool, and gcErrormessage explains a false.
            Assert.True(new Auditreports.Audit().AuditBranchmismatchsave(file, session), session.gcErrormessage);

            // The master insert must run once per group, so the last group is written too and not
            // dropped.
            OracleRun[] masters = OracleStandIn.Runs.Where(r => r.CommandText == "Insert into FIRMA.ldauditbranchmis(vouchtype,vouchnum)Values(:vtn,:vcn)").ToArray();
            Assert.Equal(2, masters.Length);
            // The first insert binds only the JV group's voucher number.
            Assert.Equal(new[] { "JV0001" }, (string[])masters[0]["vcn"]);
        }

        [Fact]
        public void AutoReconciliationLabelsEachVoucherAndFiltersTheDirectionOnDebitOrCredit()
        {
            // The voucher's label is built from these four fields.
            DataTable entries = Given.Table(new[] { "chequeno", "dummy", "series", "vouchernumber", "voucherinitial", "vrno" },
                new object[] { "000123", 0, "S1", "12", "1-L1", "L1-9" });
            ldclasslibrary session = LoggedOnSession();
            OracleStandIn.Load("from tran311 a", entries);

            // The "Receipts" direction must make the query keep only debit entries.
            DataSet reconciled = new Bankreco.bkreco().Autobankreco("BANK1", session, new DateTime(2019, 6, 3), "Receipts", 0, 0, 0, 0, 0);

            Assert.True(reconciled != null, session.gcErrormessage);
            // The four fields are joined with '/', giving "S1/12/1-L1/L1-9".
            Assert.Equal("S1/12/1-L1/L1-9", reconciled.Tables[0].Rows[0]["series"]);
            Assert.Contains(" and a.Debit > 0 ", OracleStandIn.Runs.Last().CommandText);
            // A fresh session and a fresh load run the same job with a null direction. It must
            // still return a table.
            session = LoggedOnSession();
            OracleStandIn.Load("from tran311 a", entries);
            Assert.True(new Bankreco.bkreco().Autobankreco("BANK1", session, new DateTime(2019, 6, 3), null, 0, 0, 0, 0, 0) != null, session.gcErrormessage);
        }

        [Fact]
        public void MarginPledgeRegisterListsTheSoldPledgesOfTheChosenScripsClientsAndBranch()
        {
            ldclasslibrary session = LoggedOnSession();
            // The bound branch below is B01, not this raw id, so the job maps the id to a code
            // before binding it.
            session.gcBranchid = "2001";
            OracleStandIn.Load("from conts2day.pledgereceipt_log@rlnksett", Given.Table(new[] { "ord", "party_code", "quantity" },
                new object[] { "1", "C1", 100m }, new object[] { "2", "C1", 100m }));

            // The comma list "EQ,BE" and the client list are split into separate bind parameters.
            DataTable register = new commonregister.Register().getMarginPledgeregister(1, session, new DateTime(2019, 6, 1), new DateTime(2019, 6, 3),
                "EQ,BE", "C1", false, " sold ");

            Assert.True(register != null, session.gcErrormessage);
            // On success, gcErrormessage reports the record count.
            Assert.Equal("Total Number of Records : 2", session.gcErrormessage);
            OracleRun query = OracleStandIn.Runs.Single();
            // Bind names carry one running index across all parameters: firmnumber0, branchcode1,
            // scrip2, scrip3, client4.
            Assert.Contains(" and series in (:scrip2,:scrip3) and party_code1 in (:client4) and ref_flag = 'OS'  and l.subbroker = :branchcode1", query.CommandText);
            // Dates go into the SQL text as dd-Mon-yyyy literals with an inclusive between.
            Assert.Contains(" and celldate between '01-Jun-2019' and '03-Jun-2019'", query.CommandText);
            Assert.Equal(new object[] { "FIRM01", "B01", "EQ", "BE", "C1" },
                new[] { "firmnumber0", "branchcode1", "scrip2", "scrip3", "client4" }.Select(p => query[p]));
            // The connection must be closed once the register is built.
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);
        }

        [Fact]
        public void MarginPledgeRegisterOfASubHeadOfficeKeepsToItsSubBranches()
        {
            ldclasslibrary session = LoggedOnSession();
            session.gcBranchid = "2001";
            // With the sub-head-office flag set, the listed sub-branches replace the single branch
            // equality with an in-list.
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B01", "B02" };

            Assert.NotNull(new commonregister.Register().getMarginPledgeregister(1, session, new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), "", "", false, " sold "));

            OracleRun query = OracleStandIn.Runs.Single();
            // Each sub-branch gets its own numbered bind name, starting at 1.
            Assert.Contains("ref_flag = 'OS'  and l.subbroker in (  :subbranch1 , :subbranch2 ) ", query.CommandText);
            Assert.Equal(new object[] { "B01", "B02" }, new[] { "subbranch1", "subbranch2" }.Select(p => query[p]));
        }

        [Fact]
        public void DeliveryTurnoverReadsTheBranchsTradesOfThePeriodWithTheirCommission()
        {
            ldclasslibrary session = LoggedOnSession();
            session.gcBranchid = "B01";
            // The branch code contains a quote. It must appear doubled in the SQL, and it is this
            // code, not gcBranchid, that filters the query.
            session.gcBranchcode = "B'1";
            OracleStandIn.Load("from DRABEREN_DELTURNOVER_V1 a", Given.Table(new[] { "CLTCODE", "TRXAMT", "COMMAMT" },
                new object[] { "C001", 10000m, 25m }, new object[] { "C002", 4000m, 10m }));

            DataTable turnover = new brokerage.brokqry().getCommdelturnover(new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), session, 1);

            Assert.True(turnover != null, session.gcErrormessage);
            // Commission values come back in load order as decimals.
            Assert.Equal(new[] { 25m, 10m }, turnover.Rows.Cast<DataRow>().Select(r => (decimal)r["COMMAMT"]));
            string sql = OracleStandIn.Runs.Single().CommandText;
            Assert.Contains("where a.FIRMNumber = 'FIRM01' and a3.FIRMNUMBER = a.FIRMNUMBER and a3.acctno = a.CLTCODE and z.ACCTTYPE(+) = a3.CLTCODEACCTTYPE  and a.BRANCHID = 'B''1'", sql);
            // Both ends of the period are inclusive trade-date bounds.
            Assert.Contains("and TRADEDATE >= to_date('01/06/2019','dd/mm/yyyy')  and TRADEDATE <= to_date('03/06/2019','dd/mm/yyyy')", sql);
        }

        [Fact]
        public void DeliveryTurnoverTakesTheBranchsClosedTradesOfThePeriodOnly()
        {
            ldclasslibrary session = LoggedOnSession();
            // No branch code is set here. The closed-trade part must still carry the branch
            // filter.
            session.gcBranchid = "B01";

            Assert.NotNull(new brokerage.brokqry().getCommdelturnover(new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), session, 1));

            // The text after the closed-turnover table is the closed half of the query. It must
            // repeat the branch and period filters on its own.
            string closed = OracleStandIn.Runs.Single().CommandText.Split(new[] { "from DRABEREN_CLOSE_DELTURNOVER a" }, StringSplitOptions.None)[1];
            Assert.Contains("z.ACCTTYPE(+) = a3.CLTCODEACCTTYPE  and a.BRANCHID = 'B01'  and a.stkcode in", closed);
            Assert.Contains(" and a.TRADEDATE >= to_date('01/06/2019','dd/mm/yyyy')  and a.TRADEDATE <= to_date('03/06/2019','dd/mm/yyyy') ", closed);
        }

        [Fact]
        public void GstTaxExportKeepsTheSaleLinesWrittenBeforeAMissingJournalFile()
        {
            ldclasslibrary session = LoggedOnSession();
            // TempFolder gives an empty folder for the export files.
            string folder = TempFolder();
            string sales = XmlFile(Given.Table(new[] { "invno", "gstin", "invdate", "invvalue", "basicValue", "assessablevalue", "grossvalue", "itemvalue",
                "detothchargeval", "cenvalue", "statevalue", "ugstvalue", "igstvalue", "cessvalue", "othervalue", "vouno" },
                new object[] { "INV1", "GST1", new DateTime(2019, 6, 3), 1180m, 0m, 0m, 0m, 1000m, 50m, 45m, 45m, 0m, 0m, 0m, 0m, "V1" }), "sales");

            // The journal path points at a file that is never created, so the job returns null.
            // The sale file has already been written by then.
            Assert.Null(new brokerage.brokqry().Gsttaxexport(session, sales, out string saleFile, folder, 1, Path.Combine(folder, "journal.xml"),
                Path.Combine(folder, "b2c.xml"), out string b2cFile));

            // The sale file's name carries today's date as yyyyMMdd, so the test reads back
            // today's file.
            Assert.Equal(new[] { "bill_no|bill_date|invoice_amount|invoice_no|invoice_value|bill_type", "INV1|GST1|2019-06-03|1140|V1|1180|1050|" },
                File.ReadAllLines(Path.Combine(folder, "LS_OUT_SALE_" + DateTime.Now.ToString("yyyyMMdd") + ".txt")));
        }

        [Fact]
        public void PoaDividendAllocationWorksOutEachHoldersNetDividendAndTaxAtTheRate()
        {
            ldclasslibrary session = LoggedOnSession();
            // The loaded rows give the table the job returns for two holders.
            OracleStandIn.Load("From ActHolders A, GenLedger B", Given.Table(new[] { "ACCOUNT_NUMBER", "R_BAL", "NETDIV" },
                new object[] { "A1", 100m, 250m }, new object[] { "A2", 40m, 100m }));

            // The rate 2.5 is written into the SQL as a literal, not bound.
            DataTable allocation = new CorporateBenefits.DividendAllocation().getPoaDivAllocation(session, "INFY", new DateTime(2019, 5, 31), 2.5, new DateTime(2019, 6, 3));

            Assert.True(allocation != null, session.gcErrormessage);
            Assert.Equal("Datatable Successfully built with rows 2", session.gcErrormessage);
            OracleRun query = OracleStandIn.Runs.Single();
            // The net dividend is rate times shares owned, and tax is that net dividend times
            // A.Pers_Optfld_3 divided by 100.
            Assert.Contains("(2.5 * Shrs_Owned_Bal) Netdiv, NULL Netdiv_2, ((2.5 * Shrs_Owned_Bal) * A.Pers_Optfld_3 / 100) Tax_Amt ", query.CommandText);
            Assert.Contains("And Z.Effective_Date <= To_Date('2019-06-03', 'YYYY-MM-DD') ", query.CommandText);
            // Firm and scrip are bound twice, once for the outer query and once for the sub-query.
            Assert.Equal(new object[] { "FIRM01", "INFY", "FIRM01", "INFY" }, new[] { "firmnumber", "scripcode", "subfirmnumber", "subscripcode" }.Select(p => query[p]));
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);

            session = LoggedOnSession();
            // With no rows read, the job returns null and sets the "No Data" message.
            Assert.Null(new CorporateBenefits.DividendAllocation().getPoaDivAllocation(session, "INFY", DateTime.Today, 2.5, DateTime.Today));
            Assert.Equal("No Data to build correct allocation information }", session.gcErrormessage);
        }

        // A server whose culture writes decimals with a comma still sends the rate per share to
        // the database with a point.
        [Fact]
        public void DividendAllocationsWriteTheRatePerShareWithAPointUnderAnyCulture()
        {
            string poa, beneficiary;
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes 2.5 as "2,5", which would break the SQL if the rate were formatted with
            // the current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Each job gets its own session.
                new CorporateBenefits.DividendAllocation().getPoaDivAllocation(LoggedOnSession(), "INFY", new DateTime(2019, 5, 31), 2.5, new DateTime(2019, 6, 3));
                poa = OracleStandIn.Runs.Single().CommandText;
                new CorporateBenefits.DividendAllocation().getBeneficiaryDivAllocation(LoggedOnSession(), "INFY", new DateTime(2019, 5, 31), 2.5, 0, "", false, 0);
                beneficiary = OracleStandIn.Runs.Single().CommandText;
            }
            finally
            {
                // The caller's culture is restored in finally, so a failure here cannot leave
                // later tests under de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Contains("(2.5 * Shrs_Owned_Bal) Netdiv, NULL Netdiv_2, ((2.5 * Shrs_Owned_Bal) * A.Pers_Optfld_3 / 100) Tax_Amt ", poa);
            // A fractional part between .001 and .4999 adds .4999 before Round. For example, 6.3
            // becomes 6.7999 and rounds to 7, while 7.5 is left alone and rounds to 8.
            Assert.Contains("Round(((2.5*SHARE_QTY)+(case when MOD((2.5*SHARE_QTY), 1) BETWEEN .001 And .4999 then .4999 else 0 end))) AS DIV_AMT,", beneficiary);
            Assert.DoesNotContain("2,5", beneficiary);
        }

        [Fact]
        public void ClientMtfStockMovementListsTheChosenClientsOfTheBranchMovedInThePeriod()
        {
            ldclasslibrary session = LoggedOnSession();
            // The star-prefixed id still yields branch code B01 in the query below.
            session.gcBranchid = "*B1";
            OracleStandIn.Load("FROM DOREMI.DORMEI_CLIENT firsticareclients", Given.Table(new[] { "CLIENTCODE", "CLIENT_NAME" },
                new object[] { "C1", "ASHA" }, new object[] { "C2", "RAVI" }));

            // The quoted client list is split into one bind parameter per client.
            DataTable moved = new beneficiarytoclient.bentoclient().getClientmtfstockmovement(new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), 1, session, "'C1','C2'");

            Assert.True(moved != null, session.gcErrormessage);
            Assert.Equal("Change Details - Total Records:2", session.gcErrormessage);
            OracleRun query = OracleStandIn.Runs.Single();
            // Dates are compared as full timestamps using a YYYY-MM-DD HH:MI:SS mask.
            Assert.Contains("where firsticareclients.firmnumber ='FIRM01' and to_date(subbranchclients.mtfdate,'YYYY-MM-DD HH:MI:SS')  >= to_date('2019-06-01 00:00:00'", query.CommandText);
            Assert.Contains(" and branchcode = 'B01' and firsticareclients.clientid in (:clientid0,:clientid1) order by firsticareclients.clientid", query.CommandText);
            Assert.Equal("C1", query["clientid0"]);
            Assert.Equal("C2", query["clientid1"]);
        }

        [Fact]
        public void ClientMtfStockMovementOfASubHeadOfficeClosesItsBranchAndFamilyLists()
        {
            ldclasslibrary session = LoggedOnSession();
            session.gcBranchid = "*B1";
            // Setting both the sub-head-office and the family filter makes the job emit two
            // in-lists.
            session.gnSubho = 1;
            session.gaSubbranchho = new[] { "B01", "B02" };
            session.gnFamilyfilter = 1;
            session.gaSubbranchcode = new[] { "F1", "F2" };

            Assert.NotNull(new beneficiarytoclient.bentoclient().getClientmtfstockmovement(new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), 1, session, ""));
            // Each family code is prefixed with 'FIN' by concatenation, and both lists close
            // before "order by".
            Assert.Contains(" in ('B01' ,'B02')and branchcode in ('FIN'|| 'F1' ,'FIN'|| 'F2') order by", OracleStandIn.Runs.Single().CommandText);
        }

        [Fact]
        public void DigitalDocumentListMarksTheBranchesWhoseHardCopyFolderIsThere()
        {
            ldclasslibrary session = LoggedOnSession();
            string folder = TempFolder();
            // Only B01 gets the hard-copy folder under the given root, so B02 is expected to show
            // No.
            Directory.CreateDirectory(Path.Combine(folder, "Hard_Copy_CMR", "B01"));
            OracleStandIn.Load("from agtsdigital_transport a", Given.Table(new[] { "head_branch", "branchname", "DAP_Links", "mca", "DP_REGRATI_NO", "isprocessed", "mseatsemail", "nselocation" },
                new object[] { "B01", "CITY", "L1", "M1", "D1", 0m, "b01@firm", "MUM" }, new object[] { "B02", "TOWN", "L2", "M2", "D2", 0m, "b02@firm", "DEL" }));
            // The log is an empty text table, so the document list is built entirely from the
            // transport rows.
            OracleStandIn.Load("from digital_document_log", Given.TextTable(new[] { "Firm_Number", "Financial_Year", "head_branch", "BranchName", "Document_Type",
                "Statementperiod", "Accountheadcode", "Accountheadname", "annualturnover", "File_Path", "mbranchaddress", "mregaddress", "DAP_Links", "mca_no",
                "DP_REGRATI_NO", "AG_ID", "Isprocessed", "email", "nselocation", "Fileexists" }));

            // The folder is passed last, and the job looks for hard copies under it.
            DataTable documents = new jalletro.Sebienreport().Agtsdigitalclifilter(1, "", 1, "", 0, 0, new DateTime(2019, 6, 1), new DateTime(2019, 6, 3), 0,
                1, 1, "", "", "", 0, "", "", false, "", 1, 0, new DateTime(2019, 6, 3), "", session, "", "", null, 0, "", "", "", "", "", "", folder);

            Assert.True(documents != null, session.gcErrormessage);
            // Fileexists is Yes only for the branch whose folder exists.
            Assert.Equal(new[] { "B01:Yes", "B02:No" }, documents.Rows.Cast<DataRow>().Select(r => r["head_branch"] + ":" + r["Fileexists"]));
        }

        [Fact]
        public void DebtorCreditorBalanceOfABranchUserKeepsTheTransactionsToItsBranch()
        {
            ldclasslibrary session = LoggedOnSession();
            // The leading character of the id is dropped from the branch filter, which binds
            // 'B01'.
            session.gcBranchid = "1B01";

            Assert.NotNull(new jalletro.Sebienreport().DebtorCreditorLedgerbalance(new DateTime(2019, 6, 3), session, 1, 6, 0));

            // The part before the first "union " is the transaction query, and it alone is checked
            // here.
            string transactions = OracleStandIn.Runs.Single().CommandText.Split(new[] { "union " }, StringSplitOptions.None)[0];
            Assert.Contains("FROM SEBIEN_REPORT_TRANSDATA A,", transactions);
            // The customer types are listed in this exact order inside the IN clause.
            Assert.Contains("AND CUSTOMERTYPECODE IN (1,2,3,4,6,5) ", transactions);
            Assert.Contains("AND A.BRANCHCODE='B01' ", transactions);
        }

        // The fund report for proprietary purposes, on its first angle, keeps a branch user to
        // the holdings of that branch.
        [Fact]
        public void FundsForProprietaryPurposeOfABranchUserKeepsToItsBranch()
        {
            ldclasslibrary session = LoggedOnSession();
            // As with the debtor report, the leading character of the id is dropped, and the
            // filter reads 'B01'.
            session.gcBranchid = "8B01";

            Assert.NotNull(new jalletro.Sebienreport().FundsforProppurpose(new DateTime(2019, 6, 3), 0, session, 1, 0, 0, 0, 0, 0));

            Assert.Contains("branch.BRANCH='B01'", OracleStandIn.Runs.Single().CommandText);
        }
    }
}
