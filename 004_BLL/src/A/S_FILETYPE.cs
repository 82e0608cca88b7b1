namespace A
{
    /// <summary>
    /// Values not in the source, written for this build. The output actions the front end passes to
    /// the payout delivery instruction's print: names, so each holds its own member name.
    /// </summary>
    public static class S_FILETYPE
    {
        public const string DOWNLOAD = "DOWNLOAD";
        public const string ALL = "ALL";
    }
}
