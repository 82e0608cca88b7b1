namespace BLL
{
    /// <summary>
    /// The readers callers apply to a row's value (row["X"].ToStr(), .ToDouble() ...): each
    /// hands on to bllBase's reader of the same kind.
    /// </summary>
    public static class ObjectConverters
    {
        public static string ToStr(this object value)
        {
            return bllBase.String(value);
        }

        public static double ToDouble(this object value)
        {
            return bllBase.Double(value);
        }

        public static System.DateTime ToDateTime(this object value)
        {
            return bllBase.DateTime(value);
        }

        public static decimal ToDecimal(this object value)
        {
            return bllBase.Decimal(value);
        }

        public static int ToInt(this object value)
        {
            return bllBase.Int32(value);
        }
    }
}
