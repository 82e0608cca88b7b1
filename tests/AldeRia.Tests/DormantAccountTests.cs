using System.Data;
using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    [Collection("OracleStandIn")]
    public class DormantAccountTests
    {
        [Fact]
        public void UnmaskedRoleIsLookedUpForTheFirmAndTheSignedInUser()
        {
            Given.Prepare();
            OracleStandIn.Load("from LMUSERROLE", Given.TextTable(new[] { "cusercode" }, new object[] { "clerk" }));

            bool unmasked = new BLLDormantAcc(Given.User()).checkUnmaskedrole();

            Assert.True(unmasked);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("a.ccompanyid = '1001' and  a.cusercode IN ('clerk')"));
        }
    }
}
