using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The intraday payout release: an approved client's request with the banks it can be paid to.</summary>
    [Collection("OracleStandIn")]
    public class IntraDayPayoutTests
    {
        [Fact]
        public void AnApprovedReleaseListsTheClientsBanksByAccountAndName()
        {
            Given.Prepare();
            OracleStandIn.Load("USP_GET_INTRADAYCLIENTDETAILS",
                Given.Table(new[] { "Clientcode", "Clientname", "MaxPayout" }, new object[] { "C001", "Client One", 5000d }),
                Given.Table(new[] { "ClientCode", "BankCode", "BankName", "PaymentMode", "BankAccountNumber", "IFSCCode" },
                    new object[] { "C001", "HDFC", "HDFC BANK", "NEFT", "0012345", "HDFC0000001" }));

            clsZipFile zip = new bllIntraDayPayout(Given.User()).GetIntraDayPayRelease("C001", "Approved");

            PayClientBank bank = Given.Unpack<PayClientBank>(zip, 1).Single();
            Assert.Equal("0012345 - HDFC BANK", bank.BankAccNumberName);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "USP_GET_INTRADAYPAYOUTGRID" && "C001".Equals(r["ICCLIENTCODE"]));
        }
    }
}
