namespace DAL.Resources
{
    /// <summary>
    /// The code's hidden strings read by number (ClsCommonMessage.GetSystemMessage(n)). Their table
    /// is not part of the source, so this class holds no text: every string is empty.
    /// </summary>
    internal static class ClsCommonMessage
    {
        public static string GetSystemMessage(string tcMessageId)
        {
            return string.Empty;
        }
    }
}
