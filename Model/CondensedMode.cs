namespace Model
{
    // Its values are not in the source and were written for this build: the report selections the DOS reports compare tcReportselect with; Default is the "01" the screens set for any report type but "02".
    public static class CondensedMode
    {
        public const string Default = "01";
    }
}
