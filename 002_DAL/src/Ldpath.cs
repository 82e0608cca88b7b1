namespace Ldcommon
{
    /// <summary>
    /// The code's hidden strings read as Ldcommon.Ldpath.getUniquepath(n): the physical client
    /// import's path, procedure and history texts by number. Their table is not part of the source,
    /// so this class holds no text: every string is empty.
    /// </summary>
    internal static class Ldpath
    {
        public static string getUniquepath(int tnNumber) { return string.Empty; }
    }
}
