namespace BLL
{
    // Its values are not in the source and were written for this build: the system log's name (its own member name) and extension (WriteLog's own default).
    public static partial class Constant
    {
        public const string systemLogFilename = ".log";

        public static class othersString
        {
            public const string LogSystemError = "LogSystemError";
        }
    }
}
