namespace BLL
{
    // Values not in the source, written for this build: the option name holds its own name; the event id is a distinct number.
    public static class CR
    {
        public static class OptionsNamesRights
        {
            public const string OPTION_CLIENT_TRANSFER = "OPTION_CLIENT_TRANSFER";
        }

        public static class LDEventID
        {
            public const int EXECUTED_EVENT = 1;
        }
    }
}
