namespace DAL
{
    public partial class ErrorHelper
    {
        // Values not in the source, written for this build: message texts no file shows, so each holds no text, as Errors.ERR_NORECORD.
        public static class ErrorMessage
        {
            public const string NO_CLIENT_COMMODITY_ITEM = "";
            public const string NO_RECORDS_FOUND = "";
        }
    }
}
