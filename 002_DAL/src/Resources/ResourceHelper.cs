namespace DAL.Resources
{
    /// <summary>
    /// Hidden strings: the text of a resource key. The resource table is not part of the source,
    /// so every key gives the empty string.
    /// </summary>
    internal static class ResourceHelper
    {
        public static string NameOf(string vKey) { return string.Empty; }
    }
}
