using System;
using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The RTGS bank master screen's save, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class RtgsBankMasterTests
    {
        // A modified bank goes to the save procedure with the one-letter action and its empty fields as the
        // text "null"; an action the screen does not know saves nothing.
        [Fact]
        public void ModifiedBankIsSavedWithTheOneLetterActionAndUnknownActionsSaveNothing()
        {
            Given.Prepare();
            bllRTGSBankMaster screen = new bllRTGSBankMaster(Given.User());

            Assert.Null(screen.SetRTGSBankMaster("STATE BANK", "SBIN0000300", "Fort", "Mumbai", "MH", "", " ", "Modify"));
            screen.SetRTGSBankMaster("STATE BANK", "SBIN0000300", "Fort", "Mumbai", "MH", "", " ", "Rename");

            OracleRun save = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "setrtgsbankmaster");
            Assert.Equal("M", Convert.ToString(save["useraction"]));
            Assert.Equal("null", Convert.ToString(save["RTGSBankAddress"]));
            Assert.Equal("null", Convert.ToString(save["MICRcode"]));
            Assert.Equal("1001", Convert.ToString(save["firmnumber"]));
        }
    }
}
