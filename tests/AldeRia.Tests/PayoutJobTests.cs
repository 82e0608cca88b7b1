/*
 * Runs export and payment release jobs from the 003 libraries on a logged-on session, with
 * OracleStandIn serving masters and transactions. Each test loads the slip book, exchange, series
 * or cheque book rows the job reads, runs the job, and checks the files it writes. It also checks
 * the counter and flag updates recorded as runs. The jobs report through session.gcErrormessage,
 * so each assert on a null-or-not result shows that message on failure. LoggedOnSession,
 * TempFolder and XmlFile come from JalletroJob through the static import.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.JalletroJob;

namespace AldeRia.Tests
{
    /// <summary>
    /// Jobs of the 003 libraries that read the slip book, series and cheque book masters first
    /// (exportdemat, paymentrelease), run on a logged-on session over the Oracle stand-in.
    /// </summary>
    [Collection("OracleStandIn")]
    public class PayoutJobTests
    {
        /// <summary>
        /// Calls payauto with fixed dates (3 to 5 June 2019) and flags; only the cheque number and
        /// the branch XML file vary between the calls in the release test.
        /// </summary>
        private static DataTable Payauto(ldclasslibrary session, string cheque, string branchFile)
        {
            return new paymentrelease.paymentdetermination().payauto(new DateTime(2019, 6, 3), new DateTime(2019, 6, 3), new DateTime(2019, 6, 5), 1, 0, "S1", "", session, 0,
                "NSE", "N", "N", 19101, 0, 1, cheque, "", "HDFC", 1, branchFile, 1, 0, 1, "", "", "", "", "", session, session, "", 1, "", 0, 0, 0);
        }

        [Fact]
        public void SpeedePledgeExportWritesTheFileOnTheNextTransmissionNumberAndStampsTheRequests()
        {
            ldclasslibrary session = LoggedOnSession();
            string folder = TempFolder();
            Directory.CreateDirectory(Path.Combine(folder, "NSE"));
            // The lowercase member code m123 is loaded so the header check can show it upper-cased
            // to M123.
            OracleStandIn.Load("from mexchangecontrol", Given.Table(new[] { "MEMBERCODE", "DERIVATIVEFLAG", "CMBPID", "CCID" }, new object[] { "m123", 1, "CM01", "CC01" }));
            OracleStandIn.Load("from etrarequest a", Given.Table(new[] { "FILENAME" }));
            // The slip book holds transmission 100 and current transmission 4. The asserts below
            // expect 104 on the file and requests, and 5 as the new counter, matching 100 + 4 and
            // 4 + 1.
            OracleStandIn.Load("from slipbook", Given.Table(new[] { "TRANSMISSIONNUMBER", "CURRENTTRANSMISSION", "BACKEND", "CANNONWORK", "SEQUENCENO", "EXCHANGECODE" },
                new object[] { 100, 4, "B", "C", 0, "NSE" }));
            string[] columns = { "REFERENCENUMBER", "TRANSACTIONSERIALNO", "SETTLEMENTNOEXCHANGE", "AREACODE", "EXCHANGECURRENTSEGMENT", "EXCHANGECOUNT", "QUANTITY",
                "ISIN", "PLEDGORCPID", "PLEDGORBO", "REQUESTNUMBER", "TRADETYPE", "SETTLEMENTNO", "USERFIELD" };
            // Two requests with quantities 250 and 12.5 test a whole quantity and a fractional
            // one.
            OracleStandIn.Load("from etransfer Inner join efromfile", Given.Table(columns,
                new object[] { 71L, 1L, "2019101", "A1", 0, 2, 250d, "INE001A01036", "CP1", "BO1", "R9", "P", "3", "U1" },
                new object[] { 72L, 2L, "2019101", "A1", 0, 2, 12.5, "INE002A01018", "CP1", "BO1", "R10", "P", "3", "U2" }));
            DataTable exported;

            DataTable files = new exportdemat.expodem().SpeedePledgeExport(1, 0, 0, 0, session, folder, new DateTime(2019, 6, 3), 1, "NSE", "1", "", session, "BO1", out exported, "");

            Assert.True(files != null, session.gcErrormessage);
            Assert.Equal("OK", session.gcErrormessage);
            // Exactly one file row is returned, and its FILENAME is the path written.
            string[] lines = File.ReadAllLines(Convert.ToString(files.Rows.Cast<DataRow>().Single()["FILENAME"]));
            // Six lines: a leading line, the header, one detail line per request, a total line,
            // and a final line.
            Assert.Equal(6, lines.Length);
            Assert.Equal("9999999999", lines[0]);
            Assert.StartsWith("0000104PLDHM123    2019101A100002", lines[1]);
            // The quantity is written times 1000 and zero-padded to 15 digits: 250 becomes
            // 000000000250000.
            Assert.StartsWith("0000104PLDD00001PINE001A01036000000000250000", lines[2]);
            // 12.5 becomes 000000000012500 under the same scaling.
            Assert.StartsWith("0000104PLDD00002PINE002A01018000000000012500", lines[3]);
            // The total line ends with the sum 262.5 scaled the same way, 000000000262500.
            Assert.EndsWith("000000000262500", lines[4]);
            OracleRun counter = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("Update user_accounts.ebankslipwork"));
            // The slip work counter is written back once, moved from 4 to 5.
            Assert.Equal(5, counter["CurrentTransmission"]);
            OracleRun stamp = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("UPDATE etrarequest SET"));
            // One array-bound update stamps both requests: param2 holds the transmission number
            // per row and param the reference numbers 71 and 72.
            Assert.Equal(new[] { 104L, 104L }, (long[])stamp["param2"]);
            Assert.Equal(new[] { 71L, 72L }, (long[])stamp["param"]);
            Assert.Equal(2, exported.Rows.Count);
        }

        [Fact]
        public void NsdlPledgeExportWritesTheSlipFileUnderANewExchangeFolderAndMarksTheAdjustmentsSent()
        {
            ldclasslibrary session = LoggedOnSession();
            string folder = TempFolder();
            // The exchange type P matches the adjustments' NSDLEXCHTYPE below, so both rows are
            // picked.
            OracleStandIn.Load("from nsdl_exchangemst where", Given.Table(new[] { "NSDLEXCHTYPE", "EXCSMASDPIDINT", "EXCSMASDPID", "NSDLDPID", "HOSTNAME", "TRAMCDSL", "STAFFCODE" },
                new object[] { "P", 0, "EXDP0001", "NSDP0001", "HOST0001", "1", "STAFF001" }));
            // The alldp_system load has columns but no rows.
            OracleStandIn.Load("from alldp_system", Given.Table(new[] { "FULLPATH", "HOSTNAME" }));
            OracleStandIn.Load("from slipbook", Given.Table(new[] { "SLIPNO", "LASTSLIPUSED", "APCODE", "CMBPID", "NSDLCDSL", "EXCHCODE" }, new object[] { 1000, 4, "AP1", "CM01", "N", "NSE" }));
            string[] columns = { "CLIENTADJUSTMENTID", "LDCLIENT_ID", "TRANSQTY", "AUTOALLOCRELEASETRANSFER", "PRIVATECLIENT", "CMBPIDREQUEST", "PARENTDEPOSITORY", "OBLIGATION",
                "BECCID", "ISINNUMBER", "NSDLEXCHTYPE", "BOID", "EXCH_BROKERID", "SYSTEMBRANCH", "EMPCODE", "ACTIVITYSTATUS" };
            // Quantities 150 and 12.5 again cover a whole value and a fractional one.
            OracleStandIn.Load("from clientadjustment a,", Given.Table(columns,
                new object[] { 31L, 501L, 150d, 0, 0, "CM01", "PD01", "OB1", "", "INE001A01036", "P", "BO1", "BR1", "SB1", "E1", "1" },
                new object[] { 32L, 502L, 12.5, 0, 0, "CM01", "PD01", "OB1", "", "INE002A01018", "P", "BO2", "BR1", "SB1", "E1", "1" }));
            DataTable pledges;

            DataTable files = new exportdemat.expodem().NsdlPledgeExport(1, 0, 0, 0, session, folder, new DateTime(2019, 6, 3), 0, "NSE", "CA-PLDG-CREATE", "", session, "CM01", out pledges);

            Assert.True(files != null, session.gcErrormessage);
            // The path written is read from the FULLPATH column of the single file row.
            string[] lines = File.ReadAllLines(Convert.ToString(files.Rows.Cast<DataRow>().Single()["FULLPATH"]));
            // Four lines: header, one line per adjustment, and a trailer.
            Assert.Equal(4, lines.Length);
            Assert.StartsWith("0000100401IN301814CM01000002", lines[0]);
            Assert.StartsWith("0000100403000001IN300850", lines[1]);
            Assert.StartsWith("0000100403000002IN300850", lines[2]);
            // The trailer ends with the total 162.5 scaled by 1000 and padded to 18 digits.
            Assert.EndsWith("000000000000162500", lines[3]);
            OracleRun sent = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("update clientadjustment set"));
            // Both adjustment ids go in one array parameter on a single update.
            Assert.Equal(new[] { 31L, 32L }, (long[])sent.Parameters.Single().Value);
            Assert.Equal(2, pledges.Rows.Count);
        }

        [Fact]
        public void CenExportWritesEachKindsFileWithOnlyThatKindsLines()
        {
            ldclasslibrary session = LoggedOnSession();
            string folder = TempFolder();
            // The member code NEX is what the first detail row's CLIENT1 holds, which places that
            // row in the NE file.
            OracleStandIn.Load("from exchangemembercode", Given.Table(new[] { "MEMBERCODE" }, new object[] { "NEX" }));
            OracleStandIn.Load("from exchangeparameter", Given.Table(new[] { "CMBP_ID", "FORACID", "ACCOUNTTYPE" }, new object[] { "CM01", "77", "POOLACCT" }));
            OracleStandIn.Load("from slipbook", Given.Table(new[] { "SLIP_FROM", "SLIP_USED" }, new object[] { 1000, 5 }));
            string[] columns = { "SECURITY_NUMBER", "RECORD_TYPE", "CLIENT1", "REFERENCE5", "VALFIL5", "FORACID", "ACCOUNTTYPE", "ISIN", "QTY", "SLIPNO", "BENTRANSITION_QTY", "CLIENTACID" };
            // Both detail rows share an ISIN, and the second row alone carries an account id and a
            // savings account type.
            OracleStandIn.Load("table(df_export_dm_master(", Given.Table(columns,
                new object[] { 1, "C", "NEX", "A", "B", "", "", "INE001A01036", 100d, "S1", "0", "C1" },
                new object[] { 1, "C", "X", "R", "R", "12", "SAVINGS1", "INE001A01036", 40d, "S2", "0", "C2" }));

            DataSet result = new exportdemat.expodem().cenexport(1, 0, 0, 0, new DateTime(2019, 6, 3), "NSE", "1", 0, "N", 101, "NSDL", new DateTime(2019, 6, 3), "I", "", "IN300001", 0, folder, session, session, 0, 0, 0);

            Assert.True(result != null, session.gcErrormessage);
            string[] files = result.Tables[1].Rows.Cast<DataRow>().Select(r => Convert.ToString(r["file_name"])).ToArray();
            // Two files are named from a kind prefix and the date 3 June 2019 as 03062019, in NE
            // then RS order.
            Assert.Equal(new[] { Path.Combine(folder, "NE_03062019.txt"), Path.Combine(folder, "RS_03062019.txt") }, files);
            // Blank lines are dropped before counting, so only the header and the one restricted
            // line remain.
            string[] restricted = File.ReadAllLines(files[1]).Where(l => l != "").ToArray();
            Assert.Equal(2, restricted.Length);
            // The header carries the exchange parameter's account id 77.
            Assert.StartsWith("001007RS77", restricted[0]);
            // The detail line begins with the account type and the padded account id, then the
            // ISIN, and the quantity 40 scaled to 000000000040000.
            Assert.StartsWith("SAVINGS100000012INE001A01036000000000040000", restricted[1]);
        }

        [Fact]
        public void PaymentReleaseListsTheClientsToPayWithTheExchangesLedgersAndLeavesOutTheUnselectedBranches()
        {
            ldclasslibrary session = LoggedOnSession();
            // Setup, series and cheque book rows are what payauto reads first; the cheque book
            // spans numbers 100 to 199.
            OracleStandIn.Load("from setupparameters", Given.Table(new[] { "DSTARTDATE", "DLASTDATE" }, new object[] { new DateTime(2019, 4, 1), new DateTime(2020, 3, 31) }));
            OracleStandIn.Load("from seriesinfo", Given.Table(new[] { "CEXCHANGECODE", "CAUTOMAN" }, new object[] { "NSE", "M" }));
            OracleStandIn.Load("from chqbook", Given.Table(new[] { "ISTARTNO", "ILASTNO" }, new object[] { 100L, 199L }));
            // The exchange master rows hold ledger type fragments with a leading comma, and the
            // query check below shows which values end up in the exchange filter.
            OracleStandIn.Load("from exchangemaster", Given.Table(new[] { "CEXCHANGECODE", "CLEDGERTYPE" },
                new object[] { "10000", ",'X'" }, new object[] { "NSE", ",'N'" }, new object[] { "BSE", ",'B'" }));
            // The release query returns one generated line, which must come back as the job's
            // single row.
            OracleStandIn.Load("as cgenline", Given.Table(new[] { "CGENLINE" }, new object[] { "C001|C001|NSE|500|" }));
            // Only branch B01 is selected in the XML file.
            string branches = XmlFile(Given.Table(new[] { "CBRANCHCODE", "CSELECT" }, new object[] { "B01", true }, new object[] { "B02", false }), "BRANCH");

            DataTable release = Payauto(session, "150", branches);

            Assert.True(release != null, session.gcErrormessage);
            Assert.Equal("C001|C001|NSE|500|", release.Rows.Cast<DataRow>().Single()["CGENLINE"]);
            Assert.Equal("No. of Recs in paymentrelease 1", session.gcErrormessage);
            // The release query is the last command run.
            string query = OracleStandIn.Runs.Last().CommandText;
            Assert.Contains("accountsmaster.cexchange in ('10000','N','B')", query);
            // The unselected branch B02 appears in the query's branch clause.
            Assert.Contains("and clientmaster.cbaliasof in ( 'B02')", query);
            // The job closes the session's connection when it finishes.
            Assert.Equal(ConnectionState.Closed, session.gcConn.State);

            // A fresh session gets the same three masters again for the second call.
            session = LoggedOnSession();
            OracleStandIn.Load("from setupparameters", Given.Table(new[] { "DSTARTDATE", "DLASTDATE" }, new object[] { new DateTime(2019, 4, 1), new DateTime(2020, 3, 31) }));
            OracleStandIn.Load("from seriesinfo", Given.Table(new[] { "CEXCHANGECODE", "CAUTOMAN" }, new object[] { "NSE", "M" }));
            OracleStandIn.Load("from chqbook", Given.Table(new[] { "ISTARTNO", "ILASTNO" }, new object[] { 100L, 199L }));
            // Cheque 250 lies outside the book's 100 to 199, so the job returns null and reports
            // the range error.
            Assert.Null(Payauto(session, "250", branches));
            Assert.Equal("Cheque Number - Outof Range", session.gcErrormessage);
        }
    }
}
