namespace DAL
{
    /// <summary>
    /// Its values are not in the source and were written for this build. gcallsAll, the engine the
    /// shortage library runs on, and gcStrBalanceFile, the library's message that is no error, are the
    /// values the older shortage allocation (dalShortageAllocation.OtherVersion.cs) passes and searches for in
    /// the same places; gcExportStatusGenerateFiles, the mode its caller hands in, holds its own name.
    /// </summary>
    public static class General
    {
        public const string gcallsAll = "Dairy";
        public const string gcStrBalanceFile = "Recordset is empty";
        public const string gcExportStatusGenerateFiles = "GenerateFiles";
    }
}
