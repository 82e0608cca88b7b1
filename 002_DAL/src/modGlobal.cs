namespace DAL
{
    /// <summary>
    /// Hidden strings of the transaction book's bill generation: its messages are read from this
    /// table by number. The table is not part of the source, so this class holds no text: every
    /// lookup returns the empty string.
    /// </summary>
    internal static class modGlobal
    {
        /// <summary>Returns the hidden string numbered <paramref name="n"/>; here always "".</summary>
        internal static string M(int n)
        {
            return string.Empty;
        }
    }
}
