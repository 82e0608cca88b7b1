namespace Reports
{
    /// <summary>
    /// Its values are not in the source and were written for this build: the Epson ESC/P codes
    /// of the listing reports' fonts, like those in DosPrinting (underline on, condensed, normal).
    /// </summary>
    public static class FreeTextFont
    {
        public const string AcASUnderlined = "\x1B-1";
        public const string Condensed = "\x0F";
        public const string Normal = "\x1B-0\x12";
    }
}
