namespace BLL
{
    // Values not in the source, written for this build: column names of tables that come from the database, each holding its own name.
    public static class constDB
    {
        public const string CPROSPCLIENTNAME = "CPROSPCLIENTNAME";
    }
}
