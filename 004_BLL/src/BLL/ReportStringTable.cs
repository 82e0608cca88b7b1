namespace BLL
{
    /// <summary>
    /// Hidden strings: RptDecode looks a report text up by its number ("82415".RptDecode()). The
    /// table it reads is not part of the source: it holds no text, decodes nothing, and every
    /// look-up returns the empty string.
    /// </summary>
    public static class ReportStringTable
    {
        public static string RptDecode(this string id) => "";
    }
}
