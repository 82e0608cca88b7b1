namespace BLL
{
    // Values not in the source, written for this build: the option-history menu name and the payment import's option names hold their own name; its files are named after the member (in the download folder); the yes flag is the "Y" the given code compares flags with; option types are distinct numbers in declaration order; the date that stands for no date is the "01/01/1900" the given code uses for it.
    public static partial class Constants
    {
        public const string DATEZERO = "01/01/1900";
        // The print file's extension, named after it.
        public const string PRT_EXT = ".prt";
        public const string SettlementPayment = "SettlementPayment";
        public const string PartialPayment = "PartialPayment";
        public const string ImportNetbanking = "ImportNetbanking";
        public const string JVonlPayment = "JVonlPayment";
        public const string importjv = "importjv";
        public const string ImportRecphase = "ImportRecphase";
        public const string importReceipt = "importReceipt";
        public const string DownloadReq = "DownloadReq";
        public const string PaymentResult = "PaymentResult";
        public const string PaymentResultError = "PaymentResultError";
        public const string FundTrans = "FundTrans";
        // The file XmlFileWriter.ListToXml writes for the list it is handed without a name.
        public const string PaymentUploadXML = ".xml";
        public const string Yes = "Y";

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
