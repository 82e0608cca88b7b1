namespace DAL
{
    // Values not in the source, written for this build: a column name holds its own name.
    public static class CppCsHelperForLiterals
    {
        public const string ICINTERNALCLIENTCODE = "ICINTERNALCLIENTCODE";
    }
}
