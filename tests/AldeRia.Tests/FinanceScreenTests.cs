/*
 * Runs the finance screens' data and business classes against OracleStandIn. Each test empties or
 * prepares OracleStandIn, loads the rows or output values a command should return, and calls one
 * screen method. It then checks the result and the commands recorded in OracleStandIn.Runs, with
 * their parameters. Single and DoesNotContain count every run since the last Clear, so each test
 * must start empty. The collection attribute keeps these tests from running in parallel with
 * others in the same collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using DAL;
using DAL.SystemSupport.ExportData;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The finance screens: statements, ledger exports, vouchers, receipts, balances and cheque listings over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class FinanceScreenTests
    {
        /// <summary>
        /// Builds a table with one column and one row per value, in order. The column takes the
        /// default string type, so every value is stored as text. With no values the table has the
        /// column but no rows.
        /// </summary>
        private static DataTable Column(string column, params object[] values)
        {
            DataTable table = new DataTable();
            table.Columns.Add(column);
            foreach (object value in values)
                table.Rows.Add(value);
            return table;
        }

        /// <summary>
        /// A clerk of firm 1001 in year 2026. CompanyUserOfFirm is the same user with a firm number
        /// chosen by the test, which the file-naming test depends on.
        /// </summary>
        private static modUser CompanyUser()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        private static modUser CompanyUserOfFirm(string firm)
        {
            return new modUser { FirmNumber = firm, FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        private static string NewDir()
        {
            // Names a unique folder under the temp path that does not exist yet. It ends in a
            // separator, so a file name can be appended directly; the firm-three test checks that
            // the screen creates it.
            return Path.Combine(Path.GetTempPath(), "finstatement" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        }

        private static FinanceFilterCriteria Criteria()
        {
            // Covers 1 April to 30 June 2026, sorted by client code, on exchange NSE with
            // particular-exchange flag 1. The file-name and filter tests trace these values into
            // their expected results.
            return new FinanceFilterCriteria { StartDate = new DateTime(2026, 4, 1), EndDate = new DateTime(2026, 6, 30), SortingBy = "Client Code", tnParticularExchange = 1, ExchangeName = "NSE" };
        }

        /// <summary>
        /// With nothing loaded the NBFC ledger stock query returns no rows. The method reports this
        /// by throwing a plain Exception whose message carries No Records Found, not by returning
        /// an empty table.
        /// </summary>
        [Fact]
        public void NbfcLedgerStockWithNoRowsFailsWithItsMessage()
        {
            OracleStandIn.Clear();

            Exception error = Assert.Throws<Exception>(() => new dalDebitCreditNote(Given.User()).NBFCLedgerStock(new ModBankSumParamSC
            {
                tcFormName = "fmNBFCsLedgerStock", tdTransaction = "31/03/2026", tdFinancialupto = "31/03/2026",
                tcSecurityFirmnumber = "1001", tcNbfcFirmnumber = "2001", tcIncludeMarginaccount = "1", tcClearbalance = "0"
            }));

            Assert.Contains("No Records Found", error.Message);
        }

        /// <summary>
        /// Option DSR must run only the journal voucher query and return its rows. An unrecognised
        /// option runs none of the three export queries and gives an empty table, not null.
        /// </summary>
        [Fact]
        public void EdelweissJournalOptionRunsTheJournalExportOnlyAndAnUnknownOptionRunsNone()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("getJournalvoucher", Column("cvoucherno", "J1"));

            DataTable journal = new dalEdelweiss(Given.User()).DalGetData(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "DSR");

            Assert.Equal("J1", journal.Rows[0]["cvoucherno"]);
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getJournalvoucher");
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "getcashbankdetails");

            // Clearing again drops the first call's recorded runs, so the assertions below see
            // only the unknown option's commands.
            OracleStandIn.Clear();
            DataTable none = new dalEdelweiss(Given.User()).DalGetData(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "XYZ");

            Assert.Equal(0, none.Rows.Count);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "getJournalvoucher" || r.CommandText == "getcashbankdetails" || r.CommandText == "getFinancialstatement");
        }

        /// <summary>
        /// The FtFurtherMTFPosition form name selects a different position procedure from
        /// Ftmtfposition. Rows are loaded only for that other command, so finding them in the first
        /// returned table proves the route; the exchange reaches it as tcExchangecode.
        /// </summary>
        [Fact]
        public void FurtherMtfPositionGoesToTheRupeeServicesExportNotTheFtOne()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("Brilarixmtfposition", Column("cclientcode", "C01"));

            DataSet positions = new dalFTPositionExport(Given.User()).FtMTFPosition("FtFurtherMTFPosition", "out/", "pos.txt", 1,
                new DateTime(2026, 4, 30), "V2", 0, 0, 0, 0, "NSE", "CM", "N", 0, 0, 0, 0, 1);

            Assert.Equal("C01", positions.Tables[0].Rows[0]["cclientcode"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "Brilarixmtfposition");
            Assert.Equal("NSE", run["tcExchangecode"]);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "Ftmtfposition");
        }

        // An uploaded bundle name that leads out of the download folder is refused before any
        // file is read, and the caller gets only the message.
        [Fact]
        public void ExportRefusesAFileNameOutsideTheDownloadFolder()
        {
            OracleStandIn.Clear();
            int batch;
            DateTime d = new DateTime(2026, 4, 1);
            // The name climbs three folders up, so the refusal must come from the name check
            // itself. The out batch value is never read because the call throws.
            Exception ex = Assert.Throws<Exception>(() => new BLLClientLedger(CompanyUser()).findemexport(d, d, "../../../ledger.obp", "", "", "", "", "", "", "", "NSE", 0, d, d, d, "", 0, 0, 0, false, 0, 0, 0, 0, 0, "", out batch, d, 0, 0, d, 0, 0, 0, 0, d, 0, 0, 0, 0));
            Assert.Equal("Invalid file name.", ex.Message);
        }

        // For firm 3 the file is named after the statement's dates in the report folder, which is
        // made when missing; the screen's sub filter and exchange go to the procedure.
        [Fact]
        public void FirmThreeNamesTheFileAfterTheStatementDates()
        {
            OracleStandIn.Clear();
            string dir = NewDir();
            FinancialGridFilter grid = new FinancialGridFilter { OptionType = "Ledger", strSub = "OOWNCODE = 'C1'", strMain = "X" };

            // The expected path is the folder, then Im_, then the start and end dates as ddMMyy. 1
            // April 2026 gives 010426 and 30 June 2026 gives 300626, so the name is
            // Im_010426300626.txt.
            string name = new bllFinanceScreen(CompanyUserOfFirm("3")).getFinStatmntDatFilesName(Criteria(), grid, dir);

            Assert.Equal(dir + "Im_010426300626.txt", name);
            Assert.True(Directory.Exists(dir));
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "Financedigitalclifilter");
            // With option type Ledger the sub filter, not strMain, is what reaches tcClientFilter,
            // unchanged.
            Assert.Contains(run.Parameters, p => p.ParameterName == "tcClientFilter" && (string)p.Value == "OOWNCODE = 'C1'");
            Assert.Contains(run.Parameters, p => p.ParameterName == "tnParticularExchange" && Convert.ToInt32(p.Value) == 1);
            Assert.Contains(run.Parameters, p => p.ParameterName == "tcExchangeCode" && (string)p.Value == "NSE");
            // A recursive delete removes the folder along with anything the screen wrote into it.
            Directory.Delete(dir, true);
        }

        // With no option type the main filter goes instead, upper-cased, its " IN(" lists turned
        // into "=(".
        [Fact]
        public void WithoutAnOptionTypeTheMainFilterGoesAsAnEquality()
        {
            OracleStandIn.Clear();
            string dir = NewDir();
            FinancialGridFilter grid = new FinancialGridFilter { strSub = "unused", strMain = "oowncode in('c1')" };

            // Only the filter sent to the procedure is checked here, so the returned file name is
            // ignored.
            new bllFinanceScreen(CompanyUserOfFirm("1001")).getFinStatmntDatFilesName(Criteria(), grid, dir);

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "Financedigitalclifilter");
            // Upper-casing turns oowncode in('c1') into OOWNCODE IN('C1'). Replacing " IN(" with
            // "=(" then gives OOWNCODE=('C1'). strSub is not used without an option type.
            Assert.Contains(run.Parameters, p => p.ParameterName == "tcClientFilter" && (string)p.Value == "OOWNCODE=('C1')");
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Flag 1 sends the account to spUpdateFinancialBalance_new together with its user date;
        /// flag 0 sends it to spUpdateFinancialBalance. Each procedure runs once, so Single proves
        /// neither call reached both.
        /// </summary>
        [Fact]
        public void FinancialBalanceRunsTheNewProcedureOnlyWhenAsked()
        {
            OracleStandIn.Clear();

            new DALFinBalance(Given.User()).getFinBal("A100", new DateTime(2026, 4, 1), 1);
            new DALFinBalance(Given.User()).getFinBal("A200", new DateTime(2026, 4, 1), 0);

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "spUpdateFinancialBalance_new");
            Assert.Equal("A100", run["a_icAccCode"]);
            Assert.Equal(new DateTime(2026, 4, 1), run["a_idtUserDate"]);
            Assert.Equal("A200", OracleStandIn.Runs.Single(r => r.CommandText == "spUpdateFinancialBalance")["a_icAccCode"]);
        }

        [Fact]
        public void CashBankImportRefusesAFileAlreadyUploadedElseSucceeds()
        {
            ReciptImportExcParam param = new ReciptImportExcParam { ICFIRMNUMBER = "1001", ICFINANCIALYEAR = "2026", ICIMPORTFILE = "bank.csv" };
            DataTable uploaded = new DataTable();
            uploaded.Columns.Add("FILENAME");
            uploaded.Columns.Add("NEWFILENAME");
            OracleStandIn.Clear();
            // The upload lookup is matched by its FROM LDFILEUPLOAD text. An empty table means the
            // file is new, so the import procedure runs with the file name and the method returns
            // the success status.
            OracleStandIn.Load("FROM LDFILEUPLOAD", uploaded);

            Assert.Equal(M.successstatus.SUCCESS, new dalCashBankLOGreg(Given.User()).ExeProcRecipImport(param, "I"));
            Assert.Equal("bank.csv", OracleStandIn.Runs.Single(r => r.CommandText == "Cospreciptimport")["ICIMPORTFILE"]);

            // Clear also drops loaded tables, so the same table, now holding a row for bank.csv,
            // is loaded again. This time the call returns a refusal naming the NEWFILENAME the
            // earlier upload was stored under.
            uploaded.Rows.Add("bank.csv", "bank_0401.csv");
            OracleStandIn.Clear();
            OracleStandIn.Load("FROM LDFILEUPLOAD", uploaded);

            string refused = new dalCashBankLOGreg(Given.User()).ExeProcRecipImport(param, "I");

            Assert.StartsWith("This file is already imported on bank_0401.csv", refused);
        }

        // The actual settlement of client funds reads the day's balances and totals the bank
        // balances with the beneficiary value, and the creditors with the beneficiary value.
        [Fact]
        public void ActualSettlementTotalsTheDaysBalances()
        {
            Given.Prepare();
            // The command text embeds the day as yyyy-MM-dd, so the 15:30 time passed below must
            // be dropped for the lookup to match. The amounts are given as text and read back as
            // numbers.
            OracleStandIn.Load("exec sp_accbill_GET_TRANS_DTL '2026-04-07'", Given.TextTable(
                new[] { DalConstants.m_ca_NCLRCLIENTBANKBAL, DalConstants.m_ca_NCLRSETTLEBANKBAL, DalConstants.m_ca_NBENVALUE, DalConstants.m_ca_NTOTCREDITORS, DalConstants.m_ca_NTEMPDEPOSITEFUND, DalConstants.m_ca_NTEMPDEPOSITEEXCHANGE },
                new object[] { "1000", "250.5", "100", "400", "30", "20" }));

            clsZipFile zip = new BLLActualsettlementReport(Given.User()).getDateforFundAndSecurity(new DateTime(2026, 4, 7, 15, 30, 0));

            ActualSettlementReportParam day = Given.UnpackAs<ActualSettlementReportParam>(zip);
            // NTOTAL1 is client bank 1000 plus settle bank 250.5 plus beneficiary 100, which is
            // 1350.5. NTOTAL2 is creditors 400 plus beneficiary 100, which is 500. Creditors and
            // temporary fund come back as read.
            Assert.Equal(1350.5, day.NTOTAL1);
            Assert.Equal(500d, day.NTOTAL2);
            Assert.Equal(400d, day.NTOTALCREDITOR);
            Assert.Equal(30d, day.NTEMPDEPOSITEFUND);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "exec sp_accbill_GET_TRANS_DTL '2026-04-07'");
        }

        // The voucher report hands back the vouchers the cash/journal library finds for the
        // chosen range, and writes the option-history entry of the angle chosen.
        [Fact]
        public void VoucherReportReturnsTheVouchersOfTheRange()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("getVoucherdetails", Column("cvoucherno", "JV1", "JV2"));

            string message;
            DataTable vouchers = new BLLDebitCreditNote(Given.User()).getVoucherdetailsRPT(2, "M", "S", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30),
                0, "JV1", "JV9", "", "C01", "C09", "", "", "", out message);

            Assert.Equal("", message);
            // Rows come back in the order the query returned them. The angle, end voucher number
            // and start client code reach the procedure unchanged.
            Assert.Equal(new[] { "JV1", "JV2" }, vouchers.Rows.Cast<DataRow>().Select(r => (string)r["cvoucherno"]));
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getVoucherdetails");
            Assert.Equal(2, Convert.ToInt32(run["tnAngleselection"]));
            Assert.Equal("JV9", run["tcEndvoucherno"]);
            Assert.Equal("C01", run["tcStartclientcode"]);
        }

        // With no voucher in the range, the report gives no table and carries the reason in its
        // out value instead of throwing.
        [Fact]
        public void VoucherReportWithNoVouchersGivesTheReasonInsteadOfATable()
        {
            OracleStandIn.Clear();

            string message;
            DataTable vouchers = new BLLDebitCreditNote(Given.User()).getVoucherdetailsRPT(1, "M", "S", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30),
                1, "", "", "", "", "", "", "", "", out message);

            // An empty result yields null rather than an empty table, so callers must read the
            // message before using the table. The query still ran exactly once.
            Assert.Null(vouchers);
            Assert.StartsWith("Sorry No records were found", message);
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getVoucherdetails");
        }

        // The high/low cheque listing takes a sub-string that is only a print marker as a print
        // request: the marker is stripped before the cash/bank query runs; an empty result ends
        // the request.
        [Fact]
        public void HighLowChequeListingPassesTheSubStringWithoutItsMarker()
        {
            OracleStandIn.Clear();

            string datFile;
            // Nothing is loaded, so the cash/bank query comes back empty and the method throws.
            // The assertions after it show the query ran, and with which parameters.
            Exception error = Assert.Throws<Exception>(() => new BLLDebitCreditNote(Given.User()).getHighLowChequeDtls("CB01", new DateTime(2026, 4, 1),
                new DateTime(2026, 4, 30), 5, "M", "(@#002)", 1, "", "", out datFile));

            Assert.StartsWith("Sorry..No records found", error.Message);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getcashbankdetails");
            // The whole sub-string was the marker, so stripping it leaves an empty string rather
            // than null.
            Assert.Equal("", run["tcSubString"]);
            Assert.Equal("CB01", run["tcCashbankcode"]);
        }

        // The client fund statement runs the fund procedure for the exchange and period, logs
        // the request, and reads the member code off the broker master.
        [Fact]
        public void ClientFundRunsTheFundProcedureAndGivesTheMemberCode()
        {
            Given.Prepare();
            OracleStandIn.Load("MSE_BROKER_MASTER", Given.Table(new[] { "MEMBERCODE" }, new object[] { "M042" }));

            string memberCode, datPath;
            // The period is 1 to 30 April. The end date reaches the fund procedure as P_END_DATE,
            // and the member code comes from the loaded broker master row.
            new BLLClientFundRep(Given.User()).getClientFund("NSE", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 2, "fund", 0, 1, out memberCode, out datPath);

            Assert.Equal("M042", memberCode);
            Assert.EndsWith("ClientFund", datPath);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "up_genclient_fund");
            Assert.Equal("NSE", run["P_EXCHANGE"]);
            Assert.Equal(new DateTime(2026, 4, 30), run["P_END_DATE"]);
            // The log insert is found by OPTIONHISTORY in its text. Its menu parameter begins with
            // the start date as dd/MM/yyyy.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("OPTIONHISTORY") && Convert.ToString(r["menu"]).StartsWith("BillStartDate : 01/04/2026"));
        }

        [Fact]
        public void ReceiptRequestSaveGivesTheReceiptNumberAndMarksChequeImagesPending()
        {
            OracleStandIn.Clear();
            // Two outputs are loaded for the save procedure: errormsg 00 and RecipNo 77. The
            // method returns the receipt number read from RecipNo.
            OracleStandIn.LoadOutput("SP_SETRECEIPTREQUESTINSERTNEW", "errormsg", "00");
            OracleStandIn.LoadOutput("SP_SETRECEIPTREQUESTINSERTNEW", "RecipNo", 77);
            ReceiptRequestEntity request = new ReceiptRequestEntity
            {
                Clientcode = "C001", Tokennumber = 12, Reqcode = 5, Requestdate = new DateTime(2026, 4, 6),
                AmountRequested = 2500, ImageStatus = "A", nUniqAspID = 2215
            };

            int receipt = new dalReceiptRequest(Given.User()).SetReceiptRequest(request);

            Assert.Equal(77, receipt);
            // The command text is trimmed before comparing, so surrounding whitespace does not
            // stop the match.
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText.Trim() == "SP_SETRECEIPTREQUESTINSERTNEW");
            // The request date goes as text in dd/MMM/yyyy form, so 6 April 2026 becomes
            // 06/Apr/2026.
            Assert.Equal("06/Apr/2026", Convert.ToString(save["Trecedt"]));
            Assert.Equal("C001", Convert.ToString(save["Tclicode"]));
            // The request carried image status A, yet P is saved, marking the cheque image
            // pending.
            Assert.Equal("P", Convert.ToString(save["Timgstatus_f"]));
        }

        // A retrieval that finds requests hands them back.
        [Fact]
        public void ReceiptRequestRetrievalHandsBackTheRequestsFound()
        {
            Given.Prepare();
            OracleStandIn.Load("Receiptrequest", Given.Table(new[] { "QTOKENNO", "STATUS" }, new object[] { "T12", "P" }));

            // Status ALL with empty filters returns the loaded rows as they are.
            DataTable found = new dalReceiptRequest(Given.User()).GetReceiptRequest(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "ALL", "", "", "", 0, "", 2215);

            Assert.Equal("T12", Assert.Single(found.Rows.Cast<DataRow>())["QTOKENNO"]);
        }

        // Other requests (status OT) are first closed by one update over the open statuses in
        // the date range.
        [Fact]
        public void ReceiptRequestsAskedForAsOtherAreClosedFirst()
        {
            Given.Prepare();

            // The retrieval's result is not checked here; only the close update it runs first
            // matters.
            new dalReceiptRequest(Given.User()).GetReceiptRequest(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "OT", "", "", "", 0, "", 2215);

            OracleRun close = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("Update NSE_EODFO.tld_receiptwithdrw_td Set status='C'"));
            // The end date 30 April reaches to_date as 30/Apr/2026. The update covers only E
            // records of firm 1001 in the listed open statuses.
            Assert.EndsWith("and to_date('30/Apr/2026', 'dd/MON/yyyy') and record_typ = 'E' and status in ('P','O','H','R','N','L','D','V') and firmno='1001'", close.CommandText.TrimEnd());
        }

        // The screen's branch and product flags (strings in its parameters) reach the budget
        // procedure as numbers, the exchange code with its quotes doubled; each budget line comes
        // back with its account, branch, product and amount.
        [Fact]
        public void BudgetDetailsPassTheFlagsAsNumbersAndListTheBudgets()
        {
            OracleStandIn.Clear();
            // Empty app settings give the budget method no configured values to read.
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            DataTable rows = new DataTable();
            foreach (string column in new[] { "CACCOUNTCODE", "CACCOUNTNAME", "CBRANCHCODE", "CEXCHCODE", "CPRODUCTDESCRIPTION" })
                rows.Columns.Add(column, typeof(string));
            rows.Columns.Add("NPRODUCTCODE", typeof(int));
            rows.Columns.Add("NBUDGETAMOUNT", typeof(double));
            rows.Rows.Add("E1001", "SALARIES", "HO", "NSE", "EQUITY", 3, 125000.5d);
            OracleStandIn.Load("getBudgetDetails", rows);

            // tnEntirebranch "1" and tnEntireproduct "0" are strings here, and the procedure must
            // receive them as 1 and 0. The exchange code NSE'C carries a quote that must be
            // doubled, giving NSE''C in tcValue.
            ModTurnoverSC param = new ModTurnoverSC { tnEntireexchange = 0, tcExchangecode = "NSE'C", tnEntirebranch = "1", tcBranchfilter = "", tnEntireproduct = "0", tcProductfilter = "3" };
            clsZipFile zip = new bllJournalRegister(Given.User()).getBudgetDetails(param);

            // Unpack turns the returned zip back into budget entities. The int and double columns
            // map onto NPRODUCTCODE and NBUDGETAMOUNT without conversion loss.
            ModBudgetSC budget = Assert.Single(Given.Unpack<ModBudgetSC>(zip));
            Assert.Equal("E1001", budget.CACCOUNTCODE);
            Assert.Equal("HO", budget.CBRANCHCODE);
            Assert.Equal(3, budget.NPRODUCTCODE);
            Assert.Equal(125000.5d, budget.NBUDGETAMOUNT);
            OracleRun call = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("getBudgetDetails"));
            Assert.Equal(1, Convert.ToInt32(call["tnEntirebranch"]));
            Assert.Equal(0, Convert.ToInt32(call["tnEntireProduct"]));
            Assert.Equal("NSE''C", Convert.ToString(call["tcValue"]));
        }
    }
}
