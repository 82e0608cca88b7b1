namespace BLL
{
    /// <summary>
    /// Not in the source, written for this build: the column names of the branch list the
    /// pre-printed bill setup reads, each holding its own name (a table from the database).
    /// </summary>
    public static class fld
    {
        public const string BRANCHCODE = "BRANCHCODE";
        public const string SBNAME = "SBNAME";
        public const string BBROKERCODE = "BBROKERCODE";
        public const string CBNAME = "CBNAME";
        public const string BRANZONECODE = "BRANZONECODE";
        public const string PZONENAME = "PZONENAME";
    }
}
