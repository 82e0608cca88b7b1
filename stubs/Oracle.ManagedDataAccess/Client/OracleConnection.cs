// Stand-in for Oracle.ManagedDataAccess.Client.OracleConnection of the Oracle managed client.
// There is no server: a connection opens and closes without a network, and the commands run on
// it answer from OracleStandIn.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnection : DbConnection, ICloneable
    {
        private string _connectionString = "";
        private ConnectionState _state = ConnectionState.Closed;

        public OracleConnection() { }

        public OracleConnection(string connectionString) { _connectionString = connectionString ?? ""; }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value ?? ""; }
        }

        public override string Database { get { return ""; } }

        public override string DataSource { get { return new OracleConnectionStringBuilder(_connectionString).DataSource; } }

        public override string ServerVersion { get { return "stand-in"; } }

        public override ConnectionState State { get { return _state; } }

        public override void Open()
        {
            if (_state == ConnectionState.Open)
                throw new InvalidOperationException("Connection is already open");
            _state = ConnectionState.Open;
        }

        public override void Close() { _state = ConnectionState.Closed; }

        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }

        public new OracleTransaction BeginTransaction() { return BeginTransaction(IsolationLevel.ReadCommitted); }

        public new OracleTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            if (_state != ConnectionState.Open)
                throw new InvalidOperationException("Connection must be open for this operation");
            return new OracleTransaction(this, isolationLevel);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return BeginTransaction(isolationLevel); }

        public new OracleCommand CreateCommand() { return new OracleCommand("", this); }

        protected override DbCommand CreateDbCommand() { return CreateCommand(); }

        public object Clone() { return new OracleConnection(_connectionString); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }
}
