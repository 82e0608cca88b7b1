namespace DAL
{
    // Values not in the source, written for this build: the history's operation name holds its own name.
    public static class HistoryLiterals
    {
        public const string HistoryType = "HistoryType";
    }
}
