using System;
using System.Data;

namespace BLL
{
    /// <summary>
    /// The column readers bllBenToClient's row mappers call on a row and no file holds, written
    /// from their callers: the value of the named column, empty (no text, 0 or no date) when the
    /// row has no such column or holds no value there, taken as the type of the property it is
    /// given to.
    /// </summary>
    public static class DatatableColumnValues
    {
        public static ColumnValue DatatableStringColumnValue(this DataRow vRow, string vColumn)
        {
            return Read(vRow, vColumn);
        }

        public static ColumnValue DatatableDecimalColumnValue(this DataRow vRow, string vColumn)
        {
            return Read(vRow, vColumn);
        }

        public static ColumnValue DatatableDecimalColumnValueNullAbsent(this DataRow vRow, string vColumn)
        {
            return Read(vRow, vColumn);
        }

        public static ColumnValue DatatableDateColumnValue(this DataRow vRow, string vColumn)
        {
            return Read(vRow, vColumn);
        }

        private static ColumnValue Read(DataRow vRow, string vColumn)
        {
            if (vRow == null || !vRow.Table.Columns.Contains(vColumn) || vRow[vColumn] == DBNull.Value)
                return new ColumnValue(null);
            return new ColumnValue(vRow[vColumn]);
        }
    }

    /// <summary>A column's value as the property it is given to takes it (see DatatableColumnValues).</summary>
    public struct ColumnValue
    {
        private readonly object mValue;

        public ColumnValue(object vValue)
        {
            mValue = vValue;
        }

        public static implicit operator string(ColumnValue v) { return v.mValue == null ? string.Empty : Convert.ToString(v.mValue).Trim(); }
        public static implicit operator decimal(ColumnValue v) { return v.mValue == null ? 0 : Convert.ToDecimal(v.mValue); }
        public static implicit operator double(ColumnValue v) { return v.mValue == null ? 0 : Convert.ToDouble(v.mValue); }
        public static implicit operator int(ColumnValue v) { return v.mValue == null ? 0 : Convert.ToInt32(v.mValue); }
        public static implicit operator long(ColumnValue v) { return v.mValue == null ? 0 : Convert.ToInt64(v.mValue); }
        public static implicit operator DateTime(ColumnValue v) { return v.mValue == null ? DateTime.MinValue : Convert.ToDateTime(v.mValue); }
        public static implicit operator decimal?(ColumnValue v) { return v.mValue == null ? (decimal?)null : Convert.ToDecimal(v.mValue); }
        public static implicit operator double?(ColumnValue v) { return v.mValue == null ? (double?)null : Convert.ToDouble(v.mValue); }
        public static implicit operator DateTime?(ColumnValue v) { return v.mValue == null ? (DateTime?)null : Convert.ToDateTime(v.mValue); }
    }
}
