/*
 * Writes a list of objects to a new single-sheet spreadsheet file at the given path, with one row
 * per object and one column per public property of T. WriteSpreadsheet creates the package parts
 * (workbook, one worksheet and a stylesheet), sets column entries from the header captions, and
 * hands the cell grid to BuildSheetData. BuildSheetData reads property values by reflection, picks
 * a cell kind from each value's runtime type, and ends with a footer row that sums the decimal and
 * double columns. GetColumnName supplies the letter names used in cell references, and
 * GetPropertyNames fixes the column order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Reflection;

namespace Reports
{
    class SpreadsheetWriter
    {
        public void WriteSpreadsheet<T>(string path, List<T> data, string tabName, List<string> headerCodes)
        {
            // The file at path is created here and written when the package is disposed.
            using (SpreadsheetDocument package = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = package.AddWorkbookPart();
                WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                // The stylesheet is saved before any cells exist, so the StyleIndex values set in
                // the footer refer to entries in this custom stylesheet.
                WorkbookStylesPart stylesPart = package.WorkbookPart.AddNewPart<WorkbookStylesPart>();

                Stylesheet stylesheet = new SolvoRa.bll.Helper.CustomStylesheet();

                stylesheet.Save(stylesPart);

                // This relationship id is what ties the Sheet entry below to the worksheet part;
                // without it the workbook would list a tab with no content.
                string relationshipId = workbookPart.GetIdOfPart(worksheetPart);

                Workbook workbook = new Workbook();
                FileVersion fileVersion = new FileVersion();
                fileVersion.ApplicationName = "Microsoft Office Excel";

                Worksheet worksheet = new Worksheet();

                // Column entries follow headerCodes, while data cells follow T's properties, so
                // the two lists are expected to line up one to one.
                int numberOfColumns = headerCodes.Count;

                Columns columns = new Columns();
                for (int i = 0; i < numberOfColumns; i++)
                {
                    // Each column's size value is the caption length plus 5, e.g. a caption
                    // "Amount" (6 chars) gives 11.
                    int len = 5 + headerCodes[i].Length;
                    Column column = new SolvoRa.bll.Helper.CustomColumn((uint)(i + 1), (uint)(i + 1), len);
                    columns.Append(column);
                }

                // Columns must be appended before the sheet data, because the worksheet schema
                // puts cols ahead of sheetData.
                worksheet.Append(columns);

                Sheets sheets = new Sheets();
                Sheet sheet = new Sheet()
                {
                    Name = tabName,
                    SheetId = 1,
                    Id = relationshipId
                };
                sheets.Append(sheet);

                // The worksheet is saved into its part before the workbook is built; the Sheet
                // entry only needs the relationship id, not the saved content.
                worksheet.Append(BuildSheetData(data, headerCodes));
                worksheetPart.Worksheet = worksheet;
                worksheetPart.Worksheet.Save();

                // fileVersion is appended before sheets because the workbook schema orders
                // fileVersion ahead of sheets.
                workbook.Append(fileVersion);

                workbook.Append(sheets);

                package.WorkbookPart.Workbook = workbook;

                package.WorkbookPart.Workbook.Save();
                package.Close();
            }
        }

        /// <summary>
        /// Builds a header row at row 1, one row per entity from row 2, and a footer row after the
        /// last entity. A null list gives an empty SheetData with no header; an empty list gives
        /// the header and an empty footer at row 2.
        /// </summary>
        private static SheetData BuildSheetData<T>(List<T> entities, List<string> headerCodes)
        {
            SheetData result = new SheetData();
            if (entities != null)
            {
                List<string> columnsCode = GetPropertyNames<T>();
                // Letter names for the first 1000 column indexes; GetRange throws if T has more
                // than 1000 public properties.
                List<string> alphabets = Enumerable.Range(0, 1000).Select(x => GetColumnName(x)).ToList();
                List<string> alphabetsCustom = alphabets.GetRange(0, columnsCode.Count);
                int lenEntities = entities.Count;
                int lencolumnsCode = columnsCode.Count;
                Row rowHeader = new Row();
                int rowIndex = 1;
                rowHeader.RowIndex = (UInt32)rowIndex;
                for (int j = 0; j < lencolumnsCode; j++)
                {
                    // headerCodes is indexed by property position, so it must have at least as
                    // many entries as T has public properties or this throws.
                    SolvoRa.bll.Helper.HeaderCell headerCell = new SolvoRa.bll.Helper.HeaderCell(alphabetsCustom[j].ToString(), headerCodes[j], rowIndex);
                    rowHeader.Append(headerCell);
                }
                result.Append(rowHeader);
                for (int i = 0; i < lenEntities; i++)
                {
                    rowIndex++;
                    T entity = entities[i];

                    Row row = new Row();
                    row.RowIndex = (UInt32)rowIndex;

                    for (int j = 0; j < lencolumnsCode; j++)
                    {
                        string code = columnsCode[j];
                        // The lookup uses the entity's runtime type with a name taken from T, so a
                        // derived object still yields only T's columns.
                        PropertyInfo property = entity.GetType().GetProperty(code);

                        // A missing property or a null value appends no cell, leaving that column
                        // blank in the row.
                        if (property != null)
                        {
                            var value = property.GetValue(entity, null);

                            if (value != null)
                            {
                                if (value.GetType() == typeof(string))
                                {
                                    SolvoRa.bll.Helper.TextCell textCell = new SolvoRa.bll.Helper.TextCell(alphabetsCustom[j].ToString(), value.ToString(), rowIndex);
                                    row.Append(textCell);
                                }
                                else if (value.GetType() == typeof(bool))
                                {
                                    // Booleans are written as the text "Yes" or "No" rather than
                                    // as spreadsheet booleans.
                                    string val = (bool)value ? "Yes" : "No";
                                    SolvoRa.bll.Helper.TextCell boolCell = new SolvoRa.bll.Helper.TextCell(alphabetsCustom[j].ToString(), val, rowIndex);
                                    row.Append(boolCell);
                                }
                                else if (value.GetType() == typeof(DateTime))
                                {
                                    SolvoRa.bll.Helper.DateCell dateCell = new SolvoRa.bll.Helper.DateCell(alphabetsCustom[j].ToString(), (DateTime)value, rowIndex);
                                    row.Append(dateCell);
                                }
                                else if (value.GetType() == typeof(decimal) || value.GetType() == typeof(double))
                                {
                                    // Invariant culture keeps the decimal point fixed, e.g. 1234.5
                                    // becomes "1234.5" whatever the current culture.
                                    SolvoRa.bll.Helper.FormatedNumberCell formattedCell = new SolvoRa.bll.Helper.FormatedNumberCell(alphabetsCustom[j].ToString(), Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), rowIndex);
                                    row.Append(formattedCell);
                                }
                                else if (long.TryParse(value.ToString(), out long parsed))
                                {
                                    SolvoRa.bll.Helper.NumberCell numberCell = new SolvoRa.bll.Helper.NumberCell(alphabetsCustom[j].ToString(), value.ToString(), rowIndex);
                                    row.Append(numberCell);
                                }
                                else
                                {
                                    SolvoRa.bll.Helper.TextCell otherCell = new SolvoRa.bll.Helper.TextCell(alphabetsCustom[j].ToString(), value.ToString(), rowIndex);
                                    row.Append(otherCell);
                                }
                            }
                        }
                    }

                    result.Append(row);
                }

                rowIndex++;
                Row rowFooter = new Row();
                rowFooter.RowIndex = (UInt32)rowIndex;

                // Footer cell kinds are chosen from the first entity only; if its value for a
                // column is null, that column gets no footer cell.
                if (lenEntities > 0)
                {
                    for (int j = 0; j < lencolumnsCode; j++)
                    {
                        T entity = entities[0];
                        string code = columnsCode[j];
                        PropertyInfo property = entity.GetType().GetProperty(code);

                        if (property != null)
                        {
                            var value = property.GetValue(entity, null);
                            if (value != null)
                            {
                                // The first column always holds the fixed label, whatever its
                                // type.
                                if (j == 0)
                                {
                                    SolvoRa.bll.Helper.TextCell labelCell = new SolvoRa.bll.Helper.TextCell(alphabetsCustom[j].ToString(), "SÁT SS", rowIndex);
                                    labelCell.StyleIndex = 10;
                                    rowFooter.Append(labelCell);
                                }
                                else if (value.GetType() == typeof(decimal) || value.GetType() == typeof(double))
                                {
                                    string columnHeader = alphabetsCustom[j].ToString();
                                    string startCell = columnHeader + "2";
                                    // Data occupy rows 2 to lenEntities + 1; with 3 entities in
                                    // column C the formula is "SUM(C2:C4)" and the footer sits on
                                    // row 5.
                                    string endCell = columnHeader + (lenEntities + 1).ToString();
                                    string formula = "SUM(" + startCell + ":" + endCell + ")";

                                    SolvoRa.bll.Helper.FomulaCell formulaCell = new SolvoRa.bll.Helper.FomulaCell(alphabetsCustom[j].ToString(), formula, rowIndex);
                                    formulaCell.StyleIndex = 9;
                                    rowFooter.Append(formulaCell);
                                }
                                else
                                {
                                    SolvoRa.bll.Helper.TextCell emptyCell = new SolvoRa.bll.Helper.TextCell(alphabetsCustom[j].ToString(), "", rowIndex);
                                    emptyCell.StyleIndex = 10;
                                    rowFooter.Append(emptyCell);
                                }
                            }
                        }
                    }
                }

                result.Append(rowFooter);
            }

            return result;
        }

        private static List<string> GetPropertyNames<T>()
        {
            PropertyInfo[] properties = typeof(T).GetProperties();
            return properties.Select(property => property.Name).ToList();
        }

        /// <summary>
        /// Converts a zero-based index to a column name: 0 gives "A", 25 "Z", 26 gives
        /// GetColumnName(0) + GetColumnName(0) = "AA", 701 gives "ZZ", and 702 gives "AAA".
        /// </summary>
        private static string GetColumnName(int index)
        {
            if (index < 26)
            {
                return ((char)(65 + index)).ToString();
            }

            // Subtracting 1 after dividing makes the leading part zero-based, so there is no zero
            // digit and "Z" is followed by "AA".
            return GetColumnName(index / 26 - 1) + GetColumnName(index % 26);
        }
    }
}
