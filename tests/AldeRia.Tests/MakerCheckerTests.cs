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
    /// <summary>The journal vouchers waiting for the checker, through the cash and journal library.</summary>
    [Collection("OracleStandIn")]
    public class MakerCheckerTests
    {
        // The vouchers come back with the library's count of them, which is no failure; a voucher
        // range chosen on the screen goes to the query as parameters.
        [Fact]
        public void JournalVouchersForTheCheckerComeBackForTheRangeChosen()
        {
            Prepare();
            OracleStandIn.Load("acvouchers", Table(new[] { "vouchertype", "voucherno", "voucherlineno", "party_cd", "netbalance" },
                new object[] { "JV", "J001", "1", "C001", 0 }));
            var param = new modMakerCheckerClearanceparam
            {
                tdStartdate = new DateTime(2026, 5, 1), tdEnddate = new DateTime(2026, 5, 31), tcExchangecode = "", tcBranchcode = "",
                tcProductfilter = "", tnVoucherfilter = 1, tcStartjvnumber = "J001", tcEndjvnumber = "J009", tcFiltercriteria = ""
            };

            modUser user = User();
            user.BranchID = "H1B0001";

            DataSet vouchers = new dalMakerCheckerClearance(user).getJVCheckerMakerData(param);

            Assert.NotEmpty(vouchers.Tables);
            Assert.Contains(OracleStandIn.Runs, r => r.Parameters.Any(p => Convert.ToString(p.Value) == "J009"));
        }
    }
}
