/*
 * Turns DataTable contents into Excel XML spreadsheet text by filling placeholder tokens in
 * template files read from the ExcelTemplate folder under the application base directory.
 * generateFile builds one sheet per non-empty table of a DataSet through GenerateSheet and writes
 * the combined workbook. ExportData writes a single table straight into the master template
 * instead. Both paths build rows the same way: a header row, one row per data row styled by column
 * type and row parity, an optional summary row, then optional report header and footer rows.
 * FormatField, BuildStringOfRow, BuildHeaderFooter and GenerateSummaryRow produce the cell and row
 * markup as plain text.
 */
using ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;

namespace BLL.Common
{
    /// <summary>
    /// Declares no fields of its own; every method works only on the tables, lists and builders
    /// passed to it.
    /// </summary>
    public class ExcelFactory : BllDisposable
    {
        public ExcelFactory() : base()
        {
        }

        /// <summary>
        /// Writes nothing when the DataSet has no tables. Tables without rows add no sheet, so a
        /// DataSet whose tables are all empty still writes a workbook with the sheet placeholder
        /// replaced by an empty string. An existing file at Path is overwritten.
        /// </summary>
        public void generateFile(string Path, DataSet ds, string HeaderCol = "", List<string> lstHeaderRpt = null, List<string> lstFooterRpt = null)
        {
            StringBuilder sb_sheet = new StringBuilder("");
            StringBuilder sb_file = new StringBuilder("");
            try
            {
                // The master template must exist under the base directory; otherwise
                // File.ReadAllText throws and the exception reaches the caller.
                sb_file = new StringBuilder(File.ReadAllText(string.Format(@"{0}ExcelTemplate\masterExport.xml", AppDomain.CurrentDomain.BaseDirectory)));
                if (ds.Tables.Count > 0)
                {
                    //Generate Sheet
                    foreach (DataTable table2 in ds.Tables)
                    {
                        if (table2.Rows.Count > 0)
                        {
                            sb_sheet.Append(GenerateSheet(table2, HeaderCol, lstHeaderRpt, lstFooterRpt));
                        }
                    }

                    // StringBuilder.Replace substitutes every occurrence of the token, so a
                    // template holding it twice would get the sheets twice.
                    sb_file.Replace("##SHEET_TEMPLATE##", sb_sheet.ToString());

                    var s = sb_file.ToString();

                    File.WriteAllText(Path, s.ToString());

                    // Polls IsFileLocked with no delay until the written file can be opened
                    // exclusively, and only then returns to the caller.
                    while (IsFileLocked(Path))
                    {
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Any exception from File.Open counts as locked, including a missing file or a permission
        /// error. FileMode.Open with the default sharing of none fails while any other handle is
        /// open. A successful open is closed at once in finally.
        /// </summary>
        private bool IsFileLocked(string file)
        {
            FileStream stream = null;

            try
            {
                stream = File.Open(file, FileMode.Open);
            }
            catch (Exception)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Returns an empty builder for a null table or one with no rows. Otherwise it returns the
        /// Sheet.xml template with the table name, rows, report header and report footer
        /// placeholders filled.
        /// </summary>
        public StringBuilder GenerateSheet(DataTable mDataTable, string HeaderCol = "", List<string> lstHeaderRpt = null, List<string> lstFooterRpt = null)
        {
            StringBuilder sb_sheet = new StringBuilder("");
            if (mDataTable == null)
                return sb_sheet;

            if (mDataTable.Rows.Count > 0)
            {
                var s_row = new StringBuilder();
                StringBuilder sb_head = null,
                     sb_foot = null;
                var lstFields = new List<string>();
                if (string.IsNullOrWhiteSpace(HeaderCol))
                {
                    mDataTable.Columns.Cast<DataColumn>().AsEnumerable().Select(a => a.ColumnName.ToString()).ToList().ForEach(m => lstFields.Add(FormatField(m, "Header", "String")));
                }
                else
                {
                    // A pipe list such as "Name|Amount||Date" gives three header cells, because
                    // empty pieces are dropped; the count need not match the table's columns.
                    HeaderCol.Split('|').Select(x => x.ToString()).Where(a => !string.IsNullOrEmpty(a)).ToList().ForEach(m => lstFields.Add(FormatField(m, "Header", "String")));
                }
                //build Header
                BuildStringOfRow(s_row, lstFields, "Header", mDataTable);

                foreach (DataRow dr in mDataTable.Rows)
                {
                    // lstFields held the header cells, and it is reused for every row, so it is
                    // cleared before each row's cells are added.
                    lstFields.Clear();
                    foreach (DataColumn sd in mDataTable.Columns)
                    {
                        var sCellVal = bllBase.String(dr[sd], true);
                        // Numeric columns become Number cells, except a cell whose trimmed text is
                        // "-", which is written as an empty String cell instead.
                        if (sd.IsNumeric())
                        {
                            // Numeric cells take the Number style on rows IsEvenRow accepts and
                            // NumberOddEven on the others.
                            if (dr.IsEvenRow())
                            {
                                if (sCellVal.Trim() == "-")
                                    lstFields.Add(FormatField(string.Empty, "StyleRowRight", "String"));
                                else
                                    lstFields.Add(FormatField(string.Format(sCellVal, "{0:0,0.00}"), "Number", "Number"));
                            }
                            else
                            {
                                if (sCellVal.Trim() == "-")
                                    lstFields.Add(FormatField(string.Empty, "Style", "String"));
                                else
                                    lstFields.Add(FormatField(string.Format(sCellVal, "{0:0,0.00}"), "NumberOddEven", "Number"));
                            }

                        }
                        else
                        {
                            // Text cells alternate between StyleRowRight and Style by the same row
                            // test.
                            if (dr.IsEvenRow())
                                lstFields.Add(FormatField(sCellVal, "StyleRowRight", "String"));
                            else
                                lstFields.Add(FormatField(sCellVal, "Style", "String"));
                        }
                    }

                    // An empty style makes BuildStringOfRow emit a plain Row with no Column
                    // elements.
                    BuildStringOfRow(s_row, lstFields, "", mDataTable);
                }
                // The summary row is added only when explicit header text was given; sheets headed
                // by the raw column names get none.
                if (!string.IsNullOrWhiteSpace(HeaderCol))
                {
                    GenerateSummaryRow(mDataTable, s_row);
                }
                //Sheet Table
                sb_sheet = new StringBuilder(File.ReadAllText(string.Format(@"{0}ExcelTemplate\Sheet.xml", AppDomain.CurrentDomain.BaseDirectory)));
                // Replace edits sb_sheet in place and returns that same builder, so s, cc and the
                // later locals all refer to one object.
                var s = sb_sheet.Replace("##TABLE_NAME##", mDataTable.TableName);
                var cc = sb_sheet.Replace("##TEMPLATE_TABLE##", s_row.ToString());

                #region ##Header##
                sb_head = new StringBuilder();
                // Each non-blank entry becomes its own row holding one StyleRowRight cell.
                if (lstHeaderRpt != null)
                {
                    foreach (var h in lstHeaderRpt)
                    {
                        if (!string.IsNullOrWhiteSpace(h))
                            BuildHeaderFooter(sb_head, FormatField(h, "StyleRowRight", "String"));
                    }
                    // If every entry was blank, the placeholder is simply removed.
                    var ss = sb_sheet.Replace("##TEMPLATE_HEADER##", string.IsNullOrWhiteSpace(sb_head.ToString()) ? string.Empty : sb_head.ToString());
                }
                else
                {
                    // A null list still clears the token, so no raw placeholder is left in the
                    // output.
                    var sss = sb_sheet.Replace("##TEMPLATE_HEADER##", string.Empty);
                }
                #endregion

                #region ##Footer##
                sb_foot = new StringBuilder();
                if (lstFooterRpt != null)
                {
                    foreach (var h in lstFooterRpt)
                    {
                        if (!string.IsNullOrWhiteSpace(h))
                            BuildHeaderFooter(sb_foot, FormatField(h, "StyleRowRight", "String"));
                    }
                    var ssf = sb_sheet.Replace("##TEMPLATE_FOOTER##", string.IsNullOrWhiteSpace(sb_foot.ToString()) ? string.Empty : sb_foot.ToString());
                }
                else
                {
                    var sssf = sb_sheet.Replace("##TEMPLATE_FOOTER##", string.Empty);
                }
                #endregion


            }
            return sb_sheet;
        }

        /// <summary>
        /// Does nothing for a null table or one with no rows. The rows go straight into the master
        /// template's ##TEMPLATE_TABLE## token; no sheet template or table name substitution is
        /// used.
        /// </summary>
        public void ExportData(DataTable mDataTable, string Path, string HeaderCol = "", List<string> lstHeaderRpt = null, List<string> lstFooterRpt = null)
        {
            if (mDataTable == null)
                return;

            if (mDataTable.Rows.Count > 0)
            {
                var s_row = new StringBuilder();
                StringBuilder sb_head = null,
                     sb_foot = null;
                var lstFields = new List<string>();
                if (string.IsNullOrWhiteSpace(HeaderCol))
                {
                    mDataTable.Columns.Cast<DataColumn>().AsEnumerable().Select(a => a.ColumnName.ToString()).ToList().ForEach(m => lstFields.Add(FormatField(m, "Header", "String")));
                }
                else
                {
                    HeaderCol.Split('|').Select(x => x.ToString()).Where(a => !string.IsNullOrEmpty(a)).ToList().ForEach(m => lstFields.Add(FormatField(m, "Header", "String")));
                }
                //build Header
                BuildStringOfRow(s_row, lstFields, "Header", mDataTable);

                foreach (DataRow dr in mDataTable.Rows)
                {
                    lstFields.Clear();
                    foreach (DataColumn sd in mDataTable.Columns)
                    {
                        var sCellVal = bllBase.String(dr[sd], true);
                        if (sd.IsNumeric())
                        {
                            if (dr.IsEvenRow())
                            {
                                if (sCellVal.Trim() == "-")
                                    lstFields.Add(FormatField(string.Empty, "StyleRowRight", "String"));
                                else
                                    lstFields.Add(FormatField(string.Format(sCellVal, "{0:0,0.00}"), "Number", "Number"));
                            }
                            else
                            {
                                if (sCellVal.Trim() == "-")
                                    lstFields.Add(FormatField(string.Empty, "Style", "String"));
                                else
                                    lstFields.Add(FormatField(string.Format(sCellVal, "{0:0,0.00}"), "NumberOddEven", "Number"));
                            }

                        }
                        else
                        {
                            if (dr.IsEvenRow())
                                lstFields.Add(FormatField(sCellVal, "StyleRowRight", "String"));
                            else
                                lstFields.Add(FormatField(sCellVal, "Style", "String"));
                        }
                    }

                    BuildStringOfRow(s_row, lstFields, "", mDataTable);
                }
                if (!string.IsNullOrWhiteSpace(HeaderCol))
                {
                    GenerateSummaryRow(mDataTable, s_row);
                }
                //Sheet Table
                var sb_book = new StringBuilder("");
                // Passing false overwrites Path. The file is created or truncated as soon as the
                // writer opens, before the template is read.
                StreamWriter sw = new StreamWriter(Path, false);
                sb_book = new StringBuilder(File.ReadAllText(string.Format(@"{0}ExcelTemplate\masterExport.xml", AppDomain.CurrentDomain.BaseDirectory)));
                var bal = sb_book.Replace("##TEMPLATE_TABLE##", s_row.ToString());


                #region ##Header##
                sb_head = new StringBuilder();
                if (lstHeaderRpt != null)
                {
                    foreach (var h in lstHeaderRpt)
                    {
                        if (!string.IsNullOrWhiteSpace(h))
                            BuildHeaderFooter(sb_head, FormatField(h, "StyleRowRight", "String"));
                    }
                    var ss = sb_book.Replace("##TEMPLATE_HEADER##", string.IsNullOrWhiteSpace(sb_head.ToString()) ? string.Empty : sb_head.ToString());
                }
                else
                {
                    var sss = sb_book.Replace("##TEMPLATE_HEADER##", string.Empty);
                }
                #endregion

                #region ##Footer##
                sb_foot = new StringBuilder();
                if (lstFooterRpt != null)
                {
                    foreach (var h in lstFooterRpt)
                    {
                        if (!string.IsNullOrWhiteSpace(h))
                            BuildHeaderFooter(sb_foot, FormatField(h, "StyleRowRight", "String"));
                    }
                    var ssf = sb_book.Replace("##TEMPLATE_FOOTER##", string.IsNullOrWhiteSpace(sb_foot.ToString()) ? string.Empty : sb_foot.ToString());
                }
                else
                {
                    var sssf = sb_book.Replace("##TEMPLATE_FOOTER##", string.Empty);
                }
                #endregion


                sw.Write(sb_book.ToString());
                // Dispose flushes the buffered text and closes the file.
                sw.Dispose();
            }
        }

        /// <summary>
        /// Only data is XML-escaped; Style and Type are inserted as given. For example, ("A&amp;B",
        /// "Header", "String") gives &lt;Cell&gt;&lt;Data
        /// ss:Type="String"&gt;A&amp;amp;B&lt;/Data&gt;&lt;NamedCell
        /// ss:Name="Header"/&gt;&lt;/Cell&gt;.
        /// </summary>
        public static string FormatField(string data, string Style, string Type)
        {
            return string.Format("<Cell><Data ss:Type=\"{2}\">{0}</Data><NamedCell ss:Name=\"{1}\"/></Cell>", System.Security.SecurityElement.Escape(data), Style, Type);
        }

        /// <summary>
        /// Build String of Row for sheet
        /// </summary>
        public static void BuildStringOfRow(StringBuilder strBuilder, List<string> lstFields, string lcStyle, DataTable dt)
        {
            // The header call also writes one Column element per DataTable column, so these come
            // before the first Row. Their count follows the table's columns, not the number of
            // header cells.
            if (lcStyle == "Header")
            {
                foreach (DataColumn col1 in dt.Columns)
                {
                    double width = col1.Width();
                    strBuilder.AppendLine(string.Format(@"<Column ss:Width=""{0}""/>", width));
                }
                strBuilder.AppendLine("<Row ss:Height=\"17\">");
            }
            else
            {
                strBuilder.AppendLine("<Row>");
            }

            // Cells are joined with newlines; an empty list yields an empty row.
            strBuilder.AppendLine(string.Join(Environment.NewLine, lstFields.ToArray()));

            strBuilder.AppendLine("</Row>");
        }
        /// <summary>
        /// Build Header & Footer
        /// </summary>
        public static void BuildHeaderFooter(StringBuilder mStringBuilder, string Content)
        {
            // Every row written here carries ss:Index="2", so several report lines all get that
            // same index.
            mStringBuilder.AppendLine("<Row ss:Index=\"2\">");
            mStringBuilder.AppendLine(Content);
            mStringBuilder.AppendLine("</Row>");
        }

        public static void buildSummary(List<string> lstFields, StringBuilder sb)
        {
            // Uses the same 17-point height as the header row.
            sb.AppendLine(@"<Row ss:Height=""17"">");
            sb.AppendLine(string.Join(Environment.NewLine, lstFields.ToArray()));
            sb.AppendLine("</Row>");
        }

        public static void GenerateSummaryRow(DataTable mDataTable, StringBuilder sb)
        {
            // Column names are upper-cased with the invariant culture before lookup, so "Amt_Rp"
            // matches AMT_RP. For example, AMT_RP values 10 and 20.5 sum to 30.5, and RATIO values
            // 1 and 2 average to 1.5.
            string[] lstSum = { "TXN_COUNT", "AMT_RP", "AMT_T2_RP", "AMT_PTF_RP", "AMT_TOT_RP", "AMT_RP_PROPOSAL", "AMT_T2_PROPOSAL", "AMT_PTF_PROPOSAL" };
            string[] lstAvg = { "CUTENO", "RATIO", "TOTAL_RDARIO" };
            var lstSummary = new List<string>();
            foreach (DataColumn dc in mDataTable.Columns)
            {
                if (lstSum.Contains(dc.ColumnName.ToUpperInvariant()))
                    lstSummary.Add(FormatField(string.Format(mDataTable.Rows.Cast<DataRow>().AsEnumerable().Sum(x => bllBase.Double(x[dc])).ToString(), "{0:0,0.00}"), "SummaryCol", "Number"));
                else if (lstAvg.Contains(dc.ColumnName.ToUpperInvariant()))
                {
                    // Average throws on an empty sequence, but both callers reach this only when
                    // the table has at least one row.
                    lstSummary.Add(FormatField(string.Format(mDataTable.Rows.Cast<DataRow>().AsEnumerable().Average(x => bllBase.Double(x[dc])).ToString(), "{0:0,0.00}"), "SummaryCol", "Number"));
                }
                else
                {
                    // Every other column, numeric or not, gets the literal text SUMMARY, which
                    // keeps the summary cells aligned with the data columns.
                    lstSummary.Add(FormatField("SUMMARY", "SummaryCol", "String"));
                }
            }
            // Appended after the data rows in the same builder, so the summary becomes the last
            // row of the table markup.
            buildSummary(lstSummary, sb);
        }
    }
}
