using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The branch operator profile screen's save, over DAL and the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BranchOperatorProfileTests
    {
        // Saving a profile logs the option first, then merges the row keyed on the operator
        // padded to 30 characters.
        [Fact]
        public void ProfileSaveLogsThenMergesOnThePaddedOperator()
        {
            Given.Prepare();

            new bllPrePrintedChqSetupWin(Given.User()).BranchOptProfileUpdate(new BranchOperatorProfileParam { COPERATOR = "OP1", NSUBBROKERAGELEVEL = "2" });

            string[] texts = OracleStandIn.Runs.Select(r => r.CommandText).ToArray();
            int log = System.Array.FindIndex(texts, t => t.Contains("OPTIONHISTORY"));
            int merge = System.Array.FindIndex(texts, t => t.Contains("merge into LD_BRANCHCOMMONOPTIONS"));
            Assert.True(log >= 0 && merge > log);
            Assert.Contains("'" + "OP1".PadRight(30) + "' COPERATOR", texts[merge]);
        }
    }
}
