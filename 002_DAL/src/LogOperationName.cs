namespace DAL
{
    // Values not in the source, written for this build: the history's module name holds its own name.
    public static class LogOperationName
    {
        public const string Report_Generation_Module = "Report_Generation_Module";
    }
}
