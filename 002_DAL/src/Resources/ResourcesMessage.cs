namespace DAL
{
    /// <summary>
    /// The resource strings the code reads as ResourcesMessage.Name. Their resource table is not
    /// part of the source, so this class holds no text: every string is empty.
    /// </summary>
    internal static class ResourcesMessage
    {
        public static string Message2 { get { return string.Empty; } }
    }
}
