namespace BLL
{
    // Its values are not in the source and were written for this build: file names under the download folder named after the member, and the log line's fields joined by "|" as the given logs join theirs.
    public static class XMLFILE
    {
        public const string xfBatchManualSettingsBranchWise = "xfBatchManualSettingsBranchWise";
        public const string xfBranchDataSetBranchSeg = "xfBranchDataSetBranchSeg";
        public const string xfManualFilePath = "xfManualFilePath";
        public const string xfBatchDetailsPrintingFilterExpressionBranchWiseNSDL = "{0}|{1}|{2}|{3}|{4}|{5}";
    }
}
