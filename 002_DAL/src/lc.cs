namespace DAL
{
    // Values not in the source, written for this build: the message says what its name says.
    public static class lc
    {
        public const string ErrorDataNotFound = "Data not found";
    }
}
