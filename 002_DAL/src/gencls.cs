namespace DAL
{
    /// <summary>
    /// Hidden strings of ldbackofficeclass: its messages and SQL text are read from this table by
    /// number. The table is not part of the source, so this class holds no text: every lookup
    /// returns the empty string.
    /// </summary>
    internal static class gencls
    {
        /// <summary>Returns the hidden string numbered <paramref name="n"/>; here always "".</summary>
        internal static string GetString(int n)
        {
            return string.Empty;
        }
    }
}
