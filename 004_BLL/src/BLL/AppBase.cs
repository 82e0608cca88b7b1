namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build. OOWNCODEHSBC, the own code the ISIN master's
    /// list is read for, is a code: it holds the first number, as ids and codes no file shows do.
    /// </summary>
    public static class AppBase
    {
        public const string OOWNCODEHSBC = "1";
    }
}
