namespace DAL
{
    /// <summary>
    /// The user actions and option kinds the analyst master's screen hands it as text, compared
    /// for equality. No file gives their values, so each name stands for itself: its value is its
    /// own member name (as Literal).
    /// </summary>
    public static class dbConst
    {
        public const string cActionAdd = "cActionAdd";
        public const string cActionCopy = "cActionCopy";
        public const string cActionDelete = "cActionDelete";
        public const string cExchCM = "cExchCM";
        public const string cExchFO = "cExchFO";
        public const string cExchDel = "cExchDel";
    }
}
