namespace BLL
{
    // Values not in the source, written for this build: the bulk-update options and result column names hold their own name; the date-time format is the file-name one the given code uses ("yyyyMMddHHmmss").
    public static class cHRD
    {
        public const string NominationDetailsImport = "NominationDetailsImport";
        public const string HRTUploadFlagUpdate = "HRTUploadFlagUpdate";
        public const string NRI = "NRI";
        public const string TransferNRIDate = "TransferNRIDate";
        public const string DateTimeFormatWithTime = "yyyyMMddHHmmss";
        public const string DELETEClient = "DELETEClient";
        public const string DelClientAccountDetails = "DelClientAccountDetails";
        public const string Import = "Import";
        public const string ClientUpdationResult = "ClientUpdationResult";
        public const string ClientResultcReason = "ClientResultcReason";
        public const string OwnCode = "OwnCode";
        public const string clientName = "clientName";
        public const string ClientTableResult = "ClientTableResult";
    }
}
