namespace DAL
{
    // Values not in the source, written for this build: the procedure, its cursor and parameter names hold
    // their own name; ETLTYPEBO, the ETL type of the back-office staging, is "BO".
    public static class PetraReportConstants
    {
        public const string ETLTYPEBO = "BO";
        public const string USP_STAGING_PETRA_REPORTS = "USP_STAGING_PETRA_REPORTS";
        public const string PRO_OUT1 = "PRO_OUT1";
        public const string FIRM_NUMBER = "FIRM_NUMBER";
        public const string XTRAN_DATE = "XTRAN_DATE";
        public const string XtradeTag = "XtradeTag";
    }
}
