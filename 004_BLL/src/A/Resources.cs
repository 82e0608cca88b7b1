namespace A
{
    /// <summary>
    /// Hidden strings: the resources the narration master reads as A.Resources (its firm code, role
    /// names, column names, option name, file name and print formats). Their table is not part of the
    /// source, so this class holds no text: every member returns the empty string.
    /// </summary>
    public static class Resources
    {
        public static string AmendID => string.Empty;
        public static string CHARGEAMOUNT => string.Empty;
        public static string CLOGUSERNAME => string.Empty;
        public static string CNARRATCODE => string.Empty;
        public static string CNARRATION1 => string.Empty;
        public static string CNARRATION2 => string.Empty;
        public static string CNARRATION3 => string.Empty;
        public static string CNARRATION4 => string.Empty;
        public static string DC => string.Empty;
        public static string FirmCode => string.Empty;
        public static string N => string.Empty;
        public static string NARRATIONCODE => string.Empty;
        public static string NarrationMaster => string.Empty;
        public static string NarrationMasterPrint => string.Empty;
        public static string POSTINGACCOUNT => string.Empty;
        public static string PlainPrintFileFormat => string.Empty;
        public static string PlainPrintFileFormatAscii => string.Empty;
        public static string ProForDefaulter => string.Empty;
        public static string REASONNAME => string.Empty;
        public static string REASONSHORTNAME => string.Empty;
        public static string ScriptBorderPrintFileFormat => string.Empty;
        public static string chqbounceMast => string.Empty;
        public static string txt => string.Empty;
    }
}
