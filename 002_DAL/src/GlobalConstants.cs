namespace DAL
{
    // Values not in the source, written for this build: cstrCompareOperator is the branch column the login
    // operator filter compares (LD_CODES.BRANCHCODE).
    public static class GlobalConstants
    {
        public const string cstrCompareOperator = "BRANCHCODE";
    }
}
