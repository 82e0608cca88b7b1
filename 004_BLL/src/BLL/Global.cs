namespace BLL
{
    // Values not in the source, written for this build: DataImport, the ETL type of the back-office data
    // import, is the one the data layer stages as such (DAL.PetraReportConstants.ETLTYPEBO); DosAmtFormat,
    // the amount format of the DOS prints, is the "{0:0.00}" the reports beside them format their amounts with.
    public static class Global
    {
        public const string DataImport = DAL.PetraReportConstants.ETLTYPEBO;
        public const string DosAmtFormat = "{0:0.00}";
    }
}
