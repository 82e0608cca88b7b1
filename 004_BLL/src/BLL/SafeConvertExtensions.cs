using System;

namespace BLL
{
    /// <summary>
    /// The safe converters the audit views read cells with: a null or DBNull cell, or one that
    /// does not convert, gives the type's empty value ("", 0, DateTime.MinValue) in place of an
    /// exception.
    /// </summary>
    public static class SafeConvertExtensions
    {
        public static string ToSafeString(this object value)
        {
            return value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value);
        }

        public static decimal ToSafeDecimal(this object value)
        {
            decimal result;
            return value == null || value == DBNull.Value || !decimal.TryParse(Convert.ToString(value), out result) ? 0m : result;
        }

        public static int ToSafeInt(this object value)
        {
            int result;
            return value == null || value == DBNull.Value || !int.TryParse(Convert.ToString(value), out result) ? 0 : result;
        }

        public static DateTime ToSafeDateTime(this object value)
        {
            if (value is DateTime) return (DateTime)value;
            DateTime result;
            return value == null || value == DBNull.Value || !DateTime.TryParse(Convert.ToString(value), out result) ? DateTime.MinValue : result;
        }
    }
}
