namespace DAL
{
    /// <summary>
    /// The layer's error messages by name. Their message table is not part of the source: each
    /// member holds no text and gives the empty string.
    /// </summary>
    internal static class Errors
    {
        internal static string ERR_NORECORD { get { return ""; } }
    }
}
