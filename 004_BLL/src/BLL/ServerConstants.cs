namespace BLL
{
    // The keys of the saved dictionary settings. No file gives their values, so each key stands
    // for itself: its value is its own member name.
    public static class ServerConstants
    {
        public const string NIRADHARPARTY_DATES = "NIRADHARPARTY_DATES";
        public const string NIRADHARPARTY_DISABLE_CONTROL = "NIRADHARPARTY_DISABLE_CONTROL";
    }
}
