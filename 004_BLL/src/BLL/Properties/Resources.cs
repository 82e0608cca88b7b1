namespace BLL.Properties
{
    // Values not in the source, written for this build: each market-type filter is the record-type list the transaction book's screen sends for the same choice (bllTransactionBook.getSaudaregisterRefresh: 0 to 5, then any other).
    public static class Resources
    {
        public const string vonlyoptns = "('CO')";
        public const string vonlyfut = "('CO','HB')";
        public const string vCommodity = "('CO','MF')";
        public const string vEquity = "('CO','AP')";
        public const string vCommodity_ND = "('CO','WI')";
        public const string vCDS_NN = "('CO','DP')";
        public const string vrefwoptns = "('CO')";
    }
}
