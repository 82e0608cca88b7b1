namespace DAL
{
    /// <summary>
    /// The risk-factor data layer's hidden strings (LogTime.GetLdMillisecond): their table is not
    /// part of the source, so each holds no text and returns the empty string.
    /// </summary>
    public static class LogTime
    {
        public static string GetLdMillisecond(int tnString)
        {
            return "";
        }
    }
}
