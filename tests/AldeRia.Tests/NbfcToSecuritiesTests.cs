using System;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The NBFC to securities fund transfer screen.</summary>
    [Collection("OracleStandIn")]
    public class NbfcToSecuritiesTests
    {
        // A cheque number outside the cheque book of the chosen bank is refused before the
        // transfer runs.
        [Fact]
        public void TransferRefusesAChequeOutsideTheBanksChequeBook()
        {
            Prepare();
            OracleStandIn.Load("bofinainfo", Table(new[] { "count" }, new object[] { 0 }));
            OracleStandIn.Load("from chqbook", Table(new[] { "firmnumber", "chqstart", "chqend" }, new object[] { "HDFC01", 100, 200 }));

            var nbfc = new ModNBFCtoSecurities { NBFCFundTrasnferCashBank = "HDFC01", NBFCFundTrasnferChequeDD = "900" };
            Exception error = Assert.ThrowsAny<Exception>(() => new bllNBFCtoSecurities(User()).GetNBFCtoSecuritybll(nbfc));

            Assert.Contains("valid cheque number", error.Message);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "SP_NBFCHOLDINGTOSECURITIESHOLDINGNEW");
        }
    }
}
