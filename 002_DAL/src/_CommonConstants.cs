namespace DAL
{
    // Values not in the source, written for this build: SEPERATOR is the "##" the screen joins and splits the
    // option's fields with (bllCashSegmentCumulative.PortfolioAndBillBreakup); USER_NAME_NEW, a name, holds its own name.
    public static class _CommonConstants
    {
        public const string SEPERATOR = "##";
        public const string USER_NAME_NEW = "USER_NAME_NEW";
    }
}
