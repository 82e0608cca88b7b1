namespace BLL
{
    /// <summary>
    /// Hidden strings of the DOS prints: ConvertHex(code) looks up a report text by its code. The
    /// table it reads is not part of the source: it holds no text, decodes nothing, and every
    /// look-up returns the empty string.
    /// </summary>
    public static class clsDOSConverter
    {
        public static string ConvertHex(string code) => "";
    }
}
