namespace DAL
{
    /// <summary>
    /// The data layer's constants whose values no file shows, only the members the built files use.
    /// Values fixed by the name itself: BLANKSTRING (""), SPACE (" "), CrLf ("\r\n"), vbTab ("\t", as
    /// Visual Basic's vbTab).
    /// Names, which hold their own member name: the ref cursors (RESULTS_CUR, RESULTS_CUR1), the
    /// stored procedure USP_CLIENTDPID, the option-history captions (CLIENTCODE, DPMASTER,
    /// gccmManualPosting, MAKERMODULECODE) and operation kinds (MAKERFORMTYPE, API) the history
    /// entries are written under, and the user actions a screen hands its save as text and that
    /// are compared for equality (ADDMODE, UPDATEMODE, DELETEMODE).
    /// Message texts shown to the user, whose text no file shows, hold no text: the history texts'
    /// labels Exchangecode, CState, CAssetcode. SUCCESSFULSAVE is the save's status, which its caller
    /// hands to ErrorHelper.HasError: it holds "00", the data layer's own success status
    /// (DBHelper's), the only status HasError counts as success.
    /// </summary>
    public static class Constants
    {
        public const string BLANKSTRING = "";
        public const string SPACE = " ";
        public const string CrLf = "\r\n";
        public const string vbTab = "\t";

        public const string RESULTS_CUR = "RESULTS_CUR";
        public const string RESULTS_CUR1 = "RESULTS_CUR1";
        public const string USP_CLIENTDPID = "USP_CLIENTDPID";
        public const string CLIENTCODE = "CLIENTCODE";
        public const string DPMASTER = "DPMASTER";
        public const string gccmManualPosting = "gccmManualPosting";
        public const string MAKERMODULECODE = "MAKERMODULECODE";
        public const string MAKERFORMTYPE = "MAKERFORMTYPE";
        public const string API = "API";
        public const string ADDMODE = "ADDMODE";
        public const string UPDATEMODE = "UPDATEMODE";
        public const string DELETEMODE = "DELETEMODE";

        public const string SUCCESSFULSAVE = "00";
        public const string Exchangecode = "";
        public const string CState = "";
        public const string CAssetcode = "";
    }
}
