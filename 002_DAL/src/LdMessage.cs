namespace DAL
{
    /// <summary>
    /// strINFO001 is the save's success status, which its caller (bllDeliveryBrokerage) hands to
    /// ErrorHelper.HasError: it holds "00", the data layer's own success status (DBHelper's), the
    /// only status HasError counts as success.
    /// </summary>
    public static class LdMessage
    {
        public const string strINFO001 = "00";
    }
}
