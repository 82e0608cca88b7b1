namespace DAL
{
    public partial class dalConsolidatedScripBrokerage
    {
        /// <summary>
        /// Hidden strings: the SQL texts this look-up returns by table and number are not part of
        /// the source, so each returns the empty string.
        /// </summary>
        private static string dbq(int tnTable, int tnNumber) => "";
    }
}
