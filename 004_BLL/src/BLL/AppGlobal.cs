using System;

namespace BLL
{
    /// <summary>
    /// Reads an Oracle column value into a value type: DBNull (or null) gives the fallback the
    /// caller names, any other value is converted to the type.
    /// </summary>
    public static class AppGlobal
    {
        public static T? OraDBNull2ValueType<T>(object value, T? fallback) where T : struct
        {
            if (value == null || value == DBNull.Value)
                return fallback;
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
