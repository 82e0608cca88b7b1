namespace DAL
{
    // Values not in the source, written for this build: the flags hold the "Y" and "N" the given code compares flags with; the export option's prefix holds its own name.
    public static class LDProcedures
    {
        public const string YES = "Y";
        public const string NO = "N";
        public const string YES_REPORT = "Y";
        public const string EXPORT = "EXPORT";
    }
}
