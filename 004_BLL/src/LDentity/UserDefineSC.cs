namespace LDentity
{
    /// <summary>
    /// Column names of the UserDefineSC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class UserDefineSC
    {
        public const string CBOOKTYPE = "CBOOKTYPE";
        public const string CBROKERAGE = "CBROKERAGE";
        public const string CCORRSTDNO = "CCORRSTDNO";
        public const string CCORRTEL1 = "CCORRTEL1";
        public const string CEXCHANGE = "CEXCHANGE";
        public const string CPARTNERSUID = "CPARTNERSUID";
        public const string CPRODDESC = "CPRODDESC";
        public const string NCORRISDNUMBER = "NCORRISDNUMBER";
        public const string cxuserdefined1 = "cxuserdefined1";
        public const string cxuserdefined2 = "cxuserdefined2";
        public const string cxuserdefined3 = "cxuserdefined3";
        public const string cxuserdefined4 = "cxuserdefined4";
        public const string cxuserdefined5 = "cxuserdefined5";
        public const string cxuserdefined6 = "cxuserdefined6";
        public const string cxuserdefined7 = "cxuserdefined7";
        public const string cxuserdefined8 = "cxuserdefined8";
        public const string cxuserdefined9 = "cxuserdefined9";
    }
}
