namespace DAL
{
    /// <summary>
    /// Menu option numbers that a screen logs its run under in the option history
    /// (dalLDClassLibrary.OptionHistory). The user audit report runs as option 2160.
    /// </summary>
    public static class EnumMenu
    {
        public enum MenuOption_Enum
        {
            UserAuditReport = 2160
        }
    }
}
