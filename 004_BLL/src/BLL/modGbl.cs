namespace BLL
{
    /// <summary>
    /// Its values are not in the source and were written for this build: the stock valuation
    /// print's blanks and amount formats (a blank between columns and for a zero figure, the
    /// "0.00" and "#,##0.00" its neighbours print numbers and money with) and its report-option and
    /// record-status codes, distinct numbers in the order they are named.
    /// </summary>
    public static class modGbl
    {
        public const string PRN_BLNKVAL = " ";
        public const string PRN_BLNKVAL_4 = "    ";
        public const string PRN_NUMBER_FORMAT = "{0:0.00}";
        public const string PRN_MONEY_FORMAT = "{0:#,##0.00}";

        public static class cStockValReportOption
        {
            public const string RPT_OPT_STOCK_VALUATION = "1";
        }

        public static class cRecordStatus
        {
            public const string RVB_ALL = "1";
        }
    }
}
