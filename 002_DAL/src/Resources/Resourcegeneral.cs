namespace DAL
{
    /// <summary>
    /// The resource strings the code reads as Resourcegeneral.GetString(name). Their resource table
    /// is not part of the source, so this class holds no text: every string is empty.
    /// </summary>
    internal static class Resourcegeneral
    {
        public static string GetString(string name) { return string.Empty; }
    }
}
