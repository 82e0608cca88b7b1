namespace Addons.Properties
{
    /// <summary>
    /// The resource strings of the Addons screens that bllNEATreaminal reads. The resource file
    /// is not in the source. The screen's option and role captions (NeatTerminal, DC, AmendID) and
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
    }
}
