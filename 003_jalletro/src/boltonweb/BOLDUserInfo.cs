namespace boltonweb
{
    /// <summary>
    /// Its value is not in the source and was written for this build: the quote that closes a value
    /// in the SQL text, as the same SQL writes to_date('...') with the quote itself.
    /// </summary>
    public static class BOLDUserInfo
    {
        public const string DatabaseDelimiter = "'";
    }
}
