namespace LDentity
{
    /// <summary>
    /// Column names of the LDBackOfficeISC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class LDBackOfficeISC
    {
        public const string ACCTNAME = "ACCTNAME";
        public const string CODE = "CODE";
        public const string add1 = "add1";
        public const string add2 = "add2";
        public const string add3 = "add3";
        public const string cbackoffcode = "cbackoffcode";
        public const string cbranchcode = "cbranchcode";
        public const string cbranchname = "cbranchname";
        public const string cbsewebx = "cbsewebx";
        public const string cchqprintname = "cchqprintname";
        public const string ccity = "ccity";
        public const string cclientprefix = "cclientprefix";
        public const string cfamily = "cfamily";
        public const string cfamilyname = "cfamilyname";
        public const string cfirmnumber = "cfirmnumber";
        public const string cgroupname = "cgroupname";
        public const string csubgroup = "csubgroup";
        public const string cterminalid = "cterminalid";
        public const string dtenddate = "dtenddate";
        public const string dtstart = "dtstart";
        public const string npincode = "npincode";
        public const string tel1 = "tel1";
        public const string tel2 = "tel2";
    }
}
