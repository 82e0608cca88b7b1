using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The state-wise stamp duty screen's journal voucher and invoice numbering, through the screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class StampJvInvoiceNumberTests
    {
        // The numbers are generated for the state, period, firm and year asked, and the data
        // layer's "Info~Record Updated Successfully" comes back as the screen's message.
        [Fact]
        public void NumbersAreGeneratedForTheStateAndPeriod()
        {
            Prepare();

            string message = new BLLStateWiseStamp(User()).getGenerateJvInvoicenumber("MH", "01/04/2026", "30/04/2026");

            Assert.Equal("Info~Record Updated Successfully", message);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "PROC_GENSTATEWISESTAMPJVINVNO");
            Assert.Equal(new object[] { "1001", "MH", "01/04/2026", "30/04/2026", "2026" },
                new[] { run["A_COMPANYCODE"], run["A_CSTATE"], run["A_DTFROM"], run["A_DTTO"], run["A_CFINANCIALYEAR"] });
        }
    }
}
