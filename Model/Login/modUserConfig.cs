namespace Model.Login
{
    /// <summary>
    /// One preference of a user's configuration (Key, Value), and the names of the preferences
    /// the screens keep (font, form effects, scroll bars, theme, container, Excel settings).
    /// </summary>
    public class modUserConfig
    {
        public const string Font = "Font";
        public const string FormEffects = "FormEffects";
        public const string ScrollBarType = "ScrollBarType";
        public const string Theme = "Theme";
        public const string ContainerType = "ContainerType";
        public const string ExcelSettings = "ExcelSettings";
        public const string ExcelColumnHeader = "ExcelColumnHeader";
        public const string ExcelCompanyHeader = "ExcelCompanyHeader";

        public string Key { get; set; }
        public string Value { get; set; }
    }
}
