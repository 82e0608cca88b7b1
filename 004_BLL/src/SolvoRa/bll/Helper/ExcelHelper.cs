/*
 * Writes a list of objects to a new .xlsx file with the Open XML SDK. Create builds the workbook,
 * one worksheet, a styles part and the column widths, then fills the sheet with CreateSheetData.
 * CreateSheetData reads the public properties of T by reflection and maps them, in order, to
 * column letters from GetString. It writes a header row, one row per object with the cell kind
 * taken from each value's runtime type, and a totals row. Header names are matched to properties
 * by position, so headerNames needs at least as many entries as T has public properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace SolvoRa.bll.Helper
{
    class ExcelHelper
    {
       
        public void Create<T>(string fileName, List<T> objects, string sheetName, List<string> headerNames)
        {

            // The using block disposes the package if a later step throws.
            using (var document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = document.AddWorkbookPart();

                WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                // Styles come from CustomStylesheet, and the totals row uses its style indexes 9
                // and 10.
                var stylePath = document.WorkbookPart.AddNewPart<WorkbookStylesPart>();
                Stylesheet st = new CustomStylesheet();
                st.Save(stylePath);


                // This relationship id links the Sheet entry below to the worksheet part.
                string relationshipId = workbookPart.GetIdOfPart(worksheetPart);


                Workbook workbook = new Workbook();
                FileVersion fileVersion = new FileVersion();
                fileVersion.ApplicationName = "Microsoft Office Excel";


                Worksheet worksheet = new Worksheet();

                int CellCount;
                CellCount = headerNames.Count;
                Columns columns = new Columns();
                for (int i = 0; i < CellCount; i++)
                {
                    // Each column is five characters wider than its header text, e.g. a 6-letter
                    // header gets width 11. Widths follow headerNames, not the properties.
                    int width = (headerNames[i].Length + 5);
                    CustomColumn column = new CustomColumn((UInt32)(i + 1), (UInt32)(i + 1), width);
                    columns.Append(column);
                }
                // Columns is appended before SheetData, the order the spreadsheet schema requires.
                worksheet.Append(columns);


                Sheets sheets = new Sheets();
                Sheet sheet = new Sheet() { Name = sheetName, SheetId = (UInt32Value)1U, Id = relationshipId };
                sheets.Append(sheet);

                workbook.Append(fileVersion);
                workbook.Append(sheets);


                SheetData sheetData = CreateSheetData(objects, headerNames);
                worksheet.Append(sheetData);

                worksheetPart.Worksheet = worksheet;
                worksheetPart.Worksheet.Save();

                document.WorkbookPart.Workbook = workbook;
                document.WorkbookPart.Workbook.Save();

                document.Close();
            }
        }

        private static SheetData CreateSheetData<T>(List<T> objects, List<string> headerNames)
        {
            SheetData sheetData = new SheetData();
            if (objects != null)
            {
                List<string> lstPropertyName = GetPropertyInfo<T>();

                // Letters for the first 1000 columns only; GetRange throws for a type with more
                // than 1000 public properties.
                var columnNames = Enumerable.Range(0, 1000).Select(x => GetString(x)).ToList();

                List<string> lst = columnNames.GetRange(0, lstPropertyName.Count);

                int rowCount = objects.Count;
                int colCount = lstPropertyName.Count;

                Row headerRow = new Row();
                int index = 1;
                // Row 1 is the header, so data rows use indexes 2 through rowCount + 1.
                headerRow.RowIndex = (UInt32)index;

                for (int j = 0; j < colCount; j++)
                {
                    var headerCell = new HeaderCell(lst[j].ToString(), headerNames[j], index);
                    headerRow.Append(headerCell);
                }

                sheetData.Append(headerRow);

                for (int i = 0; i < rowCount; i++)
                {
                    index = index + 1;
                    var item = objects[i];
                    Row dataRow = new Row() { RowIndex = (UInt32)index };
                    for (int j = 0; j < colCount; j++)
                    {
                        string propertyName = lstPropertyName[j];

                        // Finds the property on the object's runtime type, using a name taken from
                        // T.
                        var prop = item.GetType().GetProperty(propertyName);

                        if (prop != null)
                        {
                            var value = prop.GetValue(item, null);

                            // A null value or a missing property writes no cell, leaving a gap in
                            // that row.
                            if (value != null)
                            {

                                if (value.GetType() == typeof(string))
                                {
                                    TextCell cell = new TextCell(lst[j].ToString(), value.ToString(), index);
                                    dataRow.Append(cell);
                                }
                                else if (value.GetType() == typeof(bool))
                                {
                                    var booleandata = ((bool)value == true) ? "Yes" : "No";
                                    TextCell cell = new TextCell(lst[j].ToString(), booleandata, index);
                                    dataRow.Append(cell);
                                }
                                else if (value.GetType() == typeof(DateTime))
                                {
                                    DateCell cell = new DateCell(lst[j].ToString(), (DateTime)(value), index);
                                    dataRow.Append(cell);
                                }
                                else if (value.GetType() == typeof(decimal) || value.GetType() == typeof(double))
                                {
                                    // The invariant culture keeps a point as the decimal
                                    // separator, e.g. 1234.5 is written as "1234.5".
                                    FormatedNumberCell cell = new FormatedNumberCell(lst[j].ToString(), Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), index);
                                    dataRow.Append(cell);
                                }
                                else
                                {
                                    long number;
                                    // Other types become numeric cells only if their text parses
                                    // as a long, e.g. the int 42. A float 1.5 or an enum name is
                                    // written as text.
                                    if (long.TryParse(value.ToString(), out number))
                                    {
                                        NumberCell cell = new NumberCell(lst[j].ToString(), value.ToString(), index);
                                        dataRow.Append(cell);
                                    }
                                    else
                                    {
                                        TextCell cell = new TextCell(lst[j].ToString(), value.ToString(), index);
                                        dataRow.Append(cell);
                                    }
                                }
                            }
                        }

                    }

                    sheetData.Append(dataRow);

                }
                // Added only when there is data; the totals row index is rowCount + 2.
                if (rowCount > 0)
                {
                index = index + 1;
                Row dataRowtotal = new Row() { RowIndex = (UInt32)index };
                for (int j = 0; j < colCount; j++)
                {
                    // The totals cells follow the first object's values, so a null there leaves
                    // that cell out.
                    var item = objects[0];
                    string propertyName = lstPropertyName[j];

                    var prop = item.GetType().GetProperty(propertyName);

                    if (prop != null)
                    {
                        var value = prop.GetValue(item, null);

                        if (value != null)
                        {
                            // The first column holds the label Total in place of a sum.
                            if (j == 0)
                            {
                                TextCell cell = new TextCell(lst[j].ToString(), "Total", index);
                                cell.StyleIndex = 10;
                                dataRowtotal.Append(cell);
                            }
                            else if (value.GetType() == typeof(decimal) || value.GetType() == typeof(double))
                            {
                                string columnname = lst[j].ToString();

                                // For 3 data rows in column C this gives =SUM(C2 : C4), covering
                                // rows 2 to rowCount + 1.
                                string columnname1 = columnname + 2;
                                string columnname2 = columnname + (rowCount + 1);
                                string fomula = "=SUM(" + columnname1 + " : " + columnname2 + ")";

                                FomulaCell cell = new FomulaCell(lst[j].ToString(), fomula, index);
                                cell.StyleIndex = 9;
                                dataRowtotal.Append(cell);
                            }
                            else
                            {
                                TextCell cell = new TextCell(lst[j].ToString(), string.Empty, index);
                                cell.StyleIndex = 10;
                                dataRowtotal.Append(cell);
                            }
                        }
                    }

                }
                sheetData.Append(dataRowtotal);
                }
            }
            return sheetData;
        }

        private static List<string> GetPropertyInfo<T>()
        {
            var t = typeof(T);
            var properties = t.GetProperties();
            var propertyNames = properties.Select(propertyInfo => propertyInfo.Name).ToList();
            return propertyNames;
        }

        private static string GetString(int index)
        {
            if (index < 26)
            {
                return ((char)('A' + index)).ToString();
            }
            // Bijective base 26: 25 gives Z, 26 gives AA, 52 gives BA and 701 gives ZZ.
            return GetString((index / 26) - 1) + GetString(index % 26);
        }
    }
}
