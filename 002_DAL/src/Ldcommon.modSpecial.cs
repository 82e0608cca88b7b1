namespace Ldcommon
{
    // Its values are not in the source and were written for this build: the menu path holds its own member name, the event OptionHistory's own default ("V"), the download folder the format its callers fill with the download path.
    public static class modSpecial
    {
        public const string gcMenupath = "gcMenupath";
        public const string gcEvent = "V";
        public const string gcDownloadFolder = "{0}";
    }
}
