namespace DAL
{
    /// <summary>
    /// The SQL the screens read their look-ups with. No file holds it: written on the table and
    /// column the data layer's cash company save reads a free internal code from (CASHMASTER's
    /// ICINTERNALCODE where ICCATEGORY is null), answering the column the screen reads (ccode).
    /// </summary>
    public static class DalSQL
    {
        public static string GetNewInternalCodeSql(int tnOptionCode)
        {
            return "SELECT ICINTERNALCODE AS ccode FROM CASHMASTER WHERE ICCATEGORY IS NULL";
        }
    }
}
