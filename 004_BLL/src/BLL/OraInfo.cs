namespace BLL
{
    /// <summary>
    /// The option-history caption BLLClientFundRep writes its history entries under. No file shows
    /// its value; as a caption it holds its own member name (the build's names convention, README).
    /// </summary>
    public static class OraInfo
    {
        public const string conndb = "conndb";
    }
}
