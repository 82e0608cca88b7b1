/*
 * Extension and static helpers for report building: they classify a DataColumn's type, tell even
 * rows from odd ones, estimate a column width, build file paths and turn a version string into an
 * integer. The width estimate counts 6 units per character of the column name or of the longest
 * cell text. The path helpers join the application base directory, a prefix entry from
 * StringTable, the firm number and a suffix entry. They return that path when the file exists and
 * an empty string otherwise.
 */
using System;
using System.Linq;
using System.IO;
using Reports;

namespace ExtensionMethods
{
    public static class HelperMethods
    {
        /// <summary>
        /// A null column gives false. Decimal and Double are left out here and are checked by
        /// IsDouble, but Single counts as numeric.
        /// </summary>
        public static bool IsNumeric<T>(this T col) where T : System.Data.DataColumn
        {
            if (col == null)
                return false;

            var numericTypes = new[] { typeof(Byte), typeof(Int16), typeof(Int32), typeof(Int64), typeof(SByte), typeof(Single), typeof(UInt16), typeof(UInt32), typeof(UInt64) };
            return numericTypes.Contains(col.DataType);
        }

        public static bool IsDouble<T>(this T col) where T : System.Data.DataColumn
        {
            if (col == null)
                return false;

            var numericTypes = new[] { typeof(Decimal), typeof(Double) };
            return numericTypes.Contains(col.DataType);
        }

        public static bool IsEvenRow(this System.Data.DataRow mDataRow)
        {

            var dataTable = mDataRow.Table;
            // IndexOf is zero-based, so the first row (index 0) is even. A row not found in Rows
            // gives -1, and -1 % 2 is -1, so it counts as odd.
            return (((dataTable.Rows.IndexOf(mDataRow) % 2) == 0) ? 1 : 0) != 0;
        }

        /// <summary>
        /// Gives 6 units per character of the longest text among the column name and every cell.
        /// For example, name "Name" is 24 and cell "Alexander" is 54, so the result is 54. With no
        /// rows the loop never runs, and the result is 0 rather than the header width.
        /// </summary>
        public static double Width(this System.Data.DataColumn mDataColumn)
        {

            var dataTable = mDataColumn.Table;
            double finalWidthToReturn = 0;
            double mColumnNameWidth = (mDataColumn.ColumnName.Length * 6);
            double mCellWidth = 0;

            foreach (System.Data.DataRow mDataRow in dataTable.Rows)
            {

                mCellWidth = BLL.bllBase.String(mDataRow[mDataColumn], true).Length * 6;

                // mColumnNameWidth carries the running maximum, so each later cell is compared
                // with the widest text seen so far.
                if (mColumnNameWidth < mCellWidth)
                {
                    finalWidthToReturn = mCellWidth ;
                    mColumnNameWidth = mCellWidth;
                }
                else
                {
                    finalWidthToReturn = mColumnNameWidth;
                }
            }

            return finalWidthToReturn;
        }

        /// <summary>
        /// The ClientLogoUrl variants differ only in the suffix entry. ClientSignUrl3 uses prefix
        /// entry 9758 with the same suffix as ClientLogoUrl.
        /// </summary>
        public static string ClientLogoUrl(string Firmnumber)
        {
            string UrlStr = string.Empty;
            if (System.IO.File.Exists(System.AppDomain.CurrentDomain.BaseDirectory + StringTable.Get(9679) + Firmnumber + StringTable.Get(9710)))
                UrlStr = System.AppDomain.CurrentDomain.BaseDirectory + StringTable.Get(9679) + Firmnumber + StringTable.Get(9710);
            return UrlStr;
        }

        public static string ClientLogoUrl1(string Firmnumber)
        {
            string UrlStr = string.Empty;
            if (System.IO.File.Exists(System.AppDomain.CurrentDomain.BaseDirectory + StringTable.Get(9679) + Firmnumber + StringTable.Get(9719)))
                UrlStr = System.AppDomain.CurrentDomain.BaseDirectory + StringTable.Get(9679) + Firmnumber + StringTable.Get(9719);
            return UrlStr;
        }

        public static string ClientLogoUrl2(string Firmnumber)
        {
            string UrlStr = string.Empty;
            if (System.IO.File.Exists(System.AppDomain.CurrentDomain.BaseDirectory + StringTable.Get(9679) + Firmnumber + StringTable.Get(9732)))
                UrlStr = System.AppDomain.CurrentDomain.BaseDirectory + StringTable.Get(9679) + Firmnumber + StringTable.Get(9732);
            return UrlStr;
        }

        public static string ClientLogoUrl3(string Firmnumber)
        {
            string UrlStr = string.Empty;
            if (File.Exists(System.AppDomain.CurrentDomain.BaseDirectory + StringTable.Get(9679) + Firmnumber + StringTable.Get(9745)))
                UrlStr = System.AppDomain.CurrentDomain.BaseDirectory + StringTable.Get(9679) + Firmnumber + StringTable.Get(9745);
            return UrlStr;
        }

        public static string ClientSignUrl3(string Firmnumber)
        {
            string UrlStr = string.Empty;
            if (File.Exists(System.AppDomain.CurrentDomain.BaseDirectory + StringTable.Get(9758) + Firmnumber + StringTable.Get(9710)))
                UrlStr = System.AppDomain.CurrentDomain.BaseDirectory + StringTable.Get(9758) + Firmnumber + StringTable.Get(9710);
            return UrlStr;
        }

        /// <summary>
        /// Splits on the separator entry 9214, left-pads each part to two digits and joins them.
        /// For example, "1", "2" and "3" give "010203", which is 10203. Parts longer than two
        /// digits are kept whole.
        /// </summary>
        public static int GetVersionNo(string Val)
        {
            string Val1 = "";

            foreach (string s in Val.Split(new string[] { StringTable.Get(9214) }, StringSplitOptions.None))
            {
                Val1 += s.PadLeft(2, '0');
            }

            // An empty Val splits into one empty part, which pads to "00" and converts to 0. A
            // null Val throws at Split. Non-digit text throws FormatException, and too many digits
            // throw OverflowException.
            if (!string.IsNullOrWhiteSpace(Val1))
                return Convert.ToInt32(Val1);
            else
                return 0;
        }



    }
}
