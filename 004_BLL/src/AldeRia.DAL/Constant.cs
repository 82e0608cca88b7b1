// The values of this class are not in the source: they were written for this build; names that serve only as names hold their own name.
namespace AldeRia.DAL
{
    /// <summary>The version controls of the position export that the service (bllService1.LD_PositionFileExport) tells apart.</summary>
    public static class Constant
    {
        public const string FILE_VARN = "FILE_VARN";
        public const string FILE_VLAT = "FILE_VLAT";
        public const string FILE_3C = "FILE_3C";
        public const string FILE_6FIELD = "FILE_6FIELD";
        public const string FILE_NSEFO = "FILE_NSEFO";
        public const string FILE_NSEHUB = "FILE_NSEHUB";
        public const string FILE_BSEHUB = "FILE_BSEHUB";
    }
}
