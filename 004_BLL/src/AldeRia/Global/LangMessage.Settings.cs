namespace AldeRia.Global.LangMessage
{
    /// <summary>
    /// The language-message settings that the built files read (Settings.Default.ALL, the
    /// localized "all" text shown in a grid's terminal-code column when a result has no such
    /// column). Message texts shown to the user whose text no file shows hold no text (""),
    /// as DAL.Errors.ERR_NORECORD and the hidden strings do.
    /// </summary>
    public sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        public string ALL => "";
    }
}
