namespace DAL
{
    public static partial class DALHelper
    {
        // The name of the customer database's entry in the host's configuration (<connectionStrings>).
        public const string CUST_DB_NAME = "CUST_DB";
    }
}
