// BLLConverter's readers of a column's value that its callers use and no file of the source holds,
// written for this build: they read as bllBase's readers of the same names do.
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
    }
}
