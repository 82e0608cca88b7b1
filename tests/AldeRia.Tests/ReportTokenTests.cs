using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The report service's request-token check, through bllService1.</summary>
    [Collection("OracleStandIn")]
    public class ReportTokenTests
    {
        // A request whose token is the one stored for the report, firm and client passes and the
        // stored token is deleted; a wrong token is refused and nothing is deleted.
        [Fact]
        public void StoredTokenPassesOnceAndAWrongOneIsRefused()
        {
            Given.Prepare();
            OracleStandIn.Load("GetRequestToken", Given.TextTable(new[] { "cSoftwareType", "cClientCode", "cFirmNumber", "cReportName", "cToken" },
                new object[] { "WEB", "C001", "1001", "LEDGER", "T-42" }));
            modReportToken request = new modReportToken { cReportName = "LEDGER", cRequestToken = "T-42", cFirmNumber = "1001", cClientCode = "C001", cSoftwareType = "WEB", cToken = "T-42" };

            Assert.False(bllService1.VerifyRequestToken(Given.User(), new modReportToken { cReportName = "LEDGER", cRequestToken = "T-41", cFirmNumber = "1001", cClientCode = "C001", cSoftwareType = "WEB" }));
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "DeleteRequestToken");
            Assert.True(bllService1.VerifyRequestToken(Given.User(), request));

            OracleRun lookup = OracleStandIn.Runs.First(r => r.CommandText == "GetRequestToken");
            Assert.Equal("C001", Convert.ToString(lookup["tcClientCode"]));
            OracleRun delete = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "DeleteRequestToken");
            Assert.Equal("T-42", Convert.ToString(delete["tcToken"]));
        }

        // A request carries its token as the request token alone; the stored token it matched is
        // the one deleted, so it cannot pass again.
        [Fact]
        public void MatchedRequestTokenIsTheOneDeleted()
        {
            Given.Prepare();
            OracleStandIn.Load("GetRequestToken", Given.TextTable(new[] { "cSoftwareType", "cClientCode", "cFirmNumber", "cReportName", "cToken" },
                new object[] { "WEB", "C001", "1001", "LEDGER", "T-42" }));

            Assert.True(bllService1.VerifyRequestToken(Given.User(), new modReportToken { cReportName = "LEDGER", cRequestToken = "T-42", cFirmNumber = "1001", cClientCode = "C001", cSoftwareType = "WEB" }));

            OracleRun delete = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "DeleteRequestToken");
            Assert.Equal("T-42", Convert.ToString(delete["tcToken"]));
        }
    }
}
