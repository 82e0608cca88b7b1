namespace Addons.Properties
{
    /// <summary>
    /// The resource strings of the Addons screens that bllNEATreaminal and bllNBFCPoaClientSlipBMast read. The resource file
    /// is not in the source. The screen's option and role captions (NeatTerminal, ClientSlipBook, DC, AmendID), the firm code the client slip book's client look-up hands on (FirmCode) and
    /// the column names of the table the data layer returns (CASHDERIVATIVES, COMPUTER, USERID)
    /// serve only as names: each holds its own member name (the build's names convention, README).
    /// </summary>
    public static class Resources
    {
        public const string NeatTerminal = "NeatTerminal";
        public const string DC = "DC";
        public const string AmendID = "AmendID";
        public const string CASHDERIVATIVES = "CASHDERIVATIVES";
        public const string COMPUTER = "COMPUTER";
        public const string USERID = "USERID";
        public const string ClientSlipBook = "ClientSlipBook";
        public const string FirmCode = "FirmCode";
        public const string OWNCODE = "OWNCODE";
        public const string FIBSACCa = "FIBSACCa";
        public const string DEPOSITORY = "DEPOSITORY";
        public const string BOOKNUMBER = "BOOKNUMBER";
        public const string STARTCHEQUENO = "STARTCHEQUENO";
        public const string ENDTCHEQUENO = "ENDTCHEQUENO";
        public const string ENTRIESALLOWED = "ENTRIESALLOWED";
        public const string USED = "USED";
        public const string TOTPGES = "TOTPGES";
    }
}
