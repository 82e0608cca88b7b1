namespace BLL
{
    /// <summary>
    /// Values not in the source, written for this build. The digital contract's folders, under the
    /// download folder and named after their members; FolderSeparator is the separator the data
    /// layer (dalDigitalContract.DigtalContract) joins the written files' paths with.
    /// </summary>
    public static class PrjConst
    {
        public const string DigitalContractFolder = "DigitalContractFolder";
        public const string FolderDigitalContract = "DigitalContractFolder";
        public const string TmpFolder = "TmpFolder";
        public const string FolderSeparator = ",";
    }
}
