namespace Ldcommon
{
    /// <summary>
    /// The session library's constants that dalGroupMenuRoleUser.LoginDetails uses and whose values no file
    /// shows, only the members the built files use.
    /// Names, which hold their own member name: the procedure's parameter names strReturn,
    /// s_User_Name and s_FirmName (read back under the same name), and s_RecordIsSkipped, the
    /// chat save's status when nothing was saved (told apart from success).
    /// s_Update_Success is the chat save's success status, which its caller hands to
    /// ErrorHelper.HasError: it holds "00", the data layer's own success status (DBHelper's).
    /// </summary>
    public static class Constants
    {
        public const string strReturn = "strReturn";
        public const string s_User_Name = "s_User_Name";
        public const string s_FirmName = "s_FirmName";
        public const string s_RecordIsSkipped = "s_RecordIsSkipped";

        public const string s_Update_Success = "00";
    }
}
