using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using BLL;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The Excel export that the mailing and contract register jobs write, read back as a workbook.</summary>
    [Collection("OracleStandIn")]
    public class WorkbookExportTests
    {
        // Two tables of different widths under one header list: each column has its own width
        // entry, and the narrower table's sheet still gets every header cell.
        [Fact]
        public void WorkbookGivesEachColumnItsOwnWidthUnderASharedHeader()
        {
            Given.Prepare();
            DataSet set = new DataSet();
            set.Tables.Add(Given.Table(new[] { "CODE", "NAME", "AMOUNT" }, new object[] { "C1", "ALPHA", 10.0 }));
            set.Tables.Add(Given.Table(new[] { "CODE", "NAME" }, new object[] { "C2", "BETA" }));
            set.Tables[0].TableName = "BUY";
            set.Tables[1].TableName = "SELL";
            string file = bllBase.getDownloadPath("") + "workbookexport_columns.xlsx";

            new SolvoRa.bll.Helper.ExcelGenerator().Create(file, set, false, "Code|Name|Amount", null, null, true, 0, false);

            using (SpreadsheetDocument document = SpreadsheetDocument.Open(file, false))
            {
                foreach (Sheet sheet in document.WorkbookPart.Workbook.Sheets.Elements<Sheet>())
                {
                    Worksheet worksheet = ((WorksheetPart)document.WorkbookPart.GetPartById(sheet.Id)).Worksheet;
                    Assert.Equal(new[] { "1-1", "2-2", "3-3" }, worksheet.Descendants<Column>().Select(c => c.Min.Value + "-" + c.Max.Value));
                    Assert.Equal(new[] { "A1", "B1", "C1" }, worksheet.Descendants<Row>().First().Elements<Cell>().Select(c => c.CellReference.Value));
                }
            }
        }

        // On a server whose culture writes a decimal comma, an amount still goes into its number
        // cell with a decimal point.
        [Fact]
        public void WorkbookWritesAmountsWithADecimalPointOnACommaCulture()
        {
            Given.Prepare();
            DataSet set = new DataSet();
            set.Tables.Add(Given.Table(new[] { "CODE", "AMOUNT" }, new object[] { "C1", 1234.5 }));
            string file = bllBase.getDownloadPath("") + "workbookexport_amounts.xlsx";
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                new SolvoRa.bll.Helper.ExcelGenerator().CreateFII(file, set, false, "", null, null, true, 0, false);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            using (SpreadsheetDocument document = SpreadsheetDocument.Open(file, false))
                Assert.Equal("1234.5", document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Cell>().Single(c => c.CellReference.Value == "B2").CellValue.Text);
        }
    }
}
