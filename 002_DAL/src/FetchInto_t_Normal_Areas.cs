// Values not in the source, written for this build: the table name is its class's name.
namespace DAL
{
    /// <summary>The name the normal brokerage browse gives its normal brokerage table by area.</summary>
    public static class FetchInto_t_Normal_Areas
    {
        public static class rcloDataTableProperty
        {
            public const string lcDataFetchIn = "FetchInto_t_Normal_Areas";
        }
    }
}
