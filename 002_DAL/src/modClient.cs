namespace DAL
{
    // Its values are not in the source and were written for this build.
    public static class modClient
    {
        public static class StributaryDetailMember
        {
            public const string glogin_yn = "Y";
        }
    }
}
