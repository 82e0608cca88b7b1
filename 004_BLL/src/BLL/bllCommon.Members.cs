// Members of bllCommon that its callers use and no file of the source holds, written for this build
// from their callers: the 16-argument CreateCSVFile in the layout most callers pass it, and GetTable.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace BLL
{
    public partial class bllCommon
    {
        /// <summary>
        /// Writes dt as delimited text to tcFilePath (under tcFolder when one is given) and returns
        /// the path written. tcHeaders and tcColumns are lists split on "&lt;:Delimiter:&gt;", or
        /// on commas when that marker is absent; a trailing empty entry is dropped. An empty header
        /// list writes the table's column names, an empty column list every column. A column entry
        /// (single quotes trimmed) that names a column of dt writes its value; any other entry is
        /// written as it stands. tcFormats gives, column by column, the format of date values.
        /// Text values are enclosed in tcQuote (every value when tlQuoteAll); DBNull writes
        /// tcNullText. tcTitle and tcFooter, when given, are lines written before the header and
        /// after the rows; tlAppend adds to an existing file; tlSubset keeps only the columns
        /// named in tcSubset (comma-separated).
        /// </summary>
        public static string CreateCSVFile(DataTable dt, string tcFolder, string tcFilePath, string tcHeaders, string tcColumns,
            string tcFormats, string tcSeparator = ",", string tcQuote = "\"", bool tlHeader = true, string tcTitle = "",
            string tcNullText = "", string tcFooter = "", bool tlAppend = false, bool tlQuoteAll = false, string tcSubset = "",
            bool tlSubset = false)
        {
            string path = string.IsNullOrEmpty(tcFolder) ? tcFilePath : Path.Combine(tcFolder, tcFilePath);
            string separator = string.IsNullOrEmpty(tcSeparator) ? "," : tcSeparator;
            string quote = tcQuote ?? "";

            List<string> columns = CsvList(tcColumns);
            if (columns.Count == 0)
                columns = dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
            List<string> headers = CsvList(tcHeaders);
            if (headers.Count == 0)
                headers = columns.Select(c => c.Trim().Trim('\'')).ToList();
            List<string> formats = CsvList(tcFormats);

            List<int> kept = Enumerable.Range(0, columns.Count).ToList();
            if (tlSubset)
            {
                var subset = new HashSet<string>(CsvList(tcSubset).Select(s => s.Trim()), StringComparer.OrdinalIgnoreCase);
                kept = kept.Where(i => subset.Contains(columns[i].Trim().Trim('\''))).ToList();
            }

            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);

            using (var sw = new StreamWriter(path, tlAppend, Encoding.UTF8))
            {
                if (!string.IsNullOrEmpty(tcTitle))
                    sw.WriteLine(tcTitle);
                if (tlHeader)
                    sw.WriteLine(string.Join(separator, tlSubset
                        ? kept.Where(i => i < headers.Count).Select(i => headers[i]) : headers));
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted)
                        continue;
                    var fields = new List<string>();
                    foreach (int i in kept)
                    {
                        string name = columns[i].Trim().Trim('\'');
                        if (!dt.Columns.Contains(name))
                        {
                            fields.Add(name);
                            continue;
                        }
                        object value = dr[name];
                        string text;
                        if (value == null || value == DBNull.Value)
                            text = tcNullText ?? "";
                        else if (value is DateTime date && i < formats.Count && formats[i].Trim().Length > 1)
                            text = date.ToString(formats[i].Trim());
                        else
                            text = Convert.ToString(value);
                        if (quote.Length > 0 && (tlQuoteAll || value is string))
                            text = quote + text.Replace(quote, quote + quote) + quote;
                        fields.Add(text);
                    }
                    sw.WriteLine(string.Join(separator, fields));
                }
                if (!string.IsNullOrEmpty(tcFooter))
                    sw.WriteLine(tcFooter);
            }
            return path;
        }

        private static List<string> CsvList(string tcList)
        {
            if (string.IsNullOrEmpty(tcList))
                return new List<string>();
            string marker = "<:Delimiter:>";
            var list = (tcList.Contains(marker) ? tcList.Split(new[] { marker }, StringSplitOptions.None) : tcList.Split(',')).ToList();
            if (list.Count > 0 && list[list.Count - 1].Length == 0)
                list.RemoveAt(list.Count - 1);
            return list;
        }

        /// <summary>
        /// The table expression a client list reads: the rows of tcTable that tcCondition (a where
        /// clause as the caller writes it) selects.
        /// </summary>
        public string GetTable(string tcTable, string tcCondition)
        {
            return "(select * from " + tcTable + " " + tcCondition + ")";
        }

        // The NSE reporting types a screen passes to bllTerminal's mapping jobs (compared for
        // equality only). No file gives their values, so each name stands for itself.
        public enum enumReportingTypeNSE
        {
            KYC
        }

        // Separators the branch trade transfer splits its lock list on (bllAutoBrTransTransfer):
        // C_COMMA and C_BLANK hold what their names say; C_INPUTFIELD, a separator no file shows,
        // is "~", the separator the data layer's status texts use. Not in the source, written for
        // this build.
        public const string C_COMMA = ",";
        public const string C_BLANK = "";
        public const string C_INPUTFIELD = "~";


        /// <summary>
        /// A number setting of the host's configuration, read under its own name; tcField names
        /// the part of it read (its value). An absent setting gives 0.
        /// </summary>
        public static int ConfigValue(string tcName, string tcField)
        {
            return Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings[tcName]);
        }
    }
}
