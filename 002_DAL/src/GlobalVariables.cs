namespace DAL
{
    /// <summary>
    /// Stored procedure names the exchange-file imports run (dalImportExchange.7). No file gives
    /// their values, so each name stands for itself: its value is its own member name, as the
    /// build's other name constants (Literal, DbAction) do.
    /// </summary>
    public static class GlobalVariables
    {
        public const string sGenericStoreProcName = "sGenericStoreProcName";
        public const string sUFSApplProcName = "sUFSApplProcName";
        public const string sCDSLPoolStoreProcName = "sCDSLPoolStoreProcName";
        public const string sUFSApplPoolProcName = "sUFSApplPoolProcName";
    }
}
