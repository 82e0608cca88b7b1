// BLLConverter's readers of a column's value that its callers use and no file of the source holds,
// written for this build: they read as bllBase's readers of the same names do; AppendQuote names a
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
