namespace DAL.Properties
{
    /// <summary>
    /// The resource texts dalGlobalCharges reads, whose values no file shows, only the members
    /// the built files use. Names, which hold their own member name: the user actions the screen
    /// hands its save as text and that are compared for equality (ADD, UPDATE, DELETE), and the
    /// charges procedure's parameter names (_FIRMNO, _YEAR, _ACTION, _CCHARGECODE, _CCHARGEDESC,
    /// _CDEFAULT, _ICGRIDDETAILS).
    /// </summary>
    public static class CommonResEnglish
    {
        public const string ADD = "ADD";
        public const string UPDATE = "UPDATE";
        public const string DELETE = "DELETE";

        public const string _FIRMNO = "_FIRMNO";
        public const string _YEAR = "_YEAR";
        public const string _ACTION = "_ACTION";
        public const string _CCHARGECODE = "_CCHARGECODE";
        public const string _CCHARGEDESC = "_CCHARGEDESC";
        public const string _CDEFAULT = "_CDEFAULT";
        public const string _ICGRIDDETAILS = "_ICGRIDDETAILS";
    }
}
