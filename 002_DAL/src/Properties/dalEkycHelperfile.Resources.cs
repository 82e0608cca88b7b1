namespace AldeRia.dalEkycHelperfile.Properties
{
    // Values not in the source, written for this build: the connection and setting names hold their own
    // name (the host's appSettings may name others); the SQL is on the table the given queries use
    // (ODSLIVE.EKYCUTILITYFILE), its values bound by name; the user actions hold their own names; a good
    // save answers the data layer's own success status.
    public static class Resources
    {
        public const string CONNECTION_ORACLE = "CONNECTION_ORACLE";
        public const string INSTANCE_NAME = "INSTANCE_NAME";
        public const string FETCH_CONNECTION_QUERY = "FETCH_CONNECTION_QUERY";
        public const string INSERT_EKYC_UTILITY_CFILE = "INSERT INTO ODSLIVE.EKYCUTILITYFILE";
        public const string UPDATE_EKYC_UTILITY_CFILE = "UPDATE ODSLIVE.EKYCUTILITYFILE SET CSUBSTR_DESCRIPTION = :CDESCRIPTION, CSUBSTR_SUBOPTION = :CSUBOPTION ";
        public const string DELETE_EKYC_UTILITY_FILE = "DELETE FROM ODSLIVE.EKYCUTILITYFILE WHERE 1 = 1";
        public const string USER_ACTION_ADD = "USER_ACTION_ADD";
        public const string USER_ACTION_UPDATE = "USER_ACTION_UPDATE";
        public const string USER_ACTION_DELETE = "USER_ACTION_DELETE";
        public const string PROCESS_SUCCESSFUL = "00";
    }
}
