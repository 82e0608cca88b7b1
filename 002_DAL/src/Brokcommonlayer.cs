namespace DAL
{
    /// <summary>
    /// The enterprise check the account master's branch filter asks, which no file holds: a user of the
    /// enterprise (OLE) class is an enterprise user.
    /// </summary>
    public static class Brokcommonlayer
    {
        public static bool ChkForEnterPrise(bool tlOleClass)
        {
            return tlOleClass;
        }
    }
}
