namespace AldeRia
{
    /// <summary>
    /// The option-history caption the no-delivery marking's entries are written under. No file
    /// gives its value, so the name stands for itself: its value is its own member name.
    /// </summary>
    public static class ClientEventHistoryFunction
    {
        public const string OptionsActivityLog = "OptionsActivityLog";
    }
}
