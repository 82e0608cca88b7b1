using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The code change screen: the imported codes' details and the status of an applied change.</summary>
    [Collection("OracleStandIn")]
    public class CodeChangeTests
    {
        // An imported beneficiary code change is named after the account of its old code.
        [Fact]
        public void ImportNamesTheOldAccount()
        {
            Prepare();
            OracleStandIn.Load("FROM MA_CLIENTMASTER A ,TMPCLNTCDCHNGTBL B", TextTable(new[] { "CPARTY_CODE", "CLIENTNAME" }, new object[] { "OLD01", "Asha Traders" }));
            var codes = new List<ModClientCodeChange> { new ModClientCodeChange { COLDCLIENTCODE = "OLD01", CNEWCLIENTCODE = "NEW01" } };

            clsZipFile zip = new bllCodeChange(User()).GetDetailsfromImport("Import Client", codes);

            Assert.Equal("Asha Traders", Assert.Single(Unpack<ModClientCodeChange>(zip)).COLDCLIENTNAME);
        }

        // An applied client or branch code change marks its header row, which holds the client
        // code as the old code.
        [Theory]
        [InlineData("ClntCodeChange")]
        [InlineData("BranchCdChange")]
        public void AppliedChangeMarksTheClientsHeaderRow(string option)
        {
            Prepare();
            OracleStandIn.Load("FROM CLASS_CNSTR", TextTable(new[] { "NCONSTRWIDTH", "CCONSTRTYPE" }, new object[] { "10", "C" }));
            OracleStandIn.Load("FROM  UCIC_REQ_INFO", TextTable(new[] { "UCIC_code" }, new object[] { "C0001" }));
            var change = new ModClientCodeChange { COLDCLIENTCODE = "C0001", COLDBRANCHCODE = "B01", CNEWBRANCHCODE = "B02", CSTATUS = "13" };

            string result = new bllCodeChange(User()).GetCodeChangeUpdate(change, option);

            Assert.Equal("SUCCESS", result);
            OracleRun update = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("UPDATE MA_CODECHANGE_HEADER"));
            Assert.Contains("CEXGCODEOLD = 'C0001'", update.CommandText);
        }
    }
}
