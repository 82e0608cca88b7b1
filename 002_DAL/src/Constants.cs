namespace DAL
{
    /// <summary>
    /// The data layer's constants whose values no file shows, only the members the built files use.
    /// Values fixed by the name itself: BLANKSTRING (""), SPACE (" "), CrLf ("\r\n"), vbTab ("\t", as
    /// Visual Basic's vbTab), EMPTY_STRING ("").
    /// Names, which hold their own member name: the ref cursors (RESULTS_CUR, RESULTS_CUR1), the
    /// stored procedure USP_CLIENTDPID, the option-history captions (CLIENTCODE, DPMASTER, LANDGPROCESSES,
    /// gccmManualPosting, MAKERMODULECODE) and operation kinds (MAKERFORMTYPE, API) the history
    /// entries are written under, and the user actions a screen hands its save as text and that
    /// are compared for equality (ADDMODE, UPDATEMODE, DELETEMODE); the sub-broker posting
    /// procedure's parameter names (PARA_*, dalBillDataGeneration.SelectSeries).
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
        public const string EMPTY_STRING = "";

        public const string RESULTS_CUR = "RESULTS_CUR";
        public const string RESULTS_CUR1 = "RESULTS_CUR1";
        public const string USP_CLIENTDPID = "USP_CLIENTDPID";
        public const string CLIENTCODE = "CLIENTCODE";
        public const string DPMASTER = "DPMASTER";
        public const string gccmManualPosting = "gccmManualPosting";
        public const string MAKERMODULECODE = "MAKERMODULECODE";
        public const string LANDGPROCESSES = "LANDGPROCESSES";
        public const string MAKERFORMTYPE = "MAKERFORMTYPE";
        public const string API = "API";
        public const string ADDMODE = "ADDMODE";
        public const string UPDATEMODE = "UPDATEMODE";
        public const string DELETEMODE = "DELETEMODE";
        public const string PARA_FIRM_NUMBER = "PARA_FIRM_NUMBER";
        public const string PARA_FINANCIAL_YEAR = "PARA_FINANCIAL_YEAR";
        public const string PARA_EXCHANGENAME = "PARA_EXCHANGENAME";
        public const string PARA_BOOKTYPE = "PARA_BOOKTYPE";
        public const string PARA_GROUPCODE = "PARA_GROUPCODE";
        public const string PARA_SETTLEMENT = "PARA_SETTLEMENT";
        public const string PARA_FROM_DATE = "PARA_FROM_DATE";
        public const string PARA_POOL_AMOUNT = "PARA_POOL_AMOUNT";
        public const string PARA_BOOK_TYPE_VALUE = "PARA_BOOK_TYPE_VALUE";
        public const string PARA_NUMBER = "PARA_NUMBER";
        public const string PARA_DATE = "PARA_DATE";

        public const string SUCCESSFULSAVE = "00";
        public const string Exchangecode = "";
        public const string CState = "";
        public const string CAssetcode = "";
    }
}
