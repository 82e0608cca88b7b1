namespace DAL
{
    /// <summary>
    /// Names no file gives the values of, each holding its own member name: the stored
    /// procedures' ref cursor and parameters.
    /// </summary>
    public static class DBParameters
    {
        public const string PMS_REFCUR = "PMS_REFCUR";
        public const string FIRMNUMBER = "FIRMNUMBER";
        public const string COMPANY_CODE = "COMPANY_CODE";
        public const string FIN_CODE = "FIN_CODE";
    }
}
