namespace DAL
{
    /// <summary>
    /// MSG0000 is the status a job hands back on success, which its callers hand to
    /// ErrorHelper.HasError: it holds "00", the data layer's own success status (DBHelper's), the
    /// only status HasError counts as success. MSG0080, the failure text's prefix shown to the user,
    /// whose text no file shows, holds none, as Errors.ERR_NORECORD.
    /// </summary>
    public static class FormMessage
    {
        public const string MSG0000 = "00";
        public const string MSG0080 = "";
    }
}
