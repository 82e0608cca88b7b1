namespace DAL
{
    /// <summary>
    /// The delivery brokerage screen's constants whose values no file shows.
    /// Names compared for equality, which hold their own member name: the user actions a screen
    /// hands its save as text (ADD, EDIT, DEL; as Literal), the browse's status filter keys
    /// (strStatus, strNotStatus), the option type (strAddOnBrokerage) and the main menu the notional
    /// profit and loss screen logs its history under (ModuleEquityDer).
    /// History texts' labels, whose text no file shows, hold no text: strADD, strEDIT, strDELETE.
    /// </summary>
    public static class LdConstants
    {
        public const string ADD = "ADD";
        public const string EDIT = "EDIT";
        public const string DEL = "DEL";
        public const string strStatus = "strStatus";
        public const string strNotStatus = "strNotStatus";
        public const string strAddOnBrokerage = "strAddOnBrokerage";

        public const string strADD = "";
        public const string strEDIT = "";
        public const string strDELETE = "";
        public const string ModuleEquityDer = "ModuleEquityDer";
    }
}
