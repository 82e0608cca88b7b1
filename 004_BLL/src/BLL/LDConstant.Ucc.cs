namespace BLL
{
    // Values not in the source, written for this build: the exchange codes as DAL's registration response switch names them, the column names as the given code reads them, table and file names after their member, the CSV layout's prefix, title and null text left plain, the error ids numbered in order and the action codes holding their own name.
    public static partial class LDConstant
    {
        public enum ErrorConstants
        {
            FailToGetBHQual = 1,
        }

        public static class ActionCode
        {
            public const string BulkHoldingImport = "BulkHoldingImport";
        }

        public const string NSECustomer = "NSE";
        public const string BSECMUCCCustomer = "BSE_EQ";
        public const string BSEMFUCCCustomer = "BSE";
        public const string uccxmlInFilePath = "uccxmlInFilePath";
        public const string Client = "Client";
        public const string tClient = "Client";
        public const string tPreFixVal = "\"";
        public const string tMetadataFolderName = "";
        public const string tSubjectName = "";
        public const string lcServicetype = "";
        public const string tc_userfirmcode = "CUSERFIRMCODE";
        public const string tErrorDescMessage = "Error : ";
    }
}
