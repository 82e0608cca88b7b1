namespace DAL
{
    // Values not in the source, written for this build: the name the reporting database is reached under,
    // as the host names it (as DALHelper.CUST_DB_NAME names the customer database's entry).
    public static class ReportingDbConstants
    {
        public const string ReportingDb = "ReportingDb";
    }
}
