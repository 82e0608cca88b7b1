/*
 * Declares the partial class stockfile, with an empty constructor, and aliases OracleCommand as
 * OracleCountType.
 */
using System.Data.OleDb;

using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using OracleCountType = Oracle.ManagedDataAccess.Client.OracleCommand;

using System.Net.Sockets;


namespace Stockfileacrossctcl
{
    public partial class stockfile
    {
        /// <summary>
        /// Does no initialization, so any fields start at their default values.
        /// </summary>
        public stockfile()
        {
        }
    }
}
