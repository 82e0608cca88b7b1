namespace BLL
{
    /// <summary>
    /// Its values are not in the source and were written for this build: the amount format of
    /// the DOS prints, the "{0:0.00}" the reports beside them format their amounts with.
    /// </summary>
    public static class Global
    {
        public const string DosAmtFormat = "{0:0.00}";
    }
}
