using System.Data;
using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    [Collection("OracleStandIn")]
    public class PrePrintChequeSetupTests
    {
        [Fact]
        public void ChequeSetupGivesTheScreenRoleButtonAndRefusesTheRolesItNeverNames()
        {
            Given.Prepare();
            DataTable roles = Given.TextTable(new[] { "user_new", "p" }, new object[] { "0607", "*" });
            OracleStandIn.Load("from LIV_UMas", roles);
            OracleStandIn.Load("FIRMDEFAULTS", Given.TextTable(new[] { "MISFLDID", "SEQ", "MISFLDVAL" }));

            string[] buttons;
            new BLLPrePrintChequeSetup(Given.User()).getChequeSetup("HDFC", "01", out buttons);

            Assert.Equal(new[] { "", "/roleError", "/roleError" }, buttons);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("User_Code in ('*','0607','','')"));
        }
    }
}
