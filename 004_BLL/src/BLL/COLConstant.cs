namespace BLL
{
    /// <summary>
    /// Its values are not in the source and were written for this build: the column names the
    /// NBFC and notional registers read from the database's rows, each holding its own name.
    /// </summary>
    public static class COLConstant
    {
        public const string Col_Accounttype = "Col_Accounttype";
        public const string Col_Booktype = "Col_Booktype";
        public const string Col_Cdslclientid = "Col_Cdslclientid";
        public const string Col_ClientCode = "Col_ClientCode";
        public const string Col_ClientName = "Col_ClientName";
        public const string Col_DPCode = "Col_DPCode";
        public const string Col_ISIN = "Col_ISIN";
        public const string Col_InMktType = "Col_InMktType";
        public const string Col_QTY = "Col_QTY";
        public const string Col_RecieptNo = "Col_RecieptNo";
        public const string Col_ScripCode = "Col_ScripCode";
        public const string Col_TransDate = "Col_TransDate";
        public const string Col_Transfer_Number = "Col_Transfer_Number";
    }
}
