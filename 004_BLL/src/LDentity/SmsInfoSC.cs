namespace LDentity
{
    /// <summary>
    /// Column names of the SmsInfoSC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class SmsInfoSC
    {
        public const string cBseCust = "cBseCust";
        public const string cIndFname = "cIndFname";
        public const string cIndLname = "cIndLname";
        public const string cIndMname = "cIndMname";
        public const string cNseCust = "cNseCust";
        public const string cRefCode1 = "cRefCode1";
        public const string cRefCode2 = "cRefCode2";
        public const string cRefCode3 = "cRefCode3";
        public const string cRefName1 = "cRefName1";
        public const string cRefName2 = "cRefName2";
        public const string cRefName3 = "cRefName3";
        public const string cconfirmpwd = "cconfirmpwd";
        public const string csmsno = "csmsno";
        public const string csmsno1 = "csmsno1";
        public const string csmsno2 = "csmsno2";
        public const string csmspwd = "csmspwd";
        public const string gIndicator = "gIndicator";
        public const string gReportName = "gReportName";
        public const string gSend = "gSend";
        public const string gValue = "gValue";
        public const string greportcode = "greportcode";
    }
}
