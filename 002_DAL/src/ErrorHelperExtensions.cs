namespace DAL
{
    /// <summary>
    /// The error check that DAL files call on a result or error string (lcErrormessage.HasError()):
    /// hands on to ErrorHelper.HasError.
    /// </summary>
    public static class ErrorHelperExtensions
    {
        public static bool HasError(this string vErrDetails)
        {
            return ErrorHelper.HasError(vErrDetails);
        }
    }
}
