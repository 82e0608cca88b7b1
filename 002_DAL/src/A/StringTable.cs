namespace A
{
    /// <summary>
    /// The assembly's hidden strings: the code reads its SQL names, messages and captions from
    /// this table by number. The table is not part of the source, so this class holds no text:
    /// every lookup returns the empty string.
    /// </summary>
    internal static class StringTable
    {
        /// <summary>Returns the hidden string numbered <paramref name="n"/>; here always "".</summary>
        internal static string Get(int n)
        {
            return string.Empty;
        }
    }
}
