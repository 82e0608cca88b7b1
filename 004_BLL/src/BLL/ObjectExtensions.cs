namespace BLL
{
    /// <summary>ToStr, which the screens call on values and names and no file holds: the value as text ("" for null or DBNull).</summary>
    public static class ObjectExtensions
    {
        public static string ToStr(this object voValue)
        {
            return voValue == null || voValue is System.DBNull ? string.Empty : System.Convert.ToString(voValue);
        }
    }
}
