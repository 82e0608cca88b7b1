namespace LD.UI
{
    /// <summary>
    /// Hidden strings: the message texts that GetResString(n) looks up by number. Their table is
    /// not part of the source, so every lookup returns the empty string.
    /// </summary>
    public static class ResReader
    {
        public static string GetResString(int n)
        {
            return string.Empty;
        }
    }
}
