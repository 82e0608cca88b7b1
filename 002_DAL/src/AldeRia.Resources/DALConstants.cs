namespace AldeRia.Resources
{
    // Values not in the source, written for this build: the client types the screen passes hold their own
    // name; the template actions written into the SQL are distinct numbers in order; the connection errors
    // are told apart by name.
    public static class DALConstants
    {
        public const string ALL = "ALL";
        public const string NEWCOLUMN = "NEWCOLUMN";
        public const string FAMILY = "FAMILY";
        public const string BRANCH = "BRANCH";
        public const string CLIENT = "CLIENT";
        public const string ZONE = "ZONE";
        public const string REGION = "REGION";
        public const int CREATED = 1;
        public const int MODIFIED = 2;
        public const int VALIDATED = 3;
        public const int AUTHORIZED = 4;

        public enum eDBConnErr
        {
            ConnClosed,
            x64Proc
        }
    }
}
