namespace Domain
{
    // Values not in the source, written for this build: the dash separator with its spaces, as the option type "X - Y" its caller splits is written.
    public static class Constants
    {
        public const string DashWithSpace = " - ";
    }
}
