namespace DAL.Resources
{
    /// <summary>
    /// The resource strings the code reads as Resources.Resource.Name. Their resource table is not
    /// part of the source, so this class holds no text: every string is empty.
    /// </summary>
    internal static class Resource
    {
        public static string ChkTrue { get { return string.Empty; } }
        public static string Succefully_Saved { get { return string.Empty; } }
        public static string YMDDateFormt { get { return string.Empty; } }
    }
}
