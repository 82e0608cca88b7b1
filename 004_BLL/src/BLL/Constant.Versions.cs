namespace BLL
{
    // Its values are not in the source and were written for this build: the position export's version controls (bllService1.LD_PositionFileExport), names holding their own name.
    public static partial class Constant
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
