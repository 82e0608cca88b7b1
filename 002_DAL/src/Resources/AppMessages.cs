namespace DAL
{
    /// <summary>
    /// The resource strings the code reads as AppMessages.Name. Their resource table is not part of
    /// the source, so this class holds no text: every string is empty.
    /// </summary>
    internal static class AppMessages
    {
        public static string AP0001 { get { return string.Empty; } }
        public static string AP00023 { get { return string.Empty; } }
        public static string AP0021 { get { return string.Empty; } }
        public static string AP0023 { get { return string.Empty; } }
        public static string SystemInfo { get { return string.Empty; } }
        public static string cLdTableNoTransactionData { get { return string.Empty; } }
        public static string cErrMsgList { get { return string.Empty; } }
    }
}
