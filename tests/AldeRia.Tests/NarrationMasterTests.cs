using System.IO;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The narration master's print, through its screen.</summary>
    [Collection("OracleStandIn")]
    public class NarrationMasterTests
    {
        // A plain print: each narration on a line of fixed columns (code, instruction, details),
        // a second line under the instruction when the narration runs on, and a closing rule.
        [Fact]
        public void PrintLaysEachNarrationOutInItsColumns()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM NARRATIONMASTER", Given.TextTable(new[] { "conline", "Inline", "D_CNline", "CNline1", "CNline2" },
                new object[] { "N01", "CHEQUE RECEIVED", "AGAINST BILL", "", "" },
                new object[] { "N02", "PAYOUT", "TO CLIENT", "BY NEFT", "SAME DAY" }));

            string outputType;
            new bllNarrationMaster(Given.User()).getDosNarrMast("narrationprint", 1, 1, "ALPHA BROKING", out outputType);

            string printed = File.ReadAllText(bllBase.getDownloadPath("") + "narrationprint");
            Assert.Contains("\x1BM" + "N01".PadRight(11) + "CHEQUE RECEIVED".PadRight(47) + "AGAINST BILL".PadRight(46) + "\n", printed);
            Assert.Contains("\x1BM" + "".PadLeft(11) + "BY NEFT".PadRight(47) + "SAME DAY".PadRight(46) + "\n", printed);
            Assert.Contains("\x1BM" + new string('-', 114), printed);
        }
    }
}
