namespace DAL
{
    /// <summary>
    /// Hidden strings: the message texts this class looks up by number are not part of the
    /// source, so each look-up returns the empty string.
    /// </summary>
    public static class Translate
    {
        public static string PerformTranslation(int n) => "";
    }
}
