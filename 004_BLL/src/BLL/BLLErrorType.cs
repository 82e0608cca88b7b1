namespace BLL
{
    // Values not in the source, written for this build: the error statuses a screen hands to ErrorHelper.HasError, each holding its own name (no "00" success prefix, so each reads as an error).
    public static class BLLErrorType
    {
        public const string ErrorFileNotExists = "ErrorFileNotExists";
    }
}
