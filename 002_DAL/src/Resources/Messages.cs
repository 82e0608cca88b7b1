namespace DAL
{
    /// <summary>
    /// The resource strings the code reads as Messages.Name. Their resource table is not part of
    /// the source, so this class holds no text: every string is empty.
    /// </summary>
    internal static class Messages
    {
        public static string ZZ000000120 { get { return string.Empty; } }
        public static string ZZ000000130 { get { return string.Empty; } }
    }
}
