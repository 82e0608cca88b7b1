namespace Model
{
    /// <summary>The schema names (owners) of the application's tables and packages, as
    /// modUser.appSchema gives them to the queries that prefix them.</summary>
    public partial class AppSchema
    {
        public string ICATEGORYMAST { get; set; }
        public string ICONTAINERMAST { get; set; }
    }
}
