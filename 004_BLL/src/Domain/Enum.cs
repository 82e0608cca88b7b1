namespace Domain
{
    // Values not in the source, written for this build: the report types the given code switches on (0 prints, 1 browses, 2 is XML).
    public static class Enum
    {
        public enum ReportType
        {
            Print_Data = 0,
            Browse_Data = 1,
            XML_Data = 2,
        }
    }
}
