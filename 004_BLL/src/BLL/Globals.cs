namespace BLL
{
    // Values not in the source, written for this build: the export flag starts at 1 (the value the client ledger's XML exports compare it with), so the first export fetches its data.
    /// <summary>
    /// The data the client ledger's XML exports keep between calls: the financial statement and the
    /// demat list last fetched, and whether the next export fetches them again (1) or writes the
    /// ones already held.
    /// </summary>
    public static class Globals
    {
        public static int fillExportData = 1;
        public static System.Data.DataSet dstFinancialState;
        public static System.Data.DataTable dtDematList;
    }
}
