namespace BLL
{
    // Values not in the source, written for this build: DataImport, the ETL type of the back-office data
    // import, is the one the data layer stages as such (DAL.PetraReportConstants.ETLTYPEBO); DosAmtFormat,
    // the amount format of the DOS prints, is the "{0:0.00}" the reports beside them format their amounts with;
    // names hold their own name, the browse operation is "Browse" as the given option histories pass it, the
    // empty control name and the message are empty, report kinds are distinct numbers in declaration order.
    public static class Global
    {
        public const string DataImport = DAL.PetraReportConstants.ETLTYPEBO;
        public const string DosAmtFormat = "{0:0.00}";
        public const string gcSystemNameForSYSTEM_AUDIT_TRAIL = "gcSystemNameForSYSTEM_AUDIT_TRAIL";
        public const string gcWebLog = "gcWebLog";
        public const string gcFormNameForCOMMODITY_TURN_OVER = "gcFormNameForCOMMODITY_TURN_OVER";
        public const string gcBrowse = "Browse";
        public const string gcControlNameForEmpty = "";
        public const string gcNoRecordMatch = "";

        public enum enumBrowseReportDosDetail
        {
            Normal,
            Detailed,
            Table,
        }
    }
}
