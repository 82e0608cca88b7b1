namespace BLL
{
    // Values not in the source, written for this build: the application's setting names, each holding its own name.
    public static class AppConfig
    {
        public const string SERVER_DATEFORMAT = "SERVER_DATEFORMAT";
    }
}
