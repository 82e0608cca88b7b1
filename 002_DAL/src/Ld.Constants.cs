namespace Ld
{
    // Its values are not in the source and were written for this build.
    public static class Constants
    {
        public const string cstrVoucherTypeJV = "JV";
    }
}
