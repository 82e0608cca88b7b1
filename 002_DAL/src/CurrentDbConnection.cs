namespace DAL
{
    /// <summary>
    /// A constant whose value no file shows, only the member the built files use: Konnection, the
    /// main-menu caption the pool details report writes its option-history entry under
    /// (dalPoolDetails), holds its own member name.
    /// </summary>
    public static class CurrentDbConnection
    {
        public const string Konnection = "Konnection";
    }
}
