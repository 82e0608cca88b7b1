using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The ELTALIO terminal master screen's terminal mapping save.</summary>
    [Collection("OracleStandIn")]
    public class EltalioTerminalMasterTests
    {
        // A terminal the signed-in firm already has is refused, not added a second time.
        [Fact]
        public void TerminalTheFirmAlreadyHasIsRefused()
        {
            Given.Prepare();
            OracleStandIn.Load("SELECT COUNT(*) FROM CMN.CTCLBROKERCODE WHERE FIRMNUMBER = 1001", Given.Table(new[] { "CNT" }, new object[] { 1m }));

            string status = new bllEltalioTerminalMaster(Given.User()).EltalioTermMappingUpdate("Add", "NSE", "T1", "T1", "5", "ELTALIO");

            Assert.Equal(DAL.PrefixTables.DuplicateCode, status);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.StartsWith("INSERT INTO CMN.CTCLBROKERCODE"));
        }
    }
}
