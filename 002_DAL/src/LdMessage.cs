namespace DAL
{
    /// <summary>
    /// Message texts shown to the user (the save's success text). No file shows their text, so
    /// each holds none, as Errors.ERR_NORECORD.
    /// </summary>
    public static class LdMessage
    {
        public const string strINFO001 = "";
    }
}
