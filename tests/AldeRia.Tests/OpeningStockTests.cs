using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The opening stock screen's import of a portfolio file, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class OpeningStockTests
    {
        // The file's header row is passed over and its scrip row is listed after the stored ones.
        [Fact]
        public void ImportedFileSkipsItsHeaderRow()
        {
            Given.Prepare();
            OracleStandIn.Load("WATCHOUT..COMPANY", Given.TextTable(new[] { "CSCRIPCODE", "ISINCODE", "SYMBOL", "COMPANYCODE" }, new object[] { "500325", "INE002A01018", "RELIANCE", "1" }));
            File.WriteAllText(bllBase.getDownloadPath("") + "opening.txt", "DATE|SCRIP|QTY|VALUE\n2026-04-01|500325|10|2500\n");

            modOpeningStock row = Given.Unpack<modOpeningStock>(new bllOpeningStock(Given.User()).getOpeningStockdetails(new modOpeningStockparam { filename = "opening.txt" }), 0).Single();

            Assert.Equal("500325", row.CSCRIPCODE);
            Assert.Equal(10d, row.NQUANTITY);
        }
    }
}
