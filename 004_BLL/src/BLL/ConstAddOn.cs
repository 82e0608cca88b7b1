namespace BLL
{
    // Values not in the source, written for this build: the role name holds its own name; the saved settlements' file is named after the member, with the firm number; the narration table is the NARRATIONMASTER the given narration query reads.
    public static class ConstAddOn
    {
        public const string STR_BillDataManagement = "BillDataManagement";
        public const string STR_STLTOBILL = "STLTOBILL_{0}.xml";
        public const string STR_NARRATIONTABLE = "NARRATIONMASTER";
    }
}
