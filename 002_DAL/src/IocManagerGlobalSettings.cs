namespace DAL
{
    /// <summary>
    /// The hidden message strings read by number (IocManagerGlobalSettings.getValueByKey(n)). The
    /// table is not part of the source, so this class holds no text: every lookup returns the
    /// empty string.
    /// </summary>
    internal static class IocManagerGlobalSettings
    {
        internal static string getValueByKey(int n)
        {
            return string.Empty;
        }
    }
}
