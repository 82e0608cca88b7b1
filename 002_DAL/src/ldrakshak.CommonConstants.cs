namespace ldrakshak
{
    // Its values are not in the source and were written for this build: the margin-stock kinds hold their own member name, the success message the data layer's success status.
    public static class CommonConstants
    {
        public const string USERPOS = "USERPOS";
        public const string USEROTHERPOS = "USEROTHERPOS";
        public const string SUCCESSMESSAGE = "00";
    }
}
