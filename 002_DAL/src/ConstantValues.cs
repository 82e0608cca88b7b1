namespace DAL
{
    /// <summary>
    /// Success is the status a save hands back, which its callers hand to ErrorHelper.HasError: it
    /// holds "00", the data layer's own success status (DBHelper's), the only status HasError counts
    /// as success.
    /// </summary>
    public static class ConstantValues
    {
        public const string Success = "00";
    }
}
