namespace A
{
    /// <summary>
    /// The assembly's hidden strings: the code reads its SQL names, messages and captions from
    /// this table by number. The table is not part of the source, so this class holds no text:
    /// every lookup returns the empty string.
    /// </summary>
    internal static class c93c9090fce146c51ea49e0e5f6e5008f
    {
        /// <summary>Returns the hidden string numbered <paramref name="n"/>; here always "".</summary>
        internal static string ccd1c3805b5781de7957985d36787f8bd(int n)
        {
            return string.Empty;
        }
    }
}
