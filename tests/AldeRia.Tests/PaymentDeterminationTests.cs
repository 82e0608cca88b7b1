using System;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The payment determination screen's save of a branch's bank, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class PaymentDeterminationTests
    {
        // A deletion is logged in the option history with the branch, bank and action, then sent to the
        // bank-branch procedure for the signed-in firm.
        [Fact]
        public void DeletedBranchBankIsLoggedThenSentToTheProcedure()
        {
            Given.Prepare();
            bllPaymentDetermination screen = new bllPaymentDetermination(Given.User());

            Assert.Null(screen.SetPaymentDetermiantion("HO01", "HDFC", "D"));

            OracleRun history = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("Insert into OPTIONHISTORY"));
            Assert.Equal("BranchHOCode=HO01BankCode=HDFCUserAction=D", Convert.ToString(history["menu"]));
            OracleRun save = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "LD_BANK_BRANCH_EXP_MANAGE");
            Assert.Equal("D", Convert.ToString(save["UserAction"]));
            Assert.Equal("1001", Convert.ToString(save["pub_FirmNumber"]));
        }
    }
}
