namespace BLL
{
    // Values not in the source, written for this build: screen role ids, distinct numbers in declaration order.
    public static class constEO
    {
        public const string ProspClientMast = "1";
    }
}
