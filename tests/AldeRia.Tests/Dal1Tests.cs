using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL screens of the first letter range (A to dalImportDPCDetails) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Dal1Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026-2027", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        [Fact]
        public void CorporateDealerSaveWithoutGroupSendsTheLDDGroupAndTheYearsFirstFourDigits()
        {
            OracleStandIn.Clear();

            string error = new dalCorporateCtctlDealer(User()).SetCorporateELTALIODealer("", "D01", "D00", "Save");

            Assert.Null(error);
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText == "stp_addCorporateELTALIODealer");
            Assert.Equal("LDD", save["par_ELTALIOGroupCode"]);
            Assert.Equal("2026", save["par_FINANCIALYEAR"].ToString());
            Assert.Equal("D01", save["par_ELTALIODealerCode"]);
            Assert.Equal("Save", save["par_EntryType"]);
        }

        [Fact]
        public void CorporateDealerOtherActionsPassABlankGroupThrough()
        {
            OracleStandIn.Clear();

            new dalCorporateCtctlDealer(User()).SetCorporateELTALIODealer("", "D01", "D00", "Delete");

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "stp_addCorporateELTALIODealer");
            Assert.Equal("", run["par_ELTALIOGroupCode"]);
        }
    }
}
