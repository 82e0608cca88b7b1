namespace Model
{
    /// <summary>
    /// Values not in the source, written for this build. CommandLanguage is the file name
    /// Compressor packs a screen's result under (client master import, DP master): named after its
    /// member, in the download folder.
    /// </summary>
    public static class E
    {
        public const string CommandLanguage = "CommandLanguage";
    }
}
