using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The exchange parameter screen's save, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ExchangeParameterListTests
    {
        // Service tax on turnover and on others, left blank, go to the procedure's integer
        // parameters as 0 and the save succeeds.
        [Fact]
        public void BlankServiceTaxesAreSavedAsZero()
        {
            Given.Prepare();
            string message;

            new bllExchangeParameterList(Given.User()).SetExchangeParameter(new getExchangeParameterList { FIRM_CODE = "1001", EXCHANGE = "NSE", OPERATION = "CM" }, out message);

            Assert.Equal("Success", message);
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText == "SPADD_EXCHG_PARAM01");
            Assert.Equal(new[] { 0, 0 }, new[] { "NSERVTAXONTURN", "NSERVTAXONOTHERS" }.Select(p => Convert.ToInt32(save[p])));
        }
    }
}
