/*
 * Turns raw database column values into C# values, treating null, DBNull and text that is empty
 * after trimming as blank. Each converter asks IsBlank first and returns the type's empty value
 * for blank input: empty string, false, zero, default DateTime, or null in the nullable forms.
 * Other input goes to the matching Convert method, so text that does not parse raises that
 * method's exception.
 */
using System;
using System.Globalization;

namespace Model
{
    /// <summary>
    /// Conversions of database column values, as bllBase does them: DBNull or a blank value gives
    /// the type's empty value.
    /// </summary>
    public static class ModelConverters
    {
        /// <summary>
        /// Blankness is judged on the string form, so whitespace counts as blank, while a byte
        /// array is blank only when null or DBNull.
        /// </summary>
        static bool IsBlank(object value) => value == null || value == DBNull.Value || Convert.ToString(value).Trim() == string.Empty;

        public static string String(this object value) => IsBlank(value) ? string.Empty : Convert.ToString(value).Trim();
        public static string StringWithoutTrim(this object value) => value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value);
        public static bool Boolean(this object value)
        {
            if (IsBlank(value)) return false;
            string text = Convert.ToString(value).Trim();
            // Numbers are read with the invariant culture first: "1" or "-2" gives true, and "0"
            // or "0.00" gives false.
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out double number)) return number != 0;
            // Non-numeric text is true for "Y" in any case; anything else goes to
            // Convert.ToBoolean, which reads "true" and "false".
            return text.Equals("Y", StringComparison.OrdinalIgnoreCase) || Convert.ToBoolean(text);
        }
        public static byte[] Byte(this object value) => IsBlank(value) ? null : (byte[])value;
        public static short Int16(this object value) => IsBlank(value) ? (short)0 : Convert.ToInt16(value);
        /// <summary>
        /// Convert.ToInt32 rounds a fraction to the nearest even integer, so 2.5 gives 2 and 3.5
        /// gives 4.
        /// </summary>
        public static int Int32(this object value) => IsBlank(value) ? 0 : Convert.ToInt32(value);
        public static long Int64(this object value) => IsBlank(value) ? 0 : Convert.ToInt64(value);
        public static double Double(this object value) => IsBlank(value) ? 0 : Convert.ToDouble(value);
        /// <summary>
        /// Has no this parameter, so it is called as ModelConverters.Decimal(value) rather than as
        /// an extension.
        /// </summary>
        public static decimal Decimal(object value) => IsBlank(value) ? 0 : Convert.ToDecimal(value);
        public static DateTime DateTime(this object value) => IsBlank(value) ? new DateTime() : Convert.ToDateTime(value);
        public static DateTime? NullableDateTime(this object value) => IsBlank(value) ? (DateTime?)null : Convert.ToDateTime(value);
        /// <summary>
        /// Parses with the current culture and writes day first; the slashes in the pattern become
        /// the current culture's date separator.
        /// </summary>
        public static string GetDateInStringFormat(string value) => IsBlank(value) ? string.Empty : Convert.ToDateTime(value).ToString("dd/MM/yyyy");

        /// <summary>The same conversions, giving null for a blank value.</summary>
        public static class Nullable
        {
            public static int? Int32(string value) => IsBlank(value) ? (int?)null : Convert.ToInt32(value);
            public static long? Int64(string value) => IsBlank(value) ? (long?)null : Convert.ToInt64(value);
            public static double? Double(string value) => IsBlank(value) ? (double?)null : Convert.ToDouble(value);
        }
    }
}
