namespace A
{
    /// <summary>
    /// Hidden strings of another build's string table, which some pieces read as A.S&lt;n&gt;
    /// (file name endings, table names, filter texts). The table is not part of the source, so
    /// this class holds no text: every member returns the empty string.
    /// </summary>
    internal static class Strings
    {
        internal static string S314 => string.Empty;
        internal static string S822 => string.Empty;
        internal static string S823 => string.Empty;
        internal static string S824 => string.Empty;
    }
}
