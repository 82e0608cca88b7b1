namespace DAL.Resources
{
    /// <summary>
    /// The resource strings the code reads as Resources.CopyRight_Validation.Name. Their resource table is not
    /// part of the source, so this class holds no text: every string is empty.
    /// </summary>
    internal static class CopyRight_Validation
    {
        public static string Validateconnection { get { return string.Empty; } }
    }
}
