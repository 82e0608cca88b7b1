namespace BLL
{
    // Values not in the source, written for this build: DataImport, the ETL type of the back-office data
    // import, is the one the data layer stages as such (DAL.PetraReportConstants.ETLTYPEBO).
    public static class Global
    {
        public const string DataImport = DAL.PetraReportConstants.ETLTYPEBO;
    }
}
