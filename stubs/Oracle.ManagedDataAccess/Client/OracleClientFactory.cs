// Stand-in for Oracle.ManagedDataAccess.Client.OracleClientFactory of the Oracle managed client:
// the provider factory that Enterprise Library's GenericDatabase is built over.
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleClientFactory : DbProviderFactory
    {
        public static readonly OracleClientFactory Instance = new OracleClientFactory();

        private OracleClientFactory() { }

        public override DbConnection CreateConnection() { return new OracleConnection(); }
        public override DbCommand CreateCommand() { return new OracleCommand(); }
        public override DbParameter CreateParameter() { return new OracleParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new OracleDataAdapter(); }
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new OracleConnectionStringBuilder(); }
    }
}
