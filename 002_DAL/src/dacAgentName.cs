namespace DAL
{
    /// <summary>
    /// Hidden strings: the agent names that screens log their runs under in the option history.
    /// Their table is not part of the source, so each member returns the empty string.
    /// </summary>
    public static class dacAgentName
    {
        public static class LifeInformatics
        {
            public static string dacAcr { get { return string.Empty; } }
        }
    }
}
