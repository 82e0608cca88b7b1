namespace BLL
{
    // Values not in the source, written for this build: setting, column, menu and product names hold their
    // own name (RadManager is the ten-letter menu prefix the menu names are stripped of); the menu list is
    // read from the SP_MenuLevelSecurities table function for the user and firm; logs go under the
    // download folder named after the member, with the .log extension WriteLog takes by default; flags are
    // "true"/"false", the software list joined by "&"; messages hold no text.
    public static class Data
    {
        public const string SessionLimit = "SessionLimit";
        public const string falseConstant = "false";
        public const string trueConstant = "true";
        public const string BEGINSP = "SELECT * FROM TABLE(";
        public const string SP_MenuLevelSecurities = "SP_MenuLevelSecurities";
        public const string SPMENU_USERNAME = "(pUserName => '";
        public const string SPMENU_FIRMNO = "', pFirmNo => '";
        public const string SingleQuote = "'";
        public const string COMMA = ",";
        public const string NOLOCK = " pNoLock => 1))";
        public const string SQLSTRING = "SQLSTRING";
        public const string SQLString = ".log";
        public const string MenuUnidentified = "";
        public const string MENULOG = "MENULOG.log";
        public const string ErrMsg = "";
        public const string RadManager = "RadManager";
        public const string empty = "";
        public const string cmenuname = "cmenuname";
        public const string crestrict = "crestrict";
        public const string cmenuprompt = "cmenuprompt";
        public const string cmenupath = "cmenupath";
        public const string cmenuparprompt = "cmenuparprompt";
        public const string LINE = "LINE";
        public const string DMIPOPUPMENU = "DMIPOPUPMENU";
        public const string AllowAmiwebInWise = "AllowAmiwebInWise";
        public const string AllowInwebInWise = "AllowInwebInWise";
        public const string AllowAmiEJInWise = "AllowAmiEJInWise";
        public const string AmiWebMob = "AmiWebMob";
        public const string AmiWebDt = "AmiWebDt";
        public const string CustomerPortal = "CustomerPortal";
        public const string AddAnd = "&false";
        public const string And = "&true";
    }
}
