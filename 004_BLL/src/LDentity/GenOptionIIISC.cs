namespace LDentity
{
    /// <summary>
    /// Column names of the GenOptionIIISC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class GenOptionIIISC
    {
        public const string CBANKFORCMS = "CBANKFORCMS";
        public const string CBSECUSTODIAN = "CBSECUSTODIAN";
        public const string CDEMATGRADE = "CDEMATGRADE";
        public const string CINCOMINGNO1 = "CINCOMINGNO1";
        public const string CINCOMINGNO2 = "CINCOMINGNO2";
        public const string CINCOMINGNO3 = "CINCOMINGNO3";
        public const string CINSTBACKOFFCODE = "CINSTBACKOFFCODE";
        public const string CNSECUSTODIAN = "CNSECUSTODIAN";
        public const string CPARTICIPANTCODE1 = "CPARTICIPANTCODE1";
        public const string CPARTICIPANTCODE2 = "CPARTICIPANTCODE2";
        public const string CPARTICIPANTCODE3 = "CPARTICIPANTCODE3";
        public const string CPARTICIPANTCODE4 = "CPARTICIPANTCODE4";
        public const string CPARTICIPANTCODE5 = "CPARTICIPANTCODE5";
        public const string NBTSTCLIENT = "NBTSTCLIENT";
        public const string NENABLECOMPANYREPORT = "NENABLECOMPANYREPORT";
        public const string NENABLEWAPSERVICES = "NENABLEWAPSERVICES";
        public const string NINSTPARENTSCHEME = "NINSTPARENTSCHEME";
        public const string NLEINAPPLICABLE = "NLEINAPPLICABLE";
        public const string NNBFCTRANSFER = "NNBFCTRANSFER";
        public const string NSEBIMTFALLOWED = "NSEBIMTFALLOWED";
        public const string NSENDSTOCKPRICES = "NSENDSTOCKPRICES";
        public const string NTAXESALLINCLUSIVE = "NTAXESALLINCLUSIVE";
    }
}
