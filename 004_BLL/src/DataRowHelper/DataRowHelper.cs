// DataRowHelper, which no file holds, written for this build from its callers (bllTurnoverdetails):
// a row's column read as the type of its default, the default where the row lacks the column or
// holds no value there.
using System;
using System.Data;

namespace DataRowHelper
{
    public static class DataRowHelper
    {
        public static T GetColumnValue<T>(DataRow row, string columnName, T defaultValue)
        {
            if (row == null || !row.Table.Columns.Contains(columnName) || row[columnName] == DBNull.Value)
                return defaultValue;
            return (T)Convert.ChangeType(row[columnName], typeof(T));
        }
    }
}
