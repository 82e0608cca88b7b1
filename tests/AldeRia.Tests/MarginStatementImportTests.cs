using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The margin statement import screen's form details, through the payment determination data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class MarginStatementImportTests
    {
        // The "formdet" option hands back the payment determination rows and leaves the last
        // cheque number at 0.
        [Fact]
        public void FormDetailsOptionHandsBackThePaymentDeterminationRows()
        {
            Given.Prepare();
            OracleStandIn.Load("LD_BANK_BRANCH_EXP", Given.Table(new[] { "BranchCode", "BankCode", "NROWNUMBER" }, new object[] { "HO", "HDFC01", 1 }));

            int lastChequeNo;
            var zip = new bllImportMarginStatement(Given.User()).getPrintingChargesMaster("formdet", out lastChequeNo);

            Assert.Equal(0, lastChequeNo);
            var row = Assert.Single(Given.Unpack<getPaymentDetermination>(zip, 0));
            Assert.Equal("HDFC01", row.BankCode);
            Assert.Equal(1, row.NROWNUMBER);
        }

        // With no cheque series or bank client set up yet, the printing charges master still
        // loads, and the last cheque number stays 0.
        [Fact]
        public void PrintingChargesMasterLoadsWithNoChequeSeries()
        {
            Given.Prepare();

            int lastChequeNo;
            var zip = new bllImportMarginStatement(Given.User()).getPrintingChargesMaster("charges", out lastChequeNo);

            Assert.Equal(0, lastChequeNo);
            Assert.NotNull(zip.ZipStream);
        }
    }
}
