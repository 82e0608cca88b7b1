namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build. Clsreports is the option caption whose
    /// roles the stock-limit violation screen checks: a name, so it holds its own member name.
    /// </summary>
    public static class CommonVariables
    {
        public const string Clsreports = "Clsreports";
    }
}
