namespace BLL
{
    // Values not in the source, written for this build: user action ids, distinct numbers in declaration order.
    public static class constUserAction
    {
        public const string ADD = "1";
        public const string MODIFY = "2";
        public const string DELETE = "3";
    }
}
