using System;
using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The direct payout's computation over the payout library's procedure.</summary>
    [Collection("OracleStandIn")]
    public class DirectPayoutTests
    {
        // The payout is computed with the settlement filter rewritten for the clients whose OTP is
        // not verified yet: the confirmation test becomes the OTP test, on the OTP-verified notes.
        [Fact]
        public void PayoutRunsWithTheSettlementFilterRewrittenForUnverifiedOtp()
        {
            Prepare();
            OracleStandIn.Load("Payouttransfer", Table(new[] { "CCLIENTCODE", "NQTY" }, new object[] { "C001", 10.0 }));
            var param = new modDirectPayoutparam
            {
                FromDate = "2026-05-04", ToDate = "2026-05-04", Ledger = "2026-05-04", DrCr = "2026-05-04",
                SelectedBseEXchItem = new getSettlementMaster { EXCHCODE = "NSE", GROUPCODE = "N", VALLAN = "101" },
                tcSettlementfilter = "x.cl in (select 1 from CdsContractnote) and Z.COnfirmed ='P' and avail_ledbal_3 > 0"
            };
            DataTable dtMail;

            DataTable rows = new dalDirectPayout(User()).getDirectPayoutddetails("branches.xml", param, out dtMail);

            Assert.Equal(1, rows.Rows.Count);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "Payouttransfer");
            Assert.Equal("x.cl in (select 1 from CdsContractnoteIsotpverified) and Z.IsOtpverified <> 'V' and AvailableLedgerBalance > 0",
                Convert.ToString(run["tcOtpfilter"]));
        }
    }
}
