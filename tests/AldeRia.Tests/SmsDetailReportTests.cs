/*
 * Checks that the SMS register screen turns the rows of the getSmsregister procedure into report
 * lines, and that it refuses a period with none. The test loads two rows of text into
 * OracleStandIn and builds a period that takes every client, branch, region, zone and message. It
 * then runs bllSMSDetailReport.getSMSDetails and unpacks the result into modSMSDetailReport lines.
 * After OracleStandIn.Clear the same call must throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The SMS detail report's list, through its screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class SmsDetailReportTests
    {
        // The messages sent in the period are listed with their dates as day/month/year; a period
        // with none is refused.
        [Fact]
        public void SentMessagesAreListedAndAnEmptyPeriodRefused()
        {
            Given.Prepare();
            // Every column is text, the date and message type included, so any conversion the
            // asserts see is the screen's own.
            string[] columns = { "dSMSDATE", "cClientCode", "cClientName", "cMobileno", "cSMSstatus", "cTermCode", "cBrCode", "cFamily", "cSubCode", "cSubFamily",
                "cDealerCode", "cTeamleader", "cIntroducerCode", "cRelationshipCode", "cMessageDesc", "cReportName", "nMessageType", "cSendByUser" };
            OracleStandIn.Load("getSmsregister", Given.TextTable(columns,
                new object[] { "2026-12-01", "C01", "Asha", "98200", "SENT", "T1", "HO", "F1", "", "", "D1", "", "", "", "Bill ready", "BILL", "1", "clerk" },
                new object[] { "2026-12-02", "C02", "Ravi", "98201", "FAILED", "T1", "PN", "F2", "", "", "D1", "", "", "", "Margin call", "MARGIN", "2", "clerk" }));
            modSMSDetailReportparam period = new modSMSDetailReportparam { FromDate = new DateTime(2026, 12, 1), ToDate = new DateTime(2026, 12, 2), nEntireClient = "1", nEntireBranch = "1", nEntireregion = "1", nEntirezone = "1", nEntireMsg = "1", cFirm = "1001" };
            bllSMSDetailReport screen = new bllSMSDetailReport(Given.User());

            List<modSMSDetailReport> sent = Given.Unpack<modSMSDetailReport>(screen.getSMSDetails(period));

            Assert.Equal(new[] { "C01", "C02" }, sent.Select(s => s.CCLIENTCODE));
            Assert.Equal("01/12/2026", sent[0].DSMSDATE);
            // The second row's message type, the text 2, comes back as the long 2.
            Assert.Equal(2L, sent[1].NMESSAGETYPE);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "getSmsregister");
            OracleStandIn.Clear();
            // With the loaded rows cleared, the same period finds nothing, and the screen throws
            // with this message rather than handing back an empty list.
            Exception none = Assert.ThrowsAny<Exception>(() => screen.getSMSDetails(period));
            Assert.Equal("Transactions Not found.", none.Message);
        }
    }
}
