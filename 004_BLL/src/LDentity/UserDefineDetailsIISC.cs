namespace LDentity
{
    /// <summary>
    /// Column names of the UserDefineDetailsIISC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class UserDefineDetailsIISC
    {
        public const string cxuserdefined10 = "cxuserdefined10";
        public const string cxuserdefined11 = "cxuserdefined11";
        public const string cxuserdefined12 = "cxuserdefined12";
        public const string cxuserdefined13 = "cxuserdefined13";
        public const string cxuserdefined14 = "cxuserdefined14";
        public const string cxuserdefined15 = "cxuserdefined15";
        public const string cxuserdefined16 = "cxuserdefined16";
        public const string cxuserdefined17 = "cxuserdefined17";
        public const string cxuserdefined18 = "cxuserdefined18";
        public const string cxuserdefined19 = "cxuserdefined19";
        public const string cxuserdefined20 = "cxuserdefined20";
        public const string cxuserdefined21 = "cxuserdefined21";
        public const string cxuserdefined22 = "cxuserdefined22";
        public const string cxuserdefined23 = "cxuserdefined23";
        public const string cxuserdefined24 = "cxuserdefined24";
        public const string cxuserdefined25 = "cxuserdefined25";
        public const string cxuserdefined26 = "cxuserdefined26";
        public const string cxuserdefined27 = "cxuserdefined27";
        public const string cxuserdefined28 = "cxuserdefined28";
        public const string cxuserdefined29 = "cxuserdefined29";
        public const string cxuserdefined30 = "cxuserdefined30";
    }
}
