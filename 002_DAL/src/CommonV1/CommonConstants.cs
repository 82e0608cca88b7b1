namespace DAL.CommonV1
{
    // Values not in the source, written for this build: the no-data message, as the given code words it elsewhere.
    public static class CommonConstants
    {
        public const string NoDataFound = "No Data Found";
    }
}
