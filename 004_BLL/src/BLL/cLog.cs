namespace BLL
{
    /// <summary>
    /// Hidden strings: des looks a name up by its code (cLog.des("T")). The table it reads is not part of
    /// the source: it holds no text, decodes nothing, and every look-up returns the empty string.
    /// </summary>
    public static class cLog
    {
        public static string des(string code) => "";
    }
}
