using System;
using System.IO;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The pledge values DOS print of the business intelligence screen.</summary>
    [Collection("OracleStandIn")]
    public class PledgeDetailsPrintTests
    {
        // A row whose branch code is a single character prints under its branch and party like
        // any other row, and the rows after it print too.
        [Fact]
        public void OneCharacterBranchCodePrintsWithTheRowsAfterIt()
        {
            Given.Prepare();
            string[] columns = { "Brcode", "cParty", "cClientCode", "cClientname", "cCropsCode", "cVarietycode", "Varietyname", "cIdnum", "cMemberno",
                "nTotpurchase", "pledgeValue", "nbalancedue", "ntotalwgt", "nBalwgt" };
            OracleStandIn.Load("USP_GET_PLEDGEDETAILS", Given.Table(columns,
                new object[] { "H", "P1", "C1", "FIRST GROWER", "CR1", "V1", "VARIETY ONE", "ID1", "M1", "100", "80", "20", 10.5, 2.5 },
                new object[] { "SB01", "P2", "C2", "SECOND GROWER", "CR2", "V2", "VARIETY TWO", "ID2", "M2", "200", "150", "50", 20.0, 5.0 }));

            new bllBusinessIntel(Given.User()).getPledgeDtlsDosfile(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), "", 1, "", 1, "", 1, "", "pledgedetails_branch", 1, "PRINT");

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "pledgedetails_branch");
            Assert.Contains("Branch/Party: H|P1", text);
            Assert.Contains("Branch/Party: SB01|P2", text);
            Assert.Contains("SECOND GROWER", text);
        }
    }
}
