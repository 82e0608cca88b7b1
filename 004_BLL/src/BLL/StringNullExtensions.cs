namespace BLL
{
    /// <summary>
    /// String helper the client-information mappers call on a read column value: a null value
    /// reads as the empty string.
    /// </summary>
    public static class StringNullExtensions
    {
        public static string ToNotNull(this string value)
        {
            return value ?? string.Empty;
        }
    }
}
