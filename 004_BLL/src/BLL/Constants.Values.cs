namespace BLL
{
    // Values not in the source, written for this build: the option-history menu name holds its own name; option types are distinct numbers in declaration order; the date that stands for no date is the "01/01/1900" the given code uses for it; the payment import options and the files it reads and writes hold their own names; Yes is the "Y" the given code marks a selected row with.
    public static partial class Constants
    {
        public const string DATEZERO = "01/01/1900";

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
        public const string PaymentUploadXML = "PaymentUploadXML";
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
