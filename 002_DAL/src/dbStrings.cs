namespace DAL
{
    // Values not in the source, written for this build: the instrument templates are read from the template
    // table the save writes (Zmst_user_temp_settings) under the columns the screen reads; the upload's local
    // file is the folder followed by the file name; the connection string is the user's own, unpooled, as the
    // scheduler's; procedure, parameter and history names hold their own name; a good run's status is the
    // data layer's own success status ("00"); DupTempExists, which the save tells apart from success by its being
    // there, holds its own name; the other messages shown to the user hold no text.
    public static class dbStrings
    {
        public const string CONST_SUCCESS_MSG = "00";
        public const string SUCCESS = "00";
        public const string CONST_FAIL_MSG = "";
        public const string LINE_NUMBER = "";
        public const string Manually_Number = "";
        public const string FE_DATA_INSERT_STORED_PROC = "{0}{1}";
        public const string DBCONNSTRING = "Data Source={0};User Id={1};Password={2};Pooling=false";
        public const string proc_fe_preference = "proc_fe_preference";
        public const string C_CHRERR = "C_CHRERR";
        public const string DBCONN_ERR_DATABASE_FULL = "";
        public const string DBCONN_ERR_NULL_PASSWORD = "";
        public const string DBCONN_ERR_POOL_ERRORS = "";
        public const string DBCONN_ERR_INVALID_CRED = "";
        public const string DBCONN_ERR_INIT_ERRORS = "";
        public const string DBCONN_ERR_NO_CREATE_PRIV = "";
        public const string DBCONN_ERR_NO_QUOTA = "";
        public const string DBCONN_ERR_INVALID_TNSNAME = "";
        public const string DBCONN_ERR_INACTIVE_OR_RESTRICTED = "";
        public const string DBCONN_ERR_ACCOUNT_LOCKED = "";
        public const string DBCONN_ERR_EXPIRED_PASS_IS = "";
        public const string TC_AUTH_ERROR = "";
        public const string TEMP_CODE = "";
        public const string Action = "";
        public const string EXCHANGE_Temp = "EXCHANGE_Temp";
        public const string TableName = "TableName";
        public const string DupTempExists = "DupTempExists";

        public static string getInstrumentTempCode()
        {
            return "SELECT DISTINCT C_TEMPLATE_CODE AS INSTRTEMPLATECODE, C_TEMPLATE_NAME AS INSTRTEMPLATENAME FROM ZMST_USER_TEMP_SETTINGS ORDER BY C_TEMPLATE_CODE";
        }

        public static string getdbConnErrMsg(AldeRia.Resources.DALConstants.eDBConnErr teError)
        {
            return "";
        }
    }
}
