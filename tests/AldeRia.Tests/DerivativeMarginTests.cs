using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The derivative margin screen's security look-up, over the columns its data layer's query selects.</summary>
    [Collection("OracleStandIn")]
    public class DerivativeMarginTests
    {
        [Fact]
        public void CompanyLookupGivesTheScripCodeAndName()
        {
            Given.Prepare();
            OracleStandIn.Load("v_security_search", Given.Table(new[] { "lpathcode", "pathcode", "spname", "sc_name", "scripdesc", "sc_code", "scripcode", "n_select", "rm", "dm" },
                new object[] { "P1:S", "P1", "S", "Infosys Ltd", "Infosys equity", "INFY", "500209", "1", "", "" }));

            GetDerivativeMVM security = Given.UnpackAs<List<GetDerivativeMVM>>(new bllDerivativeMVM(Given.User()).getCompanyName("SYMBOL")).Single();

            Assert.Equal("500209", security.SecurityCode);
            Assert.Equal("Infosys Ltd", security.SecurityName);
            Assert.Contains("AND sc_code like '%'", OracleStandIn.Runs.Single(r => r.CommandText.Contains("v_security_search")).CommandText);
        }
    }
}
