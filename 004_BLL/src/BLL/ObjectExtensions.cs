namespace BLL
{
    /// <summary>ToStr, which the screens call on values and names and no file holds: the value as text ("" for null or DBNull).</summary>
    public static partial class ObjectExtensions
    {
        public static string ToStr(this object voValue)
        {
            return voValue == null || voValue is System.DBNull ? string.Empty : System.Convert.ToString(voValue);
        }

        /// <summary>ToInt, ToDouble, ToDecimal and ToDateTime, which the screens call on a row's values: bllBase's reader of that type.</summary>
        public static int ToInt(this object voValue)
        {
            return bllBase.Int32(voValue);
        }

        public static double ToDouble(this object voValue)
        {
            return bllBase.Double(voValue);
        }

        public static decimal ToDecimal(this object voValue)
        {
            return bllBase.Decimal(voValue);
        }

        public static System.DateTime ToDateTime(this object voValue)
        {
            return bllBase.DateTime(voValue);
        }

        /// <summary>isDate and isInt, which the cash segment screen's mappers call on a row's values: whether the value reads as a date, or as a whole number.</summary>
        public static bool isDate(this object voValue)
        {
            return voValue != null && !(voValue is System.DBNull) && (voValue is System.DateTime || System.DateTime.TryParse(System.Convert.ToString(voValue), out _));
        }

        public static bool isInt(this object voValue)
        {
            return voValue != null && !(voValue is System.DBNull) && int.TryParse(System.Convert.ToString(voValue), out _);
        }
    }
}
