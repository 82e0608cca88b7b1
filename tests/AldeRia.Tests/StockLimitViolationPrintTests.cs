/*
 * Checks that the stock limit violation DOS print writes the NS code column exactly as the row
 * holds it. Two rows are printed through StockLimitViolationDosPrint.Ledger.PrintBody into a named
 * file in the download path, and the file's text is read back.
 */
using System.IO;
using System.Linq;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The IMS stock limit violation DOS print.</summary>
    [Collection("OracleStandIn")]
    public class StockLimitViolationPrintTests
    {
        // The NS code prints as stored: a seven-digit code whole and a code with leading zeros
        // with its zeros.
        [Fact]
        public void StockLimitViolationPrintsTheNsCodeAsStored()
        {
            Given.Prepare();
            StockLimitViolationDosPrint.Ledger report = new StockLimitViolationDosPrint.Ledger { tcOutputfile = "stocklimitviolation_nscode.dos" };
            string[] columns = { "SLVM_VEN_NAME", "SLVM_GROUP", "INVM_PO_QTY", "INVM_OB_QTY", "INVM_ISSUE_QTY", "INVM_FREEZED_STOCK", "INVM_BALANCE_QUANTITY",
                "INVM_MIN_QTY", "INVM_MAX_QTY", "INVM_CURRENT_STOCK", "SLVM_SL_QTY", "INVM_PHYSICAL_QTY", "SLVM_PHY_PO_QTY", "SLVM_ISQ_OB_QTY",
                "SLVM_PHYSICAL_QTY", "SLVM_PO_BAL_QTY", "SLVM_PHY_SL_QTY", "SLVM_NS_CODE" };
            // Builds a row with vendor V1, group G1, the given NS code and an empty string in
            // every other column.
            object[] Row(string nsCode) => columns.Select(c => c == "SLVM_VEN_NAME" ? "V1" : c == "SLVM_GROUP" ? "G1" : c == "SLVM_NS_CODE" ? nsCode : (object)"").ToArray();

            report.PrintBody(Given.TextTable(columns, Row("1234567"), Row("0012345")), "01/12/2026");

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "stocklimitviolation_nscode.dos");
            Assert.Contains("|1234567|", text);
            // The second code's leading zeros would be lost if the code were handled as a number.
            Assert.Contains("|0012345|", text);
        }
    }
}
