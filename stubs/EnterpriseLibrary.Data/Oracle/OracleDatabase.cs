// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase of Enterprise
// Library Data: a Database over the Oracle client's provider factory.
using Oracle.ManagedDataAccess.Client;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Oracle
{
    public class OracleDatabase : Database
    {
        public OracleDatabase(string connectionString)
            : base(connectionString, OracleClientFactory.Instance)
        {
        }
    }
}
