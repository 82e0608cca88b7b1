/*
 * Writes each DataTable of a DataSet to its own worksheet of a new .xlsx package with the Open XML
 * SDK. Create and CreateFII build the package, the shared stylesheet, the column widths and the
 * sheet entries, then hand each table to GenerateSheetData. That method lays rows out top to
 * bottom: optional title lines, a header row, one row per data row, an optional totals row and
 * optional footer lines. Totals come from GetColumnTotal, which sums or averages a column chosen
 * by its upper-cased name. Cell letters come from GetColumnAlphabeticIndex, and number cells may
 * get a format index chosen from the column name and MarketPrecision.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Texts = Reports.StringTable;
using ExtensionMethods;

namespace SolvoRa.bll.Helper
{
    /// <summary>
    /// Helper class to generate Excel object.
    /// </summary>
    public class ExcelGenerator
    {
        /// <summary>
        /// Parameterless constructor; the class keeps no fields, so each call to Create or
        /// CreateFII stands on its own.
        /// </summary>
        public ExcelGenerator()
            : base()
        { }

        /// <summary>
        /// Writes the file at fileName with one worksheet per table, in the DataSet's table order.
        /// isTotal adds a totals row, and lstHeader and lstFooter add single-cell lines above and
        /// below the table. IsWithHeader toggles the header row, while MarketPrecision and
        /// isOnlyGroup steer number styles and totals. An empty DataSet still yields a workbook,
        /// with no sheets in it.
        /// </summary>
        public void Create(string fileName, DataSet objects, bool isTotal = false, string Header = "", List<string> lstHeader = null, List<string> lstFooter = null, bool IsWithHeader = true, int MarketPrecision = 0, bool isOnlyGroup = false)
        {
            // The using block disposes the package even when a later step throws.
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                // The stylesheet comes from CustomStylesheet; the StyleIndex values 12 to 22 set
                // in GenerateSheetData are indexes into its cell formats, so the two must stay in
                // step.
                var stylesPart = document.WorkbookPart.AddNewPart<WorkbookStylesPart>();
                Stylesheet stylesheet = new CustomStylesheet();
                stylesheet.Save(stylesPart);

                var workbook = new Workbook();
                var fileVersion = new FileVersion { ApplicationName = Texts.Get(10171) };
                // Sheet ids start at 1 and rise by one per table, so the nth table gets SheetId n.
                uint id = 1;

                var sheets = new Sheets();

                foreach (DataTable table in objects.Tables)
                {
                    List<string> HeaderColumns = new List<string>();
                    var sheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    // This relationship id is what links the Sheet entry built below to this
                    // worksheet part.
                    string sheetPartId = workbookPart.GetIdOfPart(sheetPart);
                    // A non-blank Header replaces the column names for every table alike;
                    // "Name|Qty" gives the header entries Name and Qty whatever columns a table
                    // has.
                    if (!String.IsNullOrWhiteSpace(Header))
                    {
                        // Split keeps empty entries, so "A||B" gives three entries; the blank
                        // middle one still gets a width but no header cell.
                        HeaderColumns = Header.Split('|').ToList();
                    }
                    else
                    {
                        // Without Header, the header list is the table's own column names in
                        // column order.
                        table.Columns.Cast<DataColumn>().AsEnumerable().Select(c => c.ColumnName).ToList().ForEach(name => HeaderColumns.Add(name.ToString()));
                    }

                    // Widths follow the header list, not the table; when there are fewer header
                    // entries than table columns, the extra columns get no width entry.
                    int totalColumns = HeaderColumns.Count;

                    var columns = new Columns();

                    for (int i = 0; i < totalColumns; i++)
                    {

                        // Width is the header text length plus 5, so "Price" gives 10 and a blank
                        // entry gives 5. Min and max are the same 1-based index, so each entry
                        // sizes exactly one column.
                        int colwidth = HeaderColumns[i].Length + 5;
                        var column = new CustomColumn((uint)(i + 1), (uint)(i + 1), colwidth);

                        columns.Append(column);

                    }

                    var worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet();
                    // Columns goes in before the SheetData appended below because SpreadsheetML
                    // requires cols to precede sheetData inside a worksheet.
                    worksheet.Append(columns);
                    // The tab name is the table's TableName.
                    Sheet sheet = new Sheet() { Name = table.TableName, SheetId = id, Id = sheetPartId };

                    sheets.Append(sheet);

                    // isTotal is passed on as GenerateSheetData's IsIncludeDataRow flag.
                    var xx = GenerateSheetData(table, HeaderColumns, isTotal, lstHeader, lstFooter, IsWithHeader, MarketPrecision, isOnlyGroup);
                    worksheet.Append(xx);
                    sheetPart.Worksheet = worksheet;
                    sheetPart.Worksheet.Save();
                    id++;
                }

                // fileVersion is appended ahead of sheets to keep the element order the workbook
                // schema expects.
                workbook.Append(fileVersion);
                workbook.Append(sheets);

                document.WorkbookPart.Workbook = workbook;
                document.WorkbookPart.Workbook.Save();
                document.Close();
            }
        }

        /// <summary>
        /// Builds the same workbook as Create, step for step, and returns true once it is saved. A
        /// failure is not reported as false; any exception from the SDK or GenerateSheetData
        /// propagates to the caller.
        /// </summary>
        public bool CreateFII(string fileName, DataSet objects, bool isTotal = false, string Header = "", List<string> lstHeader = null, List<string> lstFooter = null, bool IsWithHeader = true, int MarketPrecision = 0, bool isOnlyGroup = false)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook))
            {
                bool blnResult = false;
                var workbookPart = document.AddWorkbookPart();
                var stylesPart = document.WorkbookPart.AddNewPart<WorkbookStylesPart>();
                Stylesheet stylesheet = new CustomStylesheet();
                stylesheet.Save(stylesPart);

                var workbook = new Workbook();
                var fileVersion = new FileVersion { ApplicationName = Texts.Get(10171) };
                uint id = 1;

                var sheets = new Sheets();

                foreach (DataTable table in objects.Tables)
                {
                    List<string> HeaderColumns = new List<string>();
                    var sheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    string sheetPartId = workbookPart.GetIdOfPart(sheetPart);
                    if (!String.IsNullOrWhiteSpace(Header))
                    {
                        HeaderColumns = Header.Split('|').ToList();
                    }
                    else
                    {
                        table.Columns.Cast<DataColumn>().AsEnumerable().Select(c => c.ColumnName).ToList().ForEach(name => HeaderColumns.Add(name.ToString()));
                    }

                    int totalColumns = HeaderColumns.Count;

                    var columns = new Columns();

                    for (int i = 0; i < totalColumns; i++)
                    {

                        int colwidth = HeaderColumns[i].Length + 5;
                        var column = new CustomColumn((uint)(i + 1), (uint)(i + 1), colwidth);

                        columns.Append(column);

                    }

                    var worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet();

                    // As in Create, cols must come before sheetData in the worksheet.
                    worksheet.Append(columns);

                    Sheet sheet = new Sheet() { Name = table.TableName, SheetId = id, Id = sheetPartId };

                    sheets.Append(sheet);

                    var xx = GenerateSheetData(table, HeaderColumns, isTotal, lstHeader, lstFooter, IsWithHeader, MarketPrecision, isOnlyGroup);
                    worksheet.Append(xx);
                    sheetPart.Worksheet = worksheet;
                    sheetPart.Worksheet.Save();

                    id++;
                }

                workbook.Append(fileVersion);
                workbook.Append(sheets);

                document.WorkbookPart.Workbook = workbook;
                document.WorkbookPart.Workbook.Save();
                document.Close();
                // blnResult is only ever set to true, immediately before returning.
                blnResult = true;
                return blnResult;
            }
        }

        /// <summary>
        /// Builds the rows of one table, using rowIndex as the 1-based sheet row number that each
        /// section advances in turn. A null table yields an empty SheetData. IsWithHeader is a
        /// nullable bool read with .Value, so it must not be null; Create and CreateFII always pass
        /// a value.
        /// </summary>
        private static SheetData GenerateSheetData(DataTable dt, List<string> HeaderColumns, bool IsIncludeDataRow, List<string> lstHeader, List<string> lstFooter, bool? IsWithHeader, int MarketPrecision = 0, bool isOnlyGroup = false)
        {
            var sheetData = new SheetData();

            if (dt == null)
            {
                return sheetData;
            }

            // Column letters for the first 1000 positions, "A" through "ALL"; GetRange below
            // throws ArgumentException if a table or header list needs more than 1000 columns.
            List<string> listExcelColumns = Enumerable.Range(0, 1000).Select(pos => GetColumnAlphabeticIndex(pos)).ToList();
            // Letters are taken by the larger of the table's column count and the header list
            // count, so a pipe-separated Header with more entries than the table has columns
            // still has a letter for each header cell.
            var colHeaders = listExcelColumns.GetRange(0, Math.Max(dt.Columns.Count, HeaderColumns.Count));

            int rwCount = dt.Rows.Count;
            int clCount = dt.Columns.Count;
            int rowIndex = 1;

            // Each non-blank title line becomes one row of height 50 holding a single text cell in
            // column A. Blank lines are skipped without using up a row.
            if (lstHeader != null)
            {
                foreach (string headerRow in lstHeader)
                {
                    if (!String.IsNullOrWhiteSpace(headerRow))
                    {
                        var Row = new Row();
                        Row.RowIndex = (UInt32)rowIndex;
                        Row.Height = 50;
                        var headerCell = new TextCell(colHeaders[0].ToString(), headerRow, rowIndex);
                        Row.Append(headerCell);
                        sheetData.Append(Row);
                        rowIndex++;
                    }
                }

                // One blank row separates written title lines from what follows. With two title
                // lines in rows 1 and 2, rowIndex reaches 3 and then 4, so the header lands on row
                // 4. If every line was blank, no gap is left.
                if (rowIndex > 1)
                {
                    rowIndex++;
                }
            }

            // The header row takes the current rowIndex. Blank header entries get no cell, but
            // later entries keep their own letters because i still advances.
            if (IsWithHeader.Value)
            {
                Row headerRow = new Row();
                headerRow.RowIndex = (UInt32)rowIndex;

                for (int i = 0; i < HeaderColumns.Count; i++)
                {
                    if (!String.IsNullOrWhiteSpace(HeaderColumns[i]))
                    {
                        var headerCell = new HeaderCell(colHeaders[i].ToString(), HeaderColumns[i], rowIndex);
                        headerRow.Append(headerCell);
                    }
                }

                sheetData.Append(headerRow);
            }
            else
            {
                // With no header row, stepping back one row lets the data loop's pre-increment
                // place the first data row where the header would have been, for example on row 1
                // when there are no title lines.
                rowIndex--;
            }

            // rowIndex is incremented before each row, so data rows follow directly under the
            // header, one per DataRow.
            for (int j = 0; j < rwCount; j++)
            {
                rowIndex++;
                DataRow dr = dt.Rows[j];
                var row = new Row { RowIndex = (UInt32)rowIndex };

                // i pairs each DataColumn with its letter in colHeaders, so cells fill columns A,
                // B, C and onward in table column order, independent of the header list.
                int i = 0;
                foreach (DataColumn column in dt.Columns)
                {
                    if (dr[column] != null)
                    {
                        // Style overrides on data cells are applied only when title lines were
                        // passed; without lstHeader, number cells keep NumberCell's own style.
                        if (lstHeader != null)
                        {
                            if (column.IsNumeric() || column.IsDouble())
                            {
                                // Formatting with the invariant culture keeps a dot as the decimal
                                // separator whatever the thread culture, so 1234.5 is written as
                                // "1234.5".
                                string value = Convert.ToString(dr[column], System.Globalization.CultureInfo.InvariantCulture).Trim();

                                
                                NumberCell num = new NumberCell(colHeaders[i].ToString(), value, rowIndex);
                                // Two specific column names, compared after upper-casing, take
                                // their style from MarketPrecision. Values 1 to 10 map to
                                // StyleIndex 13 to 22 (precision plus 12, so 4 gives 16). Any
                                // other non-zero value gives 12, and 0 leaves the default style.
                                if (column.ColumnName.ToUpperInvariant().Equals(Texts.Get(10216)) || column.ColumnName.ToUpperInvariant().Equals(Texts.Get(10237)))
                                {
                                    if (MarketPrecision != 0)
                                    {
                                        switch (MarketPrecision)
                                        {
                                            case 1:
                                                num.StyleIndex = 13;
                                                break;
                                            case 2:
                                                num.StyleIndex = 14;
                                                break;
                                            case 3:
                                                num.StyleIndex = 15;
                                                break;
                                            case 4:
                                                num.StyleIndex = 16;
                                                break;
                                            case 5:
                                                num.StyleIndex = 17;
                                                break;
                                            case 6:
                                                num.StyleIndex = 18;
                                                break;
                                            case 7:
                                                num.StyleIndex = 19;
                                                break;
                                            case 8:
                                                num.StyleIndex = 20;
                                                break;
                                            case 9:
                                                num.StyleIndex = 21;
                                                break;
                                            case 10:
                                                num.StyleIndex = 22;
                                                break;
                                            default:
                                                num.StyleIndex = 12;
                                                break;
                                        }
                                    }
                                    
                                }
                                else
                                {
                                    // Other named columns get fixed styles: five names share
                                    // StyleIndex 14, one gets 16 and one gets 18. Every remaining
                                    // number column keeps the default.
                                    if (column.ColumnName.ToUpperInvariant().Equals(Texts.Get(10252)) || column.ColumnName.ToUpperInvariant().Equals(Texts.Get(10277)) || column.ColumnName.ToUpperInvariant().Equals(Texts.Get(10296)) || column.ColumnName.ToUpperInvariant().Equals(Texts.Get(10319)) || column.ColumnName.ToUpperInvariant().Equals(Texts.Get(10340)))
                                    {
                                        num.StyleIndex = 14;
                                    }
                                    else if (column.ColumnName.ToUpperInvariant().Equals(Texts.Get(10365)))
                                    {
                                        num.StyleIndex = 16;
                                    }
                                    else if (column.ColumnName.ToUpperInvariant().Equals(Texts.Get(10388)))
                                    {
                                        num.StyleIndex = 18;
                                    }
                                }
                                row.Append(num);
                            }
                            else
                            {
                                // Values of other column types pass through BLL.bllBase.String
                                // with true as its second argument and are written as text cells.
                                string value = BLL.bllBase.String(dr[column], true);
                                TextCell t = new TextCell(colHeaders[i].ToString(), value, rowIndex);
                                row.Append(t);
                            }
                        }
                        else
                        {
                            // Without title lines, cells are typed the same way, but no StyleIndex
                            // is set on them.
                            if (column.IsDouble() || column.IsNumeric())
                            {
                                string value = Convert.ToString(dr[column], System.Globalization.CultureInfo.InvariantCulture).Trim();
                                NumberCell n = new NumberCell(colHeaders[i].ToString(), value, rowIndex);
                                row.Append(n);
                            }
                            else
                            {
                                string value = BLL.bllBase.String(dr[column], true);
                                TextCell t = new TextCell(colHeaders[i].ToString(), value, rowIndex);
                                row.Append(t);
                            }
                        }
                    }
                    // i advances for every column, even when no cell was added, so letters stay
                    // aligned with table columns.
                    i++;
                }

                sheetData.Append(row);
            }

            // The totals row goes directly under the last data row, or under the header when the
            // table has no rows.
            if (IsIncludeDataRow)
            {
                rowIndex++;
                Row dataRow = new Row { RowIndex = (UInt32)rowIndex };

                // Unlike data rows, the totals row applies the column styles whether or not
                // lstHeader was passed; the two branches below differ only in their nesting.
                int i = 0;
                foreach (DataColumn column1 in dt.Columns)
                {
                    if (lstHeader != null)
                    {
                        if (column1.IsNumeric() || column1.IsDouble())
                        {
                            // GetColumnTotal returns a sum, an average or an empty string,
                            // depending on the column name and isOnlyGroup.
                            string value = GetColumnTotal(dt, column1, isOnlyGroup);

                            NumberCell num = new NumberCell(colHeaders[i].ToString(), value, rowIndex);

                            if (column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10216)) || column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10237)))
                            {
                                if (MarketPrecision != 0)
                                {
                                    switch (MarketPrecision)
                                    {
                                        case 1:
                                            num.StyleIndex = 13;
                                            break;
                                        case 2:
                                            num.StyleIndex = 14;
                                            break;
                                        case 3:
                                            num.StyleIndex = 15;
                                            break;
                                        case 4:
                                            num.StyleIndex = 16;
                                            break;
                                        case 5:
                                            num.StyleIndex = 17;
                                            break;
                                        case 6:
                                            num.StyleIndex = 18;
                                            break;
                                        case 7:
                                            num.StyleIndex = 19;
                                            break;
                                        case 8:
                                            num.StyleIndex = 20;
                                            break;
                                        case 9:
                                            num.StyleIndex = 21;
                                            break;
                                        case 10:
                                            num.StyleIndex = 22;
                                            break;
                                        default:
                                            num.StyleIndex = 12;
                                            break;
                                    }
                                }
                                
                            }
                            else
                            {
                                if (column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10252)) || column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10277)) || column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10296)) || column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10319)) || column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10340)))
                                    num.StyleIndex = 14; else if (column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10365))) num.StyleIndex = 16; else if (column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10388))) num.StyleIndex = 18;
                            }

                            dataRow.Append(num);
                        }
                        else
                        {
                            // Text columns get an empty text cell, so the totals row still has a
                            // cell in every column.
                            string value = "";
                            TextCell t = new TextCell(colHeaders[i].ToString(), value, rowIndex);
                            dataRow.Append(t);
                        }
                    }
                    else
                    {
                        if (column1.IsDouble() || column1.IsNumeric())
                        {
                            string value = GetColumnTotal(dt, column1, isOnlyGroup);
                            NumberCell n = new NumberCell(colHeaders[i].ToString(), value, rowIndex);

                            if (column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10216)) || column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10237)))
                            {
                                if (MarketPrecision != 0)
                                {
                                    switch (MarketPrecision)
                                    {
                                        case 1:
                                            n.StyleIndex = 13;
                                            break;
                                        case 2:
                                            n.StyleIndex = 14;
                                            break;
                                        case 3:
                                            n.StyleIndex = 15;
                                            break;
                                        case 4:
                                            n.StyleIndex = 16;
                                            break;
                                        case 5:
                                            n.StyleIndex = 17;
                                            break;
                                        case 6:
                                            n.StyleIndex = 18;
                                            break;
                                        case 7:
                                            n.StyleIndex = 19;
                                            break;
                                        case 8:
                                            n.StyleIndex = 20;
                                            break;
                                        case 9:
                                            n.StyleIndex = 21;
                                            break;
                                        case 10:
                                            n.StyleIndex = 22;
                                            break;
                                        default:
                                            n.StyleIndex = 12;
                                            break;
                                    }
                                }
                               
                            }
                            else
                            {
                                if (column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10252)) || column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10277)) || column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10296)) || column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10319)) || column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10340)))
                                    n.StyleIndex = 14; else if (column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10365))) n.StyleIndex = 16; else if (column1.ColumnName.ToUpperInvariant().Equals(Texts.Get(10388))) n.StyleIndex = 18;
                            }
                            dataRow.Append(n);
                        }
                        else
                        {
                            string value = "";
                            TextCell t = new TextCell(colHeaders[i].ToString(), value, rowIndex);
                            dataRow.Append(t);
                        }
                    }
                    i++;
                }

                sheetData.Append(dataRow);
            }

            // Footer lines begin after one blank row. If the totals row is row 10, rowIndex moves
            // to 11, the first non-blank footer lands on 12 and the next on 13. An empty list
            // still advances rowIndex but writes nothing.
            if (lstFooter != null)
            {
                rowIndex++;

                foreach (string footerRow in lstFooter)
                {
                    if (!String.IsNullOrWhiteSpace(footerRow))
                    {
                        rowIndex++;
                        var Row = new Row();
                        Row.RowIndex = (UInt32)rowIndex;
                        // Each footer line is one text cell in column A with the default row
                        // height.
                        var headerCell = new TextCell(colHeaders[0].ToString(), footerRow, rowIndex);
                        Row.Append(headerCell);
                        sheetData.Append(Row);
                    }
                }
            }

            return sheetData;
        }

        /// <summary>
        /// Picks a total for one column from its upper-cased name. Names in the summed list add up
        /// every row, names in the averaged list take the mean, and any other name yields an empty
        /// string, which is passed on as the cell value. isOnlyGroup replaces both lists with a
        /// different, shorter set. Values are read through BLL.bllBase.Double, and results are
        /// formatted with the invariant culture.
        /// </summary>
        private static string GetColumnTotal(DataTable table, DataColumn column, bool isOnlyGroup)
        {
            string[] arrWatchedReturn = {Texts.Get(10411), Texts.Get(10432), Texts.Get(10451), Texts.Get(10466), Texts.Get(10252), Texts.Get(10485), Texts.Get(10277), Texts.Get(10516), Texts.Get(10533), Texts.Get(10319), Texts.Get(10296) };
            string[] arrAverageReturn = { Texts.Get(10237), Texts.Get(10554), Texts.Get(10216), Texts.Get(10388) };
            if(isOnlyGroup)
            {
                arrWatchedReturn  = new string[]{ Texts.Get(10340), Texts.Get(10252), Texts.Get(10485), Texts.Get(10319), Texts.Get(10296) };
                arrAverageReturn = new string[]{Texts.Get(8730)};
            }

            string sTotal = string.Empty;

            // Contains uses ordinal string equality, so a list entry must match the upper-cased
            // column name exactly. Summing a table with no rows gives 0, written as "0".
            if (arrWatchedReturn.Contains(column.ColumnName.ToUpperInvariant()))
            {
                sTotal = Convert.ToString(table.Rows.Cast<DataRow>().AsEnumerable().Sum(c => BLL.bllBase.Double(c[column])), System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (table.Rows.Count > 0 && arrAverageReturn.Contains(column.ColumnName.ToUpperInvariant()))
            {
                // Enumerable.Average throws on an empty sequence, so a table with no rows leaves
                // an averaged column's total blank, while a summed column yields 0.
                sTotal = Convert.ToString(table.Rows.Cast<DataRow>().AsEnumerable().Average(c => BLL.bllBase.Double(c[column])), System.Globalization.CultureInfo.InvariantCulture);
            }

            return sTotal;
        }

        /// <summary>
        /// Converts a zero-based column position to Excel letters in bijective base 26. The leading
        /// letters come from recursing on pos / 26 - 1, and the last letter from pos % 26. For
        /// example, 27 gives "A" then "B", so "AB"; 702 gives "AA" then "A", so "AAA"; and 999
        /// gives "ALL".
        /// </summary>
        private static string GetColumnAlphabeticIndex(int pos)
        {
            if (pos < 26)
            {
                // 65 is the code point of 'A', so positions 0 to 25 map to "A" through "Z".
                return char.ConvertFromUtf32(65 + pos);
            }
            return GetColumnAlphabeticIndex(pos / 26 - 1) + GetColumnAlphabeticIndex(pos % 26);
        }
    }
}
