using System;
using System.Data;

namespace BLL
{
    public partial class bllBase
    {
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
    }
}
