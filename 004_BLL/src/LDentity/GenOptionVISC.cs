namespace LDentity
{
    /// <summary>
    /// Column names of the GenOptionVISC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class GenOptionVISC
    {
        public const string CEXCHANGE = "CEXCHANGE";
        public const string CLIENTCD = "CLIENTCD";
        public const string CPRODUCTDESCRIPTION = "CPRODUCTDESCRIPTION";
        public const string CSEGMENTACTIVATED = "CSEGMENTACTIVATED";
        public const string CSTATUSQUO = "CSTATUSQUO";
        public const string DAGREEMENTDATE = "DAGREEMENTDATE";
        public const string DCLOSUREDATE = "DCLOSUREDATE";
        public const string NCREDIT = "NCREDIT";
        public const string NDEBIT = "NDEBIT";
        public const string NPRODUCTCODE = "NPRODUCTCODE";
        public const string PCLIENTCD = "PCLIENTCD";
    }
}
