using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The bank reconciliation summary's setup look-ups: the member code its export files are named after.</summary>
    [Collection("OracleStandIn")]
    public class BankRecoSummaryTests
    {
        // The exchange filter is added to the look-up with its quotes doubled, and the first cell
        // of the answer, as text, is the member code.
        [Fact]
        public void SetupMemberCodeIsReadForTheFilterWithItsQuotesDoubled()
        {
            Given.Prepare();
            OracleStandIn.Load("from exchangemaster", Given.Table(new[] { "DEFAULTVALUE" }, new object[] { 4521 }));

            string code = new bllBankRecoSummary(Given.User()).getSetupMemCode("Bank'Code");

            Assert.Equal("4521", code);
            Assert.EndsWith(" and parameter = 'Bank''Code'", OracleStandIn.Runs.Last().CommandText);
        }
    }
}
