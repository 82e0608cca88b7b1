using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace BLL
{
    public partial class bllBase
    {
        /// <summary>
        /// A column's whole number as text, as the client information's look-up readers take it;
        /// a blank value or DBNull gives the empty string (a space when Nullval is false).
        /// </summary>
        public static string Integer(object ColumnValue, bool Nullval = true)
        {
            string lcValue = String(ColumnValue, Nullval);
            return string.IsNullOrWhiteSpace(lcValue) ? lcValue : Convert.ToInt32(Convert.ToDecimal(lcValue)).ToString();
        }

        /// <summary>
        /// A column's date as text, "dd/MM/yyyy" as the screens print dates; a blank value or DBNull
        /// gives the empty string (a space when Nullval is false).
        /// </summary>
        public static string Date(object ColumnValue, bool Nullval = true)
        {
            string lcValue = String(ColumnValue, Nullval);
            return string.IsNullOrWhiteSpace(lcValue) ? lcValue : Convert.ToDateTime(ColumnValue).ToString("dd/MM/yyyy");
        }

        /// <summary>
        /// Maps each item of the sequence with the converter, in order, into a new list.
        /// </summary>
        public static List<TOut> Conv<TIn, TOut>(IEnumerable<TIn> items, Func<TIn, TOut> converter)
        {
            return items.Select(converter).ToList();
        }

        /// <summary>
        /// The value of a row's column, as the cash segment screen's mappers read it; a column the
        /// row's table lacks gives null.
        /// </summary>
        public static object getDataRow(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) ? row[column] : null;
        }

        /// <summary>
        /// The text of a row's column, trimmed when asked; a column the row's table lacks, or a
        /// DBNull, gives the empty string.
        /// </summary>
        public static string getColumnValue(DataRow row, string column, bool trim = false)
        {
            if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
                return string.Empty;
            string value = Convert.ToString(row[column]);
            return trim ? value.Trim() : value;
        }

        /// <summary>
        /// A flag column's value as a bool: "1", "Y" and "True" (any case) are true, anything
        /// else, an empty value or DBNull is false.
        /// </summary>
        public static bool Bool(object ColumnValue)
        {
            string value = Convert.ToString(ColumnValue).Trim();
            return value == "1" || value.Equals("Y", StringComparison.OrdinalIgnoreCase) || value.Equals("True", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The log form the report screens call with named flags: cLogDateHeader stamps the line
        /// with the time, cNormalTextOnNewLine ends it with a new line.
        /// </summary>
        public static void WriteLog(string FileName, string Message, bool cLogDateHeader, bool cNormalTextOnNewLine)
        {
            WriteLog(FileName, Message, ".log", cLogDateHeader, cNormalTextOnNewLine);
        }

        /// <summary>A setting of the host's configuration, read under its own name (null when absent).</summary>
        public static string GetSetting(string tcName)
        {
            return System.Configuration.ConfigurationManager.AppSettings[tcName];
        }
    }
}
