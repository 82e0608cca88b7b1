/*
 * Drives BLL screens, each built with a user from Given.User, against OracleStandIn and checks
 * what they ran and returned. Each test starts with Given.Prepare and loads result tables keyed by
 * a fragment of the expected SQL or procedure name. It then calls the screen and either reads the
 * commands recorded in OracleStandIn.Runs or unpacks typed rows from the returned clsZipFile by
 * entry index. Sharing the OracleStandIn collection keeps these tests from running in parallel
 * with the other tests that use the same state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Screens that reach their result through the data layer and session they are built with.</summary>
    [Collection("OracleStandIn")]
    public class ScreenJoinTests
    {
        /// <summary>
        /// No rows are loaded, so the register throws with a zero record count. The test still
        /// checks that the query it built binds the firm through :pFirm.
        /// </summary>
        [Fact]
        public void StockRegisterFiltersByTheSignedInUsersFirm()
        {
            Given.Prepare();
            modUser user = Given.User();
            user.BranchID = "0000";

            List<string> files;
            Exception empty = Assert.Throws<Exception>(() => new bllStockReg(user).StockRegisterData(1, 1, 1, "", "", "", "", "", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, "", 1, "", out files));

            Assert.Equal("Records Returned = 0", empty.Message);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("client_list_debit.firm_Number = ( :pFirm )"));
        }

        [Fact]
        public void CustodianDvpListReadsClientsThenScripsByTheirAngles()
        {
            Given.Prepare();
            OracleStandIn.Load("getClientlisttable", new DataTable());

            // The client list procedure runs twice, once for each of the angle values 1 and 2
            // given as the last two arguments. Because an empty table is loaded, entry 1 of the
            // zip holds no scrips.
            clsZipFile zip = new bllCustodianDVPTradeBreakup(Given.User()).getCustodialClientlisttable("C", "F", 1, 2);

            Assert.Empty(Given.Unpack<Scriplist>(zip, 1));
            Assert.Equal(new object[] { 1, 2 }, OracleStandIn.Runs.Where(r => r.CommandText == "getClientlisttable").Select(r => r["tnAngleselection"]).ToArray());
        }

        [Fact]
        public void MasterFileTransmissionListsTheTransmittedRows()
        {
            Given.Prepare();
            // The remark carries surrounding spaces, so the assertion on OPERATIONNAME shows that
            // it is trimmed. IN_TRANSMITID 7 comes back as SUBCODE.
            OracleStandIn.Load("FROM NETTRF.IC_RDM_MONEYTRANSMIN", Given.Table(new[] { "IN_TRANSMITID", "IN_SERIALNO", "IN_APPLICANTNO", "IC_PANNO", "ID_BALDATE", "IC_REMARK" },
                new object[] { 7m, 1m, 11m, "ABCDE1234F", new DateTime(2026, 4, 1), " SENT " }));

            clsZipFile zip = new bllMasterFileTransmission(Given.User()).GetMasterFileTransmissionUpdate(new MasterFileTransmissionPara { icfirmnumber = "1001", icfinancialyear = "2026", icchecktransmission = "Y" });

            ModMasterFileTransaction row = Given.Unpack<ModMasterFileTransaction>(zip, 0).Single();
            Assert.Equal(7, row.SUBCODE);
            Assert.Equal("SENT", row.OPERATIONNAME);
            Assert.Equal(new DateTime(2026, 4, 1), row.STARTTIME);
        }

        [Fact]
        public void MasterFileTransmissionCommitsTheProcedureRun()
        {
            Given.Prepare();

            new bllMasterFileTransmission(Given.User()).GetMasterFileTransmissionUpdate(new MasterFileTransmissionPara { icfirmnumber = "1001", icfinancialyear = "2026", icchecktransmission = "Y" });

            // With nothing loaded, the update still ends its procedure run with a COMMIT.
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "COMMIT");
        }

        [Fact]
        public void BranchMasterViewMarksSegmentsEndedBeforeToday()
        {
            Given.Prepare();
            // First pass: a one-column table lets the view run so its query text can be captured.
            // The alias at the end of each select-list item then becomes a column name.
            OracleStandIn.Load("from isbrmast ob", Given.Table(new[] { "icbranchcode" }));
            int count;
            new bllBranchMaster(Given.User()).GetBranchMasterView(null, false, "", out count, false, "");
            string sql = OracleStandIn.Runs.Last(r => r.CommandText.Contains("from isbrmast ob")).CommandText;
            string[] columns = Regex.Match(sql, @"select (.*?) from isbrmast", RegexOptions.Singleline).Groups[1].Value.Split(',').Select(c => c.Trim().Split(' ').Last()).ToArray();
            // Prepare clears the first pass. One row then fills every captured column, with a date
            // for names starting with id and the text 1 for the rest.
            Given.Prepare();
            OracleStandIn.Load("from isbrmast ob", Given.Table(columns, columns.Select(c => c.StartsWith("id") ? (object)new DateTime(2026, 4, 1) : "1").ToArray()));
            // todate is culture-formatted text: two days ago for the first segment, and thirty
            // days ahead for the second.
            OracleStandIn.Load("from branchsegactivate", Given.Table(new[] { "bhvsegment", "code", "fromdate", "todate", "segmentdesccbj", "active" },
                new object[] { "1", "NSE", "01/04/2020", DateTime.Today.AddDays(-2).ToString(), "CASH", "Y" },
                new object[] { "2", "BSE", "01/04/2020", DateTime.Today.AddDays(30).ToString(), "CASH", "Y" }));

            clsZipFile zip = new bllBranchMaster(Given.User()).GetBranchMasterView(null, false, "", out count, false, "");

            // seqno comes back 1 for the segment that ended before today and 0 for the one still
            // open, in load order.
            Assert.Equal(new[] { 1, 0 }, Given.Unpack<getSegmentActivation>(zip, 1).Select(s => s.seqno).ToArray());
        }
    }
}
