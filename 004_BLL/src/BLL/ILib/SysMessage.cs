namespace ILib
{
    /// <summary>
    /// The status texts bllCheckSettingOption shows for each setting it checks. No file shows
    /// their text: as messages shown to the user they hold no text, as DAL.Errors.ERR_NORECORD
    /// and the hidden strings do (README).
    /// </summary>
    public static class SysMessage
    {
        public const string Normal = "";
        public const string ErrorMessage = "";
        public const string No_Updated = "";
    }
}
