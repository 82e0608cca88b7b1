using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Members of dalLDClassLibrary that BLL calls and no piece holds, written as their siblings
    /// are; the session is closed when each ends.
    /// </summary>
    public partial class dalLDClassLibrary
    {
        /// <summary>
        /// Runs the caller's query on the database the connection string names (not the
        /// session's) and returns its rows.
        /// </summary>
        public DataTable getDataTable(string ConnString, string lcSqlstring)
        {
            try
            {
                DataTable loTable = new DataTable();
                using (OracleDataAdapter loAdapter = new OracleDataAdapter(lcSqlstring, ConnString))
                    loAdapter.Fill(loTable);
                return loTable;
            }
            finally
            {
                DBConnection.Kill(cb4c2e49d99991bd941af79c0ce3d649d);
            }
        }
    }
}
