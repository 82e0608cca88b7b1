using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client risk template's save (bllClientRiskTemplate over dalClientRiskTemplate).</summary>
    [Collection("OracleStandIn")]
    public class ClientRiskTemplateTests
    {
        [Fact]
        public void SaveBindsTheTemplateCodeOncePerClientInserted()
        {
            Given.Prepare();

            new bllClientRiskTemplate(Given.User()).SetClientRiskTemplate(0, "RT1", "C1;C2;", "", "ADD");

            OracleRun insert = OracleStandIn.Runs.Single(r => r.CommandText.Contains("INSERT into dmatriskdetails"));
            Assert.Equal(new[] { "RT1", "RT1" }, (string[])insert["parRiskCode"]);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "pkgclientinfo.sp_clientriskdetails");
        }
    }
}
