namespace DAL
{
    /// <summary>
    /// The code's hidden strings read as ErrorsHelper.getErrDescription(n): the error texts of the
    /// global settings screen. Their table is not part of the source, so this class holds no text:
    /// every string is empty.
    /// </summary>
    internal static class ErrorsHelper
    {
        public static string getErrDescription(int tnNumber) { return string.Empty; }
    }
}
