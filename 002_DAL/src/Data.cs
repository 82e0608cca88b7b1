namespace DAL
{
    /// <summary>
    /// Form names the screens' option-history entries are written under. No file gives their
    /// values, so each name stands for itself: its value is its own member name.
    /// </summary>
    public static class Data
    {
        public static class FormId
        {
            public const string Tariff = "Tariff";
        }
    }
}
