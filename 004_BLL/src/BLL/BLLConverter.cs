/*
 * Typed, tolerant reads of ADO.NET DataRow values, written as extension methods that find a column
 * by name or index and pass the raw cell (sometimes first turned into text) to
 * Model.ModelConverters for the actual conversion. Many name-based readers first ask the row's
 * table whether the column exists and return a fixed default (0, false, "", null or
 * DateTime.MinValue) when it does not. Index-based readers and several name-based ones index
 * straight in and let a missing column throw. GetDateTime, GetNullableDateTime and GetDateString
 * wrap their work in try/catch and return DateTime.MinValue or an empty string on any failure. A
 * few helpers work on whole tables instead: listing column names, wrapping rows as dynamic
 * objects, and re-encoding image bytes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;

namespace BLL
{
    public static partial class BLLConverter
    {

        /// <summary>
        /// The table's name indexer yields null for an unknown name, so a missing column skips both
        /// branches and falls through to DateTime.MinValue. String-typed columns are converted
        /// through their text, and other columns pass the raw cell. Any conversion exception also
        /// ends in MinValue.
        /// </summary>
        public static DateTime GetDateTime(this DataRow vDataRow, string vColumnName)
        {
            try
            {
                var column = vDataRow.Table.Columns[vColumnName];
                if (column?.DataType == typeof(string))
                {
                    return Model.ModelConverters.DateTime(Convert.ToString(vDataRow[vColumnName]));
                }
                    
                if (column != null)
                {
                    return Model.ModelConverters.DateTime(vDataRow[vColumnName]);
                }
                    
                return Convert.ToDateTime(System.DateTime.MinValue);
            }
            catch (Exception)
            {
                return Convert.ToDateTime(System.DateTime.MinValue);
            }
        }
        /// <summary>
        /// An index outside the column range throws from the indexer, and the catch turns that into
        /// DateTime.MinValue, so callers cannot tell a bad index from a bad value.
        /// </summary>
        public static DateTime GetDateTime(this DataRow vDataRow, int vColumnName)
        {
            try
            {
                var column = vDataRow.Table.Columns[vColumnName];
                if (column.DataType == typeof(string))
                {
                    return Model.ModelConverters.DateTime(Convert.ToString(vDataRow[vColumnName]));
                }
                return Model.ModelConverters.DateTime(vDataRow[vColumnName]);
            }
            catch (Exception)
            {
                return Convert.ToDateTime(System.DateTime.MinValue);
            }
        }
        /// <summary>
        /// There is no existence check here. An unknown name gives a null column, so the string
        /// branch is skipped and the row indexer then throws. The catch then returns
        /// DateTime.MinValue rather than null, and null comes back only if
        /// ModelConverters.NullableDateTime returns it.
        /// </summary>
        public static DateTime? GetNullableDateTime(this DataRow vDataRow, string vColumnName)
        {
            try
            {
                var column = vDataRow.Table.Columns[vColumnName];
                if (column?.DataType == typeof(string))
                    return Model.ModelConverters.NullableDateTime(Convert.ToString(vDataRow[vColumnName]));
                return Model.ModelConverters.NullableDateTime(vDataRow[vColumnName]);
            }
            catch (Exception)
            {
                return Convert.ToDateTime(System.DateTime.MinValue);
            }
        }
        /// <summary>
        /// Same as the name overload but by position; an out-of-range index is caught and yields
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime? GetNullableDateTime(this DataRow vDataRow, int vColumnName)
        {
            try
            {
                var column = vDataRow.Table.Columns[vColumnName];
                if (column.DataType == typeof(string))
                    return Model.ModelConverters.NullableDateTime(Convert.ToString(vDataRow[vColumnName]));
                return Model.ModelConverters.NullableDateTime(vDataRow[vColumnName]);
            }
            catch (Exception)
            {
                return Convert.ToDateTime(System.DateTime.MinValue);
            }
        }

        /// <summary>
        /// Converts through the cell's text. Convert.ToString turns DBNull into an empty string, so
        /// what ModelConverters.Nullable.Int32 does with "" decides the null case. A bad index
        /// throws, uncaught.
        /// </summary>
        public static Int32? GetNullableInt32(this DataRow vDataRow, int vColumnName)
        {
            return Model.ModelConverters.Nullable.Int32(Convert.ToString(vDataRow[vColumnName]));
        }
        /// <summary>
        /// Unlike most name-based readers here, the column is not checked first, so an unknown name
        /// throws from the row indexer.
        /// </summary>
        public static Int32? GetNullableInt32(this DataRow vDataRow, string vColumnName)
        {
            return Model.ModelConverters.Nullable.Int32(Convert.ToString(vDataRow[vColumnName]));
        }

        public static Int64? GetNullableInt64(this DataRow vDataRow, string vColumnName)
        {
            return Model.ModelConverters.Nullable.Int64(Convert.ToString(vDataRow[vColumnName]));
        }
        public static Int64? GetNullableInt64(this DataRow vDataRow, int vColumnName)
        {
            return Model.ModelConverters.Nullable.Int64(Convert.ToString(vDataRow[vColumnName]));
        }

        public static double? GetNullableDouble(this DataRow vDataRow, int vColumnName)
        {
            return Model.ModelConverters.Nullable.Double(Convert.ToString(vDataRow[vColumnName]));
        }
        public static double? GetNullableDouble(this DataRow vDataRow, string vColumnName)
        {
            return Model.ModelConverters.Nullable.Double(Convert.ToString(vDataRow[vColumnName]));
        }
        /// <summary>
        /// Returns null when the column is absent; otherwise the raw cell goes to
        /// ModelConverters.Byte.
        /// </summary>
        public static Byte[] GetByte(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
                return Model.ModelConverters.Byte(vDataRow[vColumnName]);
            else
                return null;
        }
        public static Byte[] GetByte(this DataRow vDataRow, int vColumnName)
        {
            return Model.ModelConverters.Byte(vDataRow[vColumnName]);
        }
        /// <summary>
        /// Column presence is checked against the passed table dt, not the row's own table. The row
        /// indexer can therefore still throw if dt has the column and the row's table does not.
        /// Returns "" when dt lacks it.
        /// </summary>
        public static string GetString(this DataRow vDataRow, string vColumnName, DataTable dt)
        {
            if (dt.Columns.Contains(vColumnName))
                return Model.ModelConverters.String(vDataRow[vColumnName]);
            else
                return "";
        }
        public static string GetString(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
                return Model.ModelConverters.String(vDataRow[vColumnName]);
            else
                return "";
        }
        /// <summary>
        /// With vTrim false and the column present, the text comes back untrimmed. Every other
        /// case, including vTrim false with a missing column, falls back to the two-argument
        /// GetString, which returns "" for an absent column.
        /// </summary>
        public static string GetString(this DataRow vDataRow, string vColumnName, bool vTrim)
        {
            if (!vTrim && vDataRow.Table.Columns.Contains(vColumnName))
                return Model.ModelConverters.StringWithoutTrim(vDataRow[vColumnName]);
            return GetString(vDataRow, vColumnName);
        }
        /// <summary>
        /// DBNull is checked first so only real values reach GetDateInStringFormat. Null cells and
        /// any exception, including an unknown column name from the row indexer, give String.Empty.
        /// </summary>
        public static string GetDateString(this DataRow vDataRow, string vColumnName)
        {
            try
            {
                if (!DBNull.Value.Equals(vDataRow[vColumnName]))
                {
                    return Model.ModelConverters.GetDateInStringFormat(Convert.ToString(vDataRow[vColumnName]));
                }
                return System.String.Empty;

            }
            catch (Exception)
            {
                return System.String.Empty;
            }
        }
        public static string GetString(this DataRow vDataRow, int vColumnName)
        {
            return Model.ModelConverters.String(vDataRow[vColumnName]);
        }
        /// <summary>
        /// No column check: an unknown name throws from the row indexer.
        /// </summary>
        public static decimal GetDecimal(this DataRow vDataRow, string vColumnName)
        {
            return Model.ModelConverters.Decimal(vDataRow[vColumnName]);
        }
        public static double GetDouble(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
                return Model.ModelConverters.Double(vDataRow[vColumnName]);
            else
                return 0;
        }
        /// <summary>
        /// The guard only compares against the column count: with 3 columns, index 2 is read and
        /// index 3 returns 0.
        /// </summary>
        public static double GetDoubleId(this DataRow vDataRow, int vColumnId)
        {
            if (vDataRow.Table.Columns.Count > vColumnId)
                return Model.ModelConverters.Double(vDataRow[vColumnId]);
            else
                return 0;
        }
        /// <summary>
        /// Returns "Y" only when the numeric value equals exactly 1, e.g. 1 gives "Y" and 0 or 2
        /// give "N". A missing column is also "N".
        /// </summary>
        public static string GetYN(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
            {
                if (Model.ModelConverters.Double(vDataRow[vColumnName]) == 1)
                    return "Y";
            }
            return "N";
        }
        public static double GetDouble(this DataRow vDataRow, int vColumnName)
        {
            return Model.ModelConverters.Double(vDataRow[vColumnName]);
        }
        public static bool GetBoolean(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
                return Model.ModelConverters.Boolean(vDataRow[vColumnName]);
            else
                return false;
        }
        public static bool GetBoolean(this DataRow vDataRow, int vColumnName)
        {
            return Model.ModelConverters.Boolean(vDataRow[vColumnName]);
        }
        /// <summary>
        /// Same behaviour as GetBoolean(string): false for a missing column.
        /// </summary>
        public static bool GetBool(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
                return Model.ModelConverters.Boolean(vDataRow[vColumnName]);
            else
                return false;
        }
        /// <summary>
        /// Reads the value as Int16 and narrows it to a byte with Convert.ToByte, which throws
        /// OverflowException outside 0–255, e.g. for 300 or -1. A missing column returns 0.
        /// </summary>
        public static byte GetButye(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
                return Convert.ToByte(Model.ModelConverters.Int16(vDataRow[vColumnName]));
            else
                return 0;
        }
        /// <summary>
        /// Neither GetStringWithoutTrim overload checks for the column, so an unknown name or index
        /// throws.
        /// </summary>
        public static string GetStringWithoutTrim(this DataRow vDataRow, int vColumnName)
        {
            return Model.ModelConverters.StringWithoutTrim(vDataRow[vColumnName]);
        }
        public static string GetStringWithoutTrim(this DataRow vDataRow, string vColumnName)
        {
            return Model.ModelConverters.StringWithoutTrim(vDataRow[vColumnName]);
        }
        public static Int16 GetInt16(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
                return Model.ModelConverters.Int16(vDataRow[vColumnName]);
            else
                return 0;
        }
        public static Int32 GetInt16(this DataRow vDataRow, int vColumnName)
        {
            return Model.ModelConverters.Int16(vDataRow[vColumnName]);
        }
        public static Int32 GetInt32(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
                return Model.ModelConverters.Int32(vDataRow[vColumnName]);
            else
                return 0;
        }
        public static Int32 GetInt32(this DataRow vDataRow, int vColumnName)
        {
            return Model.ModelConverters.Int32(vDataRow[vColumnName]);
        }
        public static Int64 GetInt64(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
                return Model.ModelConverters.Int64(vDataRow[vColumnName]);
            else
                return 0;
        }
        /// <summary>
        /// Parses the cell's text with Int64.TryParse instead of ModelConverters, so unparsable
        /// text yields 0 without an exception. For example, "42" gives 42, "4.5" or "abc" give 0,
        /// and DBNull becomes "" and then 0.
        /// </summary>
        public static Int64 GetInt64Try(this DataRow vDataRow, string vColumnName)
        {
            Int64 val = 0;
            if (vDataRow.Table.Columns.Contains(vColumnName))
            {
                System.Int64.TryParse(Convert.ToString(vDataRow[vColumnName]), out val);
                return val;
            }
            else
                return 0;
        }
        public static Int64 GetInt64(this DataRow vDataRow, int vColumnName)
        {
            return Model.ModelConverters.Int64(vDataRow[vColumnName]);
        }

        /// <summary>
        /// Decodes the bytes with System.Drawing and re-saves them in imgFormat, which is whatever
        /// format the caller passes, not only JPEG. Returns null when vByte is not a byte array or
        /// when decoding or saving throws, since the catch discards the exception.
        /// </summary>
        public static byte[] ConvertToJpegByte(object vByte, System.Drawing.Imaging.ImageFormat imgFormat)
        {
            byte[] jpegByte = null;
            try
            {
                byte[] p = vByte as byte[];
                if (p != null)
                {
                    // The source stream must stay open until Save finishes, because an Image
                    // created by FromStream can keep reading from that stream.
                    using (MemoryStream ms = new MemoryStream(p))
                    {
                        using (System.Drawing.Image returnImage = System.Drawing.Image.FromStream(ms))
                        using (MemoryStream outputStream = new MemoryStream())
                        {
                            returnImage.Save(outputStream, imgFormat);
                            jpegByte = outputStream.ToArray();
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return jpegByte;
        }



        /// <summary>
        /// Unlike GetString, a missing column gives null rather than "", so callers can tell an
        /// absent column from an empty value.
        /// </summary>
        public static string TryGetString(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
            {
                return Model.ModelConverters.String(vDataRow[vColumnName]);
            }
            else
            {
                return null;
            }

        }
        public static Int32 TryGetInt32(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
            {
                return Model.ModelConverters.Int32(vDataRow[vColumnName]);
            }
            else
            {
                return 0;
            }

        }
        public static Int64 TryGetInt64(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
            {
                return Model.ModelConverters.Int64(vDataRow[vColumnName]);
            }
            else
            {
                return 0;
            }
        }

        public static double TryGetdouble(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
            {
                return Model.ModelConverters.Double(vDataRow[vColumnName]);
            }
            else
            {
                return 0.00;
            }
        }

        /// <summary>
        /// A missing column returns default(DateTime), which equals DateTime.MinValue. There is no
        /// try/catch, so conversion failures propagate.
        /// </summary>
        public static DateTime TryGetDateTime(this DataRow vDataRow, string vColumnName)
        {
            if (vDataRow.Table.Columns.Contains(vColumnName))
            {
                var column = vDataRow.Table.Columns[vColumnName];
                if (column.DataType == typeof(string))
                {
                    return Model.ModelConverters.DateTime(Convert.ToString(vDataRow[vColumnName]));
                }
                else
                {
                    return Model.ModelConverters.DateTime(vDataRow[vColumnName]);
                }
            }
            else
                return new DateTime();
        }

        /// <summary>
        /// Membership is tested against the caller's array, such as one built by GetColumnNames,
        /// instead of the row's table. Enumerable.Contains compares names case-sensitively while
        /// DataColumnCollection.Contains ignores case, so a name differing only in case returns
        /// null here.
        /// </summary>
        public static double? TryGetNullableDouble(this DataRow vDataRow, string vColumnName, string[] vColumns)
        {
            if (vColumns.Contains(vColumnName))
            {
                return Model.ModelConverters.Nullable.Double(Convert.ToString(vDataRow[vColumnName]));
            }
            else
                return null;
        }

        public static Int32? TryGetNullableInt32(this DataRow vDataRow, string vColumnName, string[] vColumns)
        {
            if (vColumns.Contains(vColumnName))
            {
                return Model.ModelConverters.Nullable.Int32(Convert.ToString(vDataRow[vColumnName]));
            }
            else
                return null;
        }
        /// <summary>
        /// The Int64 result is cast to double?, so large values lose precision, e.g.
        /// 9007199254740993 comes back as 9007199254740992.
        /// </summary>
        public static double? TryGetNullableInt64(this DataRow vDataRow, string vColumnName, string[] vColumns)
        {
            if (vColumns.Contains(vColumnName))
            {
                return (double?)Model.ModelConverters.Nullable.Int64(Convert.ToString(vDataRow[vColumnName]));
            }
            else
                return null;
        }

        public static DateTime? TryGetNullableDateTime(this DataRow vDataRow, string vColumnName, string[] vColumns)
        {
            if (vColumns.Contains(vColumnName))
            {
                if (vDataRow.GetType() == typeof(string))
                {
                    return Model.ModelConverters.DateTime(Convert.ToString(vDataRow[vColumnName]));
                }
                else
                {
                    return Model.ModelConverters.DateTime(vDataRow[vColumnName]);
                }
            }
            else
                return null;
        }

        //Converting the columns into a string array
        public static string[] GetColumnNames(this DataTable vDataTable)
        {
            // Keeps the table's column order; a table with no columns yields an empty array.
            string[] columns = new string[vDataTable.Columns.Count];
            for (int i = 0; i < vDataTable.Columns.Count; i++)
            {
                columns[i] = vDataTable.Columns[i].ColumnName;
            }
            return columns;
        }

        //Converting a datarow into a dynamic object
        //This enables access to the columns of the datarow dynamically
        //As the datarow doesn't provide a ‘Columns’ property, a dynamic variable can be used to find out whether a specific column is available in the table
        public static IEnumerable<dynamic> AsDynamicEnumerable(this DataTable table)
        {
            // Rows are wrapped lazily as the sequence is enumerated, so each enumeration creates
            // new DynamicRow objects over the same DataRows.
            return table.AsEnumerable().Select(row => new DynamicRow(row));
        }
        /// <summary>
        /// Maps dynamic member access such as row.Name to a column lookup by that name on the
        /// wrapped row.
        /// </summary>
        private sealed class DynamicRow : DynamicObject
        {
            private readonly DataRow _row;
            internal DynamicRow(DataRow row)
            {
                _row = row;
            }
            /// <summary>
            /// For an unknown column it returns false, which makes the C# runtime binder throw
            /// RuntimeBinderException at the access. A present column returns its raw value, so
            /// database nulls appear as DBNull.Value rather than null.
            /// </summary>
            public override bool TryGetMember(GetMemberBinder binder, out object result)
            {
                bool contains = _row.Table.Columns.Contains(binder.Name);
                result = contains ? _row[binder.Name] : null;
                return contains;
            }
        }
    }
}
