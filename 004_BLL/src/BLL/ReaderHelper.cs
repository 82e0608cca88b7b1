/*
 * Extension methods that turn ADO.NET reader rows into dictionaries, projected objects and typed
 * column values. The bulk helpers move the reader forward themselves by calling Read. The Get and
 * TryGet helpers read one column of the row the caller is already positioned on. Typed getters
 * hand the actual conversion to extension methods such as DateTime(), String() and Int32(), and
 * the nullable numeric getters pass the value through its string form into
 * ModelConverters.Nullable. The TryGet family expects the column-name array from GetColumnNames,
 * taken once per result set, and returns a type default instead of reading a column that is not in
 * it.
 */
using Model;
using DAL;
using System.Data.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BLL
{
    public static class ReaderHelper
    {
        private const string ColumnNotFoundText = "##ColumnNotFound##";

        /// <summary>
        /// Consumes every remaining row, so the reader is exhausted afterwards and a second call
        /// returns an empty list. Each row becomes a dictionary keyed by column name, in column
        /// order. Dictionary.Add rejects duplicate keys, so a query returning two columns with the
        /// same name, such as two joined Id columns, throws ArgumentException on the first row.
        /// </summary>
        public static List<Dictionary<string, object>> SqlDataReaderToExpando(this DbDataReader reader)
        {
            var result = new List<Dictionary<string, object>>();

            while (reader.Read())
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // DBNull is stored as null, so consumers of the dictionaries test for null
                    // rather than DBNull.Value.
                    if (reader[i] != DBNull.Value)
                        data.Add(reader.GetName(i), reader[i]);
                    else
                        data.Add(reader.GetName(i), null);
                }

                result.Add(data);
            }
            return result;
        }

        /// <summary>
        /// Projection against an SqlDataReader
        /// Project each row in an SqlDataReader into an object of type projection's return type
        /// </summary>
        /// <typeparam name="T">The type of the objects to project</typeparam>
        /// <param name="vDbDataRecord">The SqlDataReader on which this method appliedd</param>
        /// <param name="projection">A function that fills an object for current row in SqlDataReader</param>
        /// <returns>An object of type IEnumerable<T></returns>
        public static IEnumerable<T> Select<T>(this DbDataReader vDbDataRecord, Func<DbDataReader, T> projection)
        {
            // Runs lazily: no row is read until the caller enumerates, so the reader must stay
            // open until then. Because each step calls Read on the same reader, enumerating a
            // second time continues from the reader's current position rather than from the first
            // row.
            while (vDbDataRecord.Read())
            {
                yield return projection(vDbDataRecord);
            }
        }

        /// <summary>
        /// Gets Column Names From Reader as String Array
        /// </summary>
        /// <param name="vDbDataReader">The SqlDataReader on which this method appliedd</param>
        /// <returns>An object of type string[]</returns>
        public static string[] GetColumnNames(this DbDataReader vDbDataReader)
        {
            // Names are stored by ordinal, so columns[i] matches column index i; this is the array
            // the TryGet methods search.
            string[] columns = new string[vDbDataReader.FieldCount];
            for (int i = 0; i < vDbDataReader.FieldCount; i++)
            {
                columns[i] = vDbDataReader.GetName(i).ToString();
            }
            return columns;
        }

        public static ParallelQuery ExceuteReaderUsingParallel(this DbDataReader vDbDataReader)
        {
            // Wraps the reader's own enumeration as a non-generic parallel query; nothing is read
            // until that query is enumerated.
            return vDbDataReader.AsParallel();
        }

        /// <summary>
        /// Gets Column Names From Record as String Array
        /// </summary>
        /// <param name="vDbDataRecord">The DbDataRecord on which this method appliedd</param>
        /// <returns>An object of type string[]</returns>
        public static string[] GetColumnNames(this DbDataRecord vDbDataRecord)
        {
            // Same as the reader overload, for when only a record is in hand, such as inside a
            // projection passed to Single.
            string[] columns = new string[vDbDataRecord.FieldCount];
            for (int i = 0; i < vDbDataRecord.FieldCount; i++)
            {
                columns[i] = vDbDataRecord.GetName(i).ToString();
            }
            return columns;
        }

        /// <summary>
        /// Projects the first record of an SqlDataReader, or returns the default value when there is none
        /// </summary>
        /// <param name="reader">The SqlDataReader on which this method appliedd</param>
        /// <returns>An object of type T</returns>
        public static T Single<T>(this DbDataReader reader, Func<DbDataRecord, T> projection)
        {
            T returnResult = default(T);
            // The loop body returns on the first element, so at most one row is read and any later
            // rows stay unread; each element is cast to DbDataRecord before projection. With no
            // rows the default is returned, for example null for a class or 0 for int.
            foreach (DbDataRecord record in reader)
            {
                return projection(record);
            }
            return returnResult;
        }

        public static DateTime GetDateTime(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            // A value held as text goes through the string DateTime() conversion and any other
            // value through the object one; a DBNull cell has type DBNull, so it takes the second
            // path.
            if (vDbDataRecord[vColumnName].GetType() == typeof(string))
            {
                return Convert.ToString(vDbDataRecord[vColumnName]).DateTime();
            }
            // Reads by ordinal via GetOrdinal and GetValue, reaching the same cell the name
            // indexer read in the check above.
            return vDbDataRecord.GetValue(vDbDataRecord.GetOrdinal(vColumnName)).DateTime();
        }

        public static DateTime GetDateTime(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            // Same string-or-object dispatch as the name overload, addressed by column ordinal.
            if (vDbDataRecord[vColumnName].GetType() == typeof(string))
            {
                return Convert.ToString(vDbDataRecord[vColumnName]).DateTime();
            }
            return vDbDataRecord[vColumnName].DateTime();
        }

        public static DateTime? GetNullableDateTime(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            // Same dispatch as GetDateTime, but ending in NullableDateTime so the conversion
            // itself decides when the result is null.
            if (vDbDataRecord[vColumnName].GetType() == typeof(string))
            {
                return Convert.ToString(vDbDataRecord[vColumnName]).NullableDateTime();
            }
            return vDbDataRecord[vColumnName].NullableDateTime();
        }

        public static DateTime? GetNullableDateTime(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            if (vDbDataRecord[vColumnName].GetType() == typeof(string))
            {
                return Convert.ToString(vDbDataRecord[vColumnName]).NullableDateTime();
            }
            return vDbDataRecord[vColumnName].NullableDateTime();
        }

        public static int? GetNullableInt32(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            // Convert.ToString first turns the cell, DBNull included, into a string, so whether
            // the result is null or a number is decided entirely by
            // ModelConverters.Nullable.Int32. The Int64 and Double overloads below take the same
            // route.
            return ModelConverters.Nullable.Int32(Convert.ToString(vDbDataRecord[vColumnName]));
        }

        public static int? GetNullableInt32(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            return ModelConverters.Nullable.Int32(Convert.ToString(vDbDataRecord[vColumnName]));
        }

        public static long? GetNullableInt64(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            return ModelConverters.Nullable.Int64(Convert.ToString(vDbDataRecord[vColumnName]));
        }

        public static long? GetNullableInt64(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            return ModelConverters.Nullable.Int64(Convert.ToString(vDbDataRecord[vColumnName]));
        }

        public static double? GetNullableDouble(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            return ModelConverters.Nullable.Double(Convert.ToString(vDbDataRecord[vColumnName]));
        }

        public static double? GetNullableDouble(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            return ModelConverters.Nullable.Double(Convert.ToString(vDbDataRecord[vColumnName]));
        }
        
        public static byte[] GetByte(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            return vDbDataRecord[vColumnName].Byte();
        }

        public static byte[] GetByte(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            return vDbDataRecord[vColumnName].Byte();
        }
        
        public static string GetString(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            return vDbDataRecord[vColumnName].String();
        }

        public static string GetString(this DbDataRecord vDbDataRecord, string vColumnName,bool vHasColumn)
        {
            // The caller's flag decides whether the column is read at all; when it is false the
            // record is never indexed and null is returned.
            if(vHasColumn)
                return vDbDataRecord[vColumnName].String();

            else
                return null;
        }
        public static string GetString(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            return vDbDataRecord[vColumnName].String();
        }

        public static double GetDouble(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            return vDbDataRecord[vColumnName].Double();
        }

        public static double GetDouble(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            return vDbDataRecord[vColumnName].Double();
        }
        
        public static bool GetBoolean(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            return vDbDataRecord[vColumnName].Boolean();
        }

        public static bool GetBoolean(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            return vDbDataRecord[vColumnName].Boolean();
        }
        
        /// <summary>
        /// Delegates to StringWithoutTrim instead of String; every other detail matches the
        /// GetString overloads.
        /// </summary>
        public static string GetStringWithoutTrim(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            return vDbDataRecord[vColumnName].StringWithoutTrim();
        }

        public static string GetStringWithoutTrim(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            return vDbDataRecord[vColumnName].StringWithoutTrim();
        }
        public static int GetInt16(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            return vDbDataRecord[vColumnName].Int16();
        }

        public static int GetInt16(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            return vDbDataRecord[vColumnName].Int16();
        }

        public static int GetInt32(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            return vDbDataRecord[vColumnName].Int32();
        }

        public static int GetInt32(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            return vDbDataRecord[vColumnName].Int32();
        }
        
        public static long GetInt64(this DbDataRecord vDbDataRecord, string vColumnName)
        {
            return vDbDataRecord[vColumnName].Int64();
        }
        
        public static long GetInt64(this DbDataRecord vDbDataRecord, int vColumnName)
        {
            return vDbDataRecord[vColumnName].Int64();
        }



        public static int? TryGetNullableInt32(this DbDataRecord vDbDataRecord, string vColumnName,string[] vColumns)
        {

            // Enumerable.Contains on a string array compares ordinally and case-sensitively, so
            // with vColumns equal to { "ClientId" } a request for "clientid" returns null. Every
            // TryGet method uses this same check before touching the record.
            if (vColumns.Contains(vColumnName))
            {
                return ModelConverters.Nullable.Int32(Convert.ToString(vDbDataRecord[vColumnName]));
            }

            return null;
        }

        public static double? TryGetNullableDouble(this DbDataRecord vDbDataRecord, string vColumnName, string[] vColumns)
        {          
            if (vColumns.Contains(vColumnName))
            {
                return ModelConverters.Nullable.Double(Convert.ToString(vDbDataRecord[vColumnName]));
            }

            return null;
        }

        public static long? TryGetNullableLong(this DbDataRecord vDbDataRecord, string vColumnName, string[] vColumns)
        {
            if (vColumns.Contains(vColumnName))
            {
                return ModelConverters.Nullable.Int64(Convert.ToString(vDbDataRecord[vColumnName]));
            }

            return null;
        }

        public static DateTime? TryGetNullableDateTime(this DbDataRecord vDbDataRecord, string vColumnName,string[] vColumns)
        {
            // Only a listed column is read; from there the logic matches GetNullableDateTime,
            // including the string-or-object dispatch.
            if (vColumns.Contains(vColumnName))
            {
                if (vDbDataRecord[vColumnName].GetType() == typeof(string))
                {
                    return Convert.ToString(vDbDataRecord[vColumnName]).NullableDateTime();
                }

                return vDbDataRecord[vColumnName].NullableDateTime();
            }

            return null;
        }

        public static string TryGetString(this DbDataRecord vDbDataRecord, string vColumnName, string[] vColumns)
        {

            if (vColumns.Contains(vColumnName))
            {
                return vDbDataRecord[vColumnName].String();
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// A column that is not listed yields 0, which callers cannot tell apart from a stored
        /// zero; TryGetInt64 and TryGetDouble behave the same way.
        /// </summary>
        public static int TryGetInt32(this DbDataRecord vDbDataRecord, string vColumnName,string[] vColumns)
        {

            if (vColumns.Contains(vColumnName))
            {
                return vDbDataRecord[vColumnName].Int32();
            }
            else
            {
                return 0;
            }
        }


        public static long TryGetInt64(this DbDataRecord vDbDataRecord, string vColumnName, string[] vColumns)
        {

            if (vColumns.Contains(vColumnName))
            {
                return vDbDataRecord[vColumnName].Int64();
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// A column that is not listed yields default(DateTime), which equals DateTime.MinValue.
        /// </summary>
        public static DateTime TryGetDateTime(this DbDataRecord vDbDataRecord, string vColumnName,string[] vColumns)
        {

            if (vColumns.Contains(vColumnName))
            {
                if (vDbDataRecord.GetType() == typeof(string))
                {
                    return Convert.ToString(vDbDataRecord[vColumnName]).DateTime();
                }
                return vDbDataRecord[vColumnName].DateTime();
            }

            return default(DateTime);
        }

        public static double TryGetDouble(this DbDataRecord vDbDataRecord, string vColumnName,string[] vColumns)
        {
            if (vColumns.Contains(vColumnName))
            {
                return vDbDataRecord[vColumnName].Double();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// A column that is not listed yields null, like the other reference-returning TryGet
        /// methods.
        /// </summary>
        public static byte[] TryGetBytes(this DbDataRecord vDbDataRecord, string vColumnName, string[] vColumns)
        {
            if (vColumns.Contains(vColumnName))
            {
                return vDbDataRecord[vColumnName].Byte();
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Same listed-column check as TryGetString, delegating to StringWithoutTrim for a listed
        /// column.
        /// </summary>
        public static string TryGetStringWithoutTrim(this DbDataRecord vDbDataRecord, string vColumnName, string[] vColumns)
        {
            if (vColumns.Contains(vColumnName))
            {
                return vDbDataRecord[vColumnName].StringWithoutTrim();
            }
            else
            {
                return null;
            }
        }

    }
}
