using Model.Paramaters;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The depository participant master's save, through the screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class DpMasterSaveTests
    {
        // A new participant goes to the insert procedure for the user's firm, and the data
        // layer's "Done" is taken as a good save.
        [Fact]
        public void NewParticipantIsInsertedForTheUsersFirm()
        {
            Given.Prepare();
            var dp = new DpMasterParam { DpCode = "IN300214", Depository = "NSDL", InternalCode = "D01", DepositoryName = "ALDERIA DP", PinCode = 400001 };

            string message = new bllDpMaster(User()).UpdateDpMaster(dp, "Insert");

            Assert.Equal("", message);
            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "PKG_DP_MASTER.Insert_DPMaster");
            Assert.Equal("1001", insert["pfirm_num"]);
            Assert.Equal("IN300214", insert["pDp_DpCode"]);
        }
    }
}
