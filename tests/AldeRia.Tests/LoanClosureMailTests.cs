using System;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The loan account closure notice, mailed through the firm's mail server (bllContractEmail).</summary>
    [Collection("OracleStandIn")]
    public class LoanClosureMailTests
    {
        // A notice the mail server doesn't take reaches the caller as a failure, not as sent.
        [Fact]
        public void NoticeTheMailServerDoesNotTakeIsReportedAsFailed()
        {
            Given.Prepare();
            OracleStandIn.Load("From clmemail", Given.Table(new[] { "Email" }, new object[] { "desk@alderia.test" }));
            OracleStandIn.Load("FIRM_SMTP", Given.Table(new[] { "host", "username", "password", "port" }, new object[] { "127.0.0.1", "", "", "1" }));

            Assert.ThrowsAny<Exception>(() => new bllContractEmail(Given.User()).SendAccountEmail(null, "C001", "client@example.com", "", "ASHA RAO"));
        }
    }
}
