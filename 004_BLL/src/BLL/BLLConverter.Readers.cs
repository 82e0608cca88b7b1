// BLLConverter's readers of a column's value that its callers use and no file of the source holds,
// written for this build: they read as bllBase's readers of the same names do (Dbl_N, Int_N and
// StrToDate as its Double, Int32 and DateTime, Str as its String); AppendQuote names a
// Model field's column.
namespace BLL
{
    public static partial class BLLConverter
    {
        /// <summary>A column's value as text, trimmed when asked; DBNull gives "".</summary>
        public static string String(object vValue, bool vTrim = true)
        {
            return bllBase.String(vValue, vTrim);
        }

        public static int Int32(object vValue)
        {
            return bllBase.Int32(vValue);
        }

        public static long Int64(object vValue)
        {
            return bllBase.Int64(vValue);
        }

        public static double Double(object vValue)
        {
            return bllBase.Double(vValue);
        }

        public static System.DateTime DateTime(object vValue)
        {
            return bllBase.DateTime(vValue);
        }

        /// <summary>A value as a number; null, DBNull or blank gives 0 (the "_N" readers are null-safe).</summary>
        public static double Dbl_N(object vValue)
        {
            return vValue == null ? 0 : bllBase.Double(vValue);
        }

        public static int Int_N(object vValue)
        {
            return vValue == null ? 0 : bllBase.Int32(vValue);
        }

        /// <summary>A date given as text; blank text gives the empty date, as bllBase.DateTime does.</summary>
        public static System.DateTime StrToDate(string vValue)
        {
            return bllBase.DateTime(vValue);
        }

        /// <summary>A column's value as trimmed text; DBNull gives "".</summary>
        public static string Str(System.Data.DataRow vDataRow, string vColumnName)
        {
            return bllBase.String(vDataRow[vColumnName]);
        }

        /// <summary>
        /// The result column a Model field is read from: the field's name, as the query names it
        /// in quotes (the quotes keep its case and are not part of the column's name).
        /// </summary>
        public static string AppendQuote(System.Enum vField)
        {
            return vField.ToString();
        }
    }
}
