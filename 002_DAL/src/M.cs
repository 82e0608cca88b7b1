namespace DAL
{
    /// <summary>
    /// Names no file gives the values of, each holding its own member name: the option-history
    /// caption (optionname) and operation kinds (entrystatus) entries are written under, and the
    /// status a save hands back for its callers to compare (successstatus).
    /// </summary>
    public static class M
    {
        public static class optionname
        {
            public const string AUDITREPORTS = "AUDITREPORTS";
        }

        public static class entrystatus
        {
            public const string ENTRY = "ENTRY";
            public const string DELETE = "DELETE";
        }

        public static class successstatus
        {
            public const string SUCCESS = "SUCCESS";
        }
    }
}
