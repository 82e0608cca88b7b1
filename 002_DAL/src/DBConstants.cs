namespace DAL
{
    // Values not in the source, written for this build: cursor, parameter and history names hold their own
    // name; the user actions the screen passes are the one-letter codes the procedure reads (A, U, D).
    public static class DBConstants
    {
        public const string cCursor = "cCursor";
        public const string cCursor1 = "cCursor1";
        public const string gcHistoryServerName = "gcHistoryServerName";
        public const string pub_FirmNumber = "pub_FirmNumber";
        public const string pub_UserAction_A = "A";
        public const string pub_UserAction_U = "U";
        public const string pub_UserAction_D = "D";
    }
}
