/*
 * Tests of the audit report screens: each test loads the rows OracleStandIn answers for a command,
 * calls the screen as a client would, unpacks the returned clsZipFile and checks both the typed
 * values and the command or procedure parameters recorded in OracleStandIn.Runs. Given.Prepare
 * starts every test, so the runs and answers checked are only that test's own. The class is in the
 * "OracleStandIn" collection, so xUnit runs it one test at a time with the other classes sharing
 * that collection. This matters because loaded answers and recorded runs are shared state.
 */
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
    /// <summary>The audit reports: cheque returns, the audit journal and the transaction audit, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class AuditReportTests
    {
        /// <summary>
        /// Builds a user for firm 1001 by default. Its firm number is the value the cheque-return
        /// tests expect to see in the query's CFIRMNO filter.
        /// </summary>
        private static modUser UserOfFirm(string firm = "1001")
        {
            return new modUser { FirmNumber = firm, FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        // Asked for one client's cheque-return changes, the screen reads the firm's audit view for
        // that client only (quotes doubled) and returns the old and new values of each change.
        [Fact]
        public void ChequeReturnAuditReadsTheClientsChanges()
        {
            Given.Prepare();
            DataTable rows = new DataTable();
            rows.Columns.Add("CCLIENTCODE", typeof(string));
            rows.Columns.Add("CCHEQUENO", typeof(string));
            rows.Columns.Add("COLDREASON", typeof(string));
            rows.Columns.Add("CNEWREASON", typeof(string));
            rows.Columns.Add("NVOUCHERAMOUNT", typeof(double));
            // The client code carries an apostrophe so the test can see it doubled inside the SQL
            // literal.
            rows.Rows.Add("O'NEIL", "004512", "FUNDS INSUFFICIENT", "SIGNATURE DIFFERS", 2500.75d);
            OracleStandIn.Load("from VIEW_CHQRET_AUDIT_DETAILS", rows);

            // SelecnStatus 2 picks the search by client code; the other tests use 3 for the cheque
            // number and 1 for the date range.
            clsZipFile zip = new bllChqRetAuditDetails(UserOfFirm()).getChqRetAuditDetails(new modChqRetDetailsparam { SelecnStatus = 2, ClCode = "O'NEIL" });

            modChqRetAuditDetails change = Assert.Single(Given.Unpack<modChqRetAuditDetails>(zip, 0));
            Assert.Equal("004512", change.CCHEQUENO);
            Assert.Equal("FUNDS INSUFFICIENT", change.COLDREASON);
            Assert.Equal("SIGNATURE DIFFERS", change.CNEWREASON);
            Assert.Equal(2500.75d, change.NVOUCHERAMOUNT);
            OracleRun query = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("VIEW_CHQRET_AUDIT_DETAILS"));
            // The firm and client filters are read straight from the command text, so these checks
            // depend on the exact spacing and case the screen writes.
            Assert.Contains("where CFIRMNO = 1001", query.CommandText);
            Assert.Contains("AND CCLIENTCODE = 'O''NEIL'", query.CommandText);
        }

        // A cheque number search that finds nothing is reported as an error, not as an empty list.
        [Fact]
        public void ChequeReturnAuditWithNoRowsIsAnError()
        {
            Given.Prepare();

            // No rows are loaded for the view, so the query returns an empty table and the screen
            // must throw rather than return an empty zip.
            Exception error = Assert.Throws<Exception>(() => new bllChqRetAuditDetails(UserOfFirm()).getChqRetAuditDetails(new modChqRetDetailsparam { SelecnStatus = 3, ChqNo = "778899" }));

            Assert.Equal("Audit Details Not Found.", error.Message);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("AND CCHEQUENO = '778899'"));
        }

        // A search by modification date takes in the whole of its last day: the upper bound is the
        // start of the day after it.
        [Fact]
        public void ChequeReturnAuditByDateTakesInTheWholeLastDay()
        {
            Given.Prepare();
            DataTable rows = new DataTable();
            rows.Columns.Add("CCLIENTCODE", typeof(string));
            rows.Columns.Add("DMODDATE", typeof(DateTime));
            rows.Columns.Add("NVOUCHERAMOUNT", typeof(double));
            rows.Rows.Add("C1001", new DateTime(2026, 4, 30, 15, 20, 0), 1200d);
            OracleStandIn.Load("from VIEW_CHQRET_AUDIT_DETAILS", rows);

            // A month's range: the ToDate is the month's last day, and the check below expects the
            // next day as an exclusive bound, so a row modified during the afternoon of that last
            // day still falls inside it.
            new bllChqRetAuditDetails(UserOfFirm()).getChqRetAuditDetails(new modChqRetDetailsparam { SelecnStatus = 1, FromDate = "2026-04-01", ToDate = "2026-04-30" });

            OracleRun query = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("VIEW_CHQRET_AUDIT_DETAILS"));
            // Both bounds are formatted with the dd-MMM-yyyy pattern under the current culture,
            // the same way the screen is expected to quote them.
            Assert.Contains("AND DMODDATE >= '" + new DateTime(2026, 4, 1).ToString("dd-MMM-yyyy") + "'", query.CommandText);
            Assert.Contains("AND DMODDATE < '" + new DateTime(2026, 5, 1).ToString("dd-MMM-yyyy") + "'", query.CommandText);
        }

        // The audit journal's added entries come back typed: amounts as decimals, dates as dates,
        // a missing user as "" and a missing amount as 0.
        [Fact]
        public void AuditJournalListsTheAddedEntries()
        {
            Given.Prepare();
            DataTable rows = new DataTable();
            rows.Columns.Add("Entryno", typeof(int));
            foreach (string column in new[] { "Voucher", "AccountCode", "AccountTitle", "AddedBy", "ModifiedBy", "EntryDescription", "VoucherDescription" })
                rows.Columns.Add(column, typeof(string));
            rows.Columns.Add("Debit", typeof(decimal));
            rows.Columns.Add("Credit", typeof(decimal));
            foreach (string column in new[] { "EntryDate", "AddedOn", "ModifiedOn" })
                rows.Columns.Add(column, typeof(DateTime));
            // The AddedBy and Credit cells are DBNull, so the test can check that null converts to
            // "" for text and to 0 for a decimal.
            rows.Rows.Add(7, "JV0007", "C1001", "RAVI TRADERS", DBNull.Value, "", "BILL", "JOURNAL", 1500.50m, DBNull.Value, new DateTime(2026, 4, 2), new DateTime(2026, 4, 2, 10, 30, 0), DBNull.Value);
            OracleStandIn.Load("getAuditJournal", rows);

            // Only the final "Add" argument is checked among the filters; the screen passes it to
            // getAuditJournal as tcOperation.
            clsZipFile zip = new bllAuditAcGeneralDtls(UserOfFirm()).getAuditJournal(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, " ", 0, "", "", 0, 0, "Add");

            AuditJourAddSC entry = Assert.Single(Given.Unpack<AuditJourAddSC>(zip, 0));
            Assert.Equal(7, entry.Entryno);
            Assert.Equal("C1001", entry.AccountCode);
            Assert.Equal(1500.50m, entry.Debit);
            // Credit was DBNull in the loaded row, so 0m shows the null-to-zero conversion.
            Assert.Equal(0m, entry.Credit);
            Assert.Equal(new DateTime(2026, 4, 2), entry.EntryDate);
            Assert.Equal("", entry.AddedBy);
            OracleRun call = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("getAuditJournal"));
            Assert.Equal("Add", Convert.ToString(call["tcOperation"]));
        }

        // The transaction audit report runs getAuditTransaction with the screen's filters and
        // lists each changed trade's old and new values; no rows is an error for the screen.
        [Fact]
        public void TransactionAuditListsOldAndNewValuesOfEachChangedTrade()
        {
            Given.Prepare();
            // TextTable holds every value as text, so the conversion of "150" to 150d in
            // NNEWQUANTITY is done by the screen.
            OracleStandIn.Load("getAuditTransaction", Given.TextTable(
                new[] { AuditTransationKeys.Clmn_Excheng_Code, AuditTransationKeys.Clmn_Book_Code, AuditTransationKeys.Clmn_Old_Client_Code, AuditTransationKeys.Clmn_New_Client_Code, AuditTransationKeys.Clmn_New_Qty, AuditTransationKeys.Clmn_Moddate },
                new object[] { "NSE", "RL", "C001", "C002", "150", "2026-04-07" }));

            clsZipFile zip = new bllAuditBranchMaster(Given.User()).getAuditTransactionChanges(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, "C001", 0, 1, "NSE", "RL", "", "Modify");

            modAuditTransactionChanges change = Given.UnpackAs<List<modAuditTransactionChanges>>(zip).Single();
            Assert.Equal("NSE", change.CEXCHCODE);
            Assert.Equal("RL", change.CBOOKTYPECODE);
            Assert.Equal("C001", change.COLDCLIENTCODE);
            Assert.Equal("C002", change.CNEWCLIENTCODE);
            Assert.Equal(150d, change.NNEWQUANTITY);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getAuditTransaction");
            // The client filter passed to the screen comes back as tcAccountFilter and the last
            // argument as tcOperation.
            Assert.Equal("C001", run["tcAccountFilter"]);
            Assert.Equal("Modify", run["tcOperation"]);

            // Clear drops the loaded answer, so the second call gets no rows and must raise the
            // screen's "No data to display." error.
            OracleStandIn.Clear();
            Exception none = Assert.Throws<Exception>(() => new bllAuditBranchMaster(Given.User()).getAuditTransactionChanges(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, "", 0, 1, "", "", "", ""));
            Assert.Equal("No data to display.", none.Message);
        }

        // The state audit reads the states and their stamp duty slabs in one call and hands them
        // back as two lists, the states first.
        [Fact]
        public void StateAuditListsTheStatesAndTheirStampDutySlabs()
        {
            Given.Prepare();
            // One command is answered with two tables: the states first, then the stamp duty slabs
            // keyed by state code. They come back as zip parts 0 and 1 in that order.
            OracleStandIn.Load("getAuditStateDetails",
                Given.Table(new[] { "NStateNo", "CstateCode", "CStateName" }, new object[] { 27, "MH", "MAHARASHTRA" }),
                Given.Table(new[] { "cStatecode", "NMinAmt", "NMaxAmt", "NStampAmt", "NStampAmtPer", "NStampMinAmt", "NStampMaxAmt" },
                    new object[] { "MH", 0m, 100000m, 0m, 0.015m, 1m, 1500m }));

            clsZipFile zip = new bllAuditAcGeneralDtls(Given.User()).getAuditStateDtls(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "");

            AuditStateLookupSC state = Assert.Single(Given.Unpack<AuditStateLookupSC>(zip, 0));
            Assert.Equal(27, state.Nstateno);
            Assert.Equal("MAHARASHTRA", state.Cstatename);
            AuditStateStampDutySC slab = Assert.Single(Given.Unpack<AuditStateStampDutySC>(zip, 1));
            Assert.Equal("MH", slab.Cstatecode);
            Assert.Equal(0.015m, slab.Nstampamtper);
            Assert.Equal(1500m, slab.Nstampmaxamt);
            // The empty account filter reaches getAuditStateDetails as tcAccountcode unchanged.
            Assert.Equal("", OracleStandIn.Runs.Single(r => r.CommandText == "getAuditStateDetails")["tcAccountcode"]);
        }

        /// <summary>
        /// The branch request audit compares each old value with its new counterpart. Only the
        /// client name is changed here, so only its flag is expected to be set.
        /// </summary>
        [Fact]
        public void BranchRequestAuditFlagsTheChangedClientName()
        {
            Given.Prepare();
            string[] columns = ("CReqFormNo,CClientCode,ccheckoutstatus,CNewCheck,CCheckOutEmp,CNewCheckEmp,cmachineip,CNewCheckMac,CSignStatus,CNewSignStatus,CSignCehckEmp," +
                "CNewSignCheckEmp,CSignCehckMac,CNewSignCheckMac,CClientName,CNewclientName,CAccountType,CNewAccountType,CImageCeckEmp,CNewImageCheckEmp,CImageCehckMac," +
                "CNewImageCheckMac,CRealisationStautus,CNewRealisationStatus,CVoucherName,CNewVoucherName,CRejectReasonName,CNewRejectReasonName,CBookTypeName," +
                "CNewBookTypeName,COperatorName,CNewOperatorName,CAccountTypeName,CNewAccountTypeName,CSettlementName,CNewSettlementName,CInstActionName," +
                "CNewInstActionName,CSpeacialIndName,CNewSpcialIndName,CIndicatorFundRecdON,CNewIndicatorFundRecdOn,CFundRecdDate,CNewFundsRecdDate,CStatusName," +
                "CNewStatusName,CSendMode,CNewSendMode,CReqSendModePath,CNewRequestSendModePath,CSignImage,CnewSignImage,CBankBranch,CNewBankBranch,CMasterBankName," +
                "CNewMasterBankName,CBankName,CNewBankName,CBenfaryAc,CNewBankBenfaryAc,CAlterCCNo,CNewAlterCCNo,CNPAccno,CNewNPAccNo,CShowPRn,CNewShowPrn,NoOfCopies," +
                "NNEWNOOFCOPIES,CCITY,CNEWCITY,NPINCODE,NNEWPINCODE,CState,CNEWSTATE,CCOUNTRY,CNEWCOUNTRY,CMODULE,CINTERNALACTION,DMODDATE,CLASTMODIFIEDBY,CMACHINEIP").Split(',');
            // Columns are typed by name: any with "Recd" in it, and DMODDATE, are dates; those
            // starting with N are doubles; the rest are strings. For example,
            // CNewIndicatorFundRecdOn becomes a date and NoOfCopies a double.
            Func<string, bool> date = c => c.Contains("Recd") || c == "DMODDATE";
            Func<string, bool> number = c => c.StartsWith("N");
            DataTable audit = new DataTable();
            foreach (string column in columns)
                audit.Columns.Add(column, date(column) ? typeof(DateTime) : number(column) ? typeof(double) : typeof(string));
            // Every cell starts at its type's default, so each old and new pair is equal except
            // for the values set just below.
            audit.Rows.Add(columns.Select(c => date(c) ? (object)new DateTime(2026, 4, 1) : number(c) ? (object)0d : "").ToArray());
            audit.Rows[0]["CClientCode"] = "C1";
            audit.Rows[0]["CClientName"] = "Rao";
            audit.Rows[0]["CNewclientName"] = "Rao & Sons";
            OracleStandIn.Load("AuditBranch", audit);

            getAuditBranchMaster line = Given.Unpack<getAuditBranchMaster>(
                new bllAuditBranchMaster(Given.User()).getAuditBranchMaster(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "", 1)).Single();

            // Str2, Str15 and Str16 carry the client code and the old and new client names in the
            // order of the loaded columns.
            Assert.Equal("C1", line.Str2);
            Assert.Equal("Rao", line.Str15);
            Assert.Equal("Rao & Sons", line.Str16);
            // ConverterValue7 is 1 because the names differ. ConverterValue8 stays 0, since every
            // pair after the name pair still holds equal default values.
            Assert.Equal(1, line.ConverterValue7);
            Assert.Equal(0, line.ConverterValue8);
        }
    }
}
