namespace DAL
{
    /// <summary>
    /// The code's hidden strings read as msgcode.getcode(n). Their table is not part of the
    /// source, so this class holds no text: every string is empty.
    /// </summary>
    internal static class msgcode
    {
        public static string getcode(int tnCode) { return string.Empty; }
    }
}
