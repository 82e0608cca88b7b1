namespace DAL
{
    /// <summary>
    /// Message texts shown to the user. No file shows their text, so each holds none, as
    /// Errors.ERR_NORECORD.
    /// </summary>
    public static class ExceptionConstants
    {
        public const string NoDisplayData = "";
    }
}
