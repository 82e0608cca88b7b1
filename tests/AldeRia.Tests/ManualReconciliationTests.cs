/*
 * Tests how the manual reconciliation screen reads a bank's rights from the ClientSecurity query.
 * The four confirmation columns become the add, edit and view details of a tblClSecurity row, and
 * a view flag that is off stops the reconciliation load. The second test loads the flags as
 * booleans rather than strings.
 */
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The manual bank reconciliation screen (BllManualReconciliation): the bank's rights.</summary>
    [Collection("OracleStandIn")]
    public class ManualReconciliationTests
    {
        [Fact]
        public void BankRightsComeFromTheConfirmationFlags()
        {
            Given.Prepare();
            OracleStandIn.Load("ClientSecurity", Given.Table(
                new[] { "CADDCONFIRMATION", "CEDITCONFIRMATION", "CDELETECONFIRMATION", "CVIEWCONFIRMATION" }, new object[] { "TRUE", "FALSE", "FALSE", "TRUE" }));

            tblClSecurity rights = Given.Unpack<tblClSecurity>(new BllManualReconciliation(Given.User()).getClientSec("HDFC01")).Single();

            Assert.Equal("TRUE", rights.CADDDETAILS);
            Assert.Equal("FALSE", rights.CEDITDETAILS);
            Assert.Equal("TRUE", rights.CVIEWDETAILS);
            // The bank code reaches the query only through the additional filter text, as a
            // CCONFIRMATION equality on the code passed in.
            Assert.Contains("CCONFIRMATION='HDFC01'", (string)OracleStandIn.Runs.Single(r => r.CommandText.Contains("ClientSecurity"))["tcAdditionalfilter"]);
        }

        // A bank whose view flag is off (a bit column, read as False) refuses the load before any
        // reconciliation entry is read.
        [Fact]
        public void ViewFlagOffRefusesTheReconciliationLoad()
        {
            Given.Prepare();
            OracleStandIn.Load("ClientSecurity", Given.Table(
                new[] { "CADDCONFIRMATION", "CEDITCONFIRMATION", "CDELETECONFIRMATION", "CVIEWCONFIRMATION" }, new object[] { true, true, true, false }));

            // Any exception type passes the check, but its message must mention the rights to
            // view.
            System.Exception refused = Assert.ThrowsAny<System.Exception>(() =>
                new BllManualReconciliation(Given.User()).GetMannualRecoDetails(new MannualBankRecoParam(), "HDFC01"));

            Assert.Contains("rights to view", refused.Message);
            // The refusal must come before the details procedure runs, so no such command is
            // recorded.
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.Contains("USP_GET_MANNUALRECODETAILS"));
        }
    }
}
