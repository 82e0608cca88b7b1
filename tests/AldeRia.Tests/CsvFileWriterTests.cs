using System.Data;
using System.IO;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Tables written out as CSV files in the download folder.</summary>
    [Collection("OracleStandIn")]
    public class CsvFileWriterTests
    {
        // A company name holding a comma stays in its own column: the value is quoted, so the
        // row keeps as many fields as the header.
        [Fact]
        public void ValueWithACommaIsQuotedSoTheColumnsStayInPlace()
        {
            Given.Prepare();
            DataTable table = Given.TextTable(new[] { "CLIENT", "NAME", "CITY" }, new object[] { "C001", "ACME, INDIA LTD", "PUNE" });

            string fileName = CsvFileWriter.DataTableToCSV(table);

            string[] lines = File.ReadAllLines(Path.Combine(bllBase.getDownloadPath("", false), fileName));
            Assert.Equal(new[] { "CLIENT,NAME,CITY", "C001,\"ACME, INDIA LTD\",PUNE" }, lines);
        }
    }
}
