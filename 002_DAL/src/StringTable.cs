namespace DAL
{
    /// <summary>
    /// The code's hidden strings, read by number (StringTable.Get(n)). The table is not part of
    /// the source, so this class holds no text: every lookup returns the empty string.
    /// </summary>
    internal static class StringTable
    {
        internal static string Get(int n)
        {
            return string.Empty;
        }
    }
}
