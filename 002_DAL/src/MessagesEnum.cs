namespace DAL
{
    /// <summary>
    /// The code's hidden strings read as MessagesEnum.getMessage(n). Their table is not part of
    /// the source, so this class holds no text: every string is empty.
    /// </summary>
    internal static class MessagesEnum
    {
        public static string getMessage(long tnNumber) { return string.Empty; }
    }
}
