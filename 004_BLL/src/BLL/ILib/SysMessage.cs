namespace ILib
{
    /// <summary>
    /// The statuses bllCheckSettingOption gives each setting it checks (normal, error, not
    /// updated), which the screen tells apart. They serve as names: each holds its own member name.
    /// </summary>
    public static class SysMessage
    {
        public const string Normal = "Normal";
        public const string ErrorMessage = "ErrorMessage";
        public const string No_Updated = "No_Updated";
    }
}
