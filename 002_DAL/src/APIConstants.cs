namespace DAL
{
    /// <summary>
    /// Hidden strings: the SQL fragments the SEBI MTF position and unreconciled-entries screens
    /// join into their queries. Their text is not part of the source, so this class holds none:
    /// every member returns the empty string.
    /// </summary>
    internal static class APIConstants
    {
        internal static string c1 { get { return string.Empty; } }
        internal static string c3 { get { return string.Empty; } }
        internal static string c4 { get { return string.Empty; } }
        internal static string c5 { get { return string.Empty; } }
        internal static string c6 { get { return string.Empty; } }
        internal static string c8 { get { return string.Empty; } }
        internal static string c9 { get { return string.Empty; } }
        internal static string c10 { get { return string.Empty; } }
        internal static string c11 { get { return string.Empty; } }
        internal static string c12 { get { return string.Empty; } }
        internal static string c15 { get { return string.Empty; } }
        internal static string c16 { get { return string.Empty; } }
        internal static string c17 { get { return string.Empty; } }
        internal static string c18 { get { return string.Empty; } }
        internal static string c19 { get { return string.Empty; } }
        internal static string c20 { get { return string.Empty; } }
        internal static string c21 { get { return string.Empty; } }
        internal static string c22 { get { return string.Empty; } }
        internal static string c23 { get { return string.Empty; } }
        internal static string c24 { get { return string.Empty; } }
        internal static string c25 { get { return string.Empty; } }
    }
}
