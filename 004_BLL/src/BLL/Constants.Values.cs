namespace BLL
{
    // Values not in the source, written for this build: the option-history menu name holds its own name; option types are distinct numbers in declaration order; the date that stands for no date is the "01/01/1900" the given code uses for it.
    public static partial class Constants
    {
        public const string DATEZERO = "01/01/1900";

        // The exchange import's upload options (bllImportExchange.7): names, each holding its own name.
        public const string UploadExchange = "UploadExchange";
        public const string FinalizeImportExchange = "FinalizeImportExchange";
        public const string CreateBOCheckForUploadBSDAPayOut = "CreateBOCheckForUploadBSDAPayOut";
        public const string CreateSelectedBOCheckForUploadBSDAPayOut = "CreateSelectedBOCheckForUploadBSDAPayOut";
        public const string FinalizeBOCheckForUploadBSDAPayOut = "FinalizeBOCheckForUploadBSDAPayOut";
        public const string MaintainSheetCreation_FOBGREFUND = "MaintainSheetCreation_FOBGREFUND";
        public const string UploadIlliquid = "UploadIlliquid";

        public static class ModuleConstants
        {
            public const string FormLoad = "FormLoad";
        }

        public enum Option_Type
        {
            Master = 1,
            GoldDelivery = 2,
        }
    }
}
