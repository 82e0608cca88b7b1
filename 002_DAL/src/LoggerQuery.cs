namespace DAL
{
    // Its values are not in the source and were written for this build: the usage-history text of a query is the query's own name.
    public static class LoggerQuery
    {
        public static string Query(string tcName)
        {
            return tcName;
        }
    }
}
