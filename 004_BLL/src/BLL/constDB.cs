namespace BLL
{
    // Values not in the source, written for this build: column names of tables that come from the database, as the data layer's query selects them.
    public static class constDB
    {
        public const string CPROSPCLIENTNAME = "ICPROSPCLIENTNAME";
    }
}
