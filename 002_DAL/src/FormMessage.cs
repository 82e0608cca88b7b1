namespace DAL
{
    /// <summary>
    /// Message texts shown to the user (the save's success text and its failure prefix). No file
    /// shows their text, so each holds none, as Errors.ERR_NORECORD.
    /// </summary>
    public static class FormMessage
    {
        public const string MSG0000 = "";
        public const string MSG0080 = "";
    }
}
