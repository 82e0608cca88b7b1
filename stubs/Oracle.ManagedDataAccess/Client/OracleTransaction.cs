// Stand-in for Oracle.ManagedDataAccess.Client.OracleTransaction of the Oracle managed client.
// Commit and rollback are recorded in OracleStandIn's run list as "COMMIT" and "ROLLBACK".
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleTransaction : DbTransaction
    {
        private OracleConnection _connection;
        private readonly IsolationLevel _isolationLevel;

        internal OracleTransaction(OracleConnection connection, IsolationLevel isolationLevel)
        {
            _connection = connection;
            _isolationLevel = isolationLevel;
        }

        public new OracleConnection Connection { get { return _connection; } }

        protected override DbConnection DbConnection { get { return _connection; } }

        public override IsolationLevel IsolationLevel { get { return _isolationLevel; } }

        public override void Commit() { End("COMMIT"); }

        public override void Rollback() { End("ROLLBACK"); }

        private void End(string statement)
        {
            if (_connection == null)
                throw new InvalidOperationException("Transaction has already been completed");
            OracleStandIn.Record(statement, CommandType.Text, new OracleParameter[0]);
            _connection = null;
        }
    }
}
