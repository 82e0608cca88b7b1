namespace DAL
{
    /// <summary>
    /// The stored procedures the receipt import runs: names no file gives the values of, so each
    /// holds its own member name.
    /// </summary>
    public static class Config
    {
        public static class Constants
        {
            public const string Cospreciptimport = "Cospreciptimport";
            public const string COSPRECIPTIMPORTOLD = "COSPRECIPTIMPORTOLD";
            public const string COSPRECIPIMPORTGRPNEW = "COSPRECIPIMPORTGRPNEW";
        }
    }
}
