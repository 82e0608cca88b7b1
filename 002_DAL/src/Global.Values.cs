namespace DAL
{
    // Values not in the source, written for this build: names hold their own name, the browse operation is "Browse" as the given option histories pass it, the empty control name and the message are empty, report kinds are distinct numbers in declaration order.
    public static partial class Global
    {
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
