namespace Domain
{
    // Values not in the source, written for this build: the report types the given code switches on (0 prints, 1 browses; 2, the XML export, it compares as a number).
    public static class Enum
    {
        public enum ReportType
        {
            Print_Data = 0,
            Browse_Data = 1,
        }
    }
}
