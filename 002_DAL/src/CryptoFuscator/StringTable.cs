namespace CryptoFuscator
{
    /// <summary>
    /// Hidden strings: the code reads its procedure names, messages and formats from this table
    /// by key. The table is not part of the source, so this class holds no text: every lookup
    /// returns the empty string.
    /// </summary>
    internal static class StringTable
    {
        /// <summary>Returns the hidden string for <paramref name="key"/>; here always "".</summary>
        internal static string Get(string key)
        {
            return string.Empty;
        }
    }
}
