// Stand-in for Oracle.ManagedDataAccess.Client.OracleCommand of the Oracle managed client. There is
// no server: each run is recorded in OracleStandIn and answered from the tables loaded there (see
// OracleStandIn), on a connection that must be open, as with the client.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Types;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleCommand : DbCommand, ICloneable
    {
        private readonly OracleParameterCollection _parameters = new OracleParameterCollection();
        private string _commandText = "";

        public OracleCommand() { }

        public OracleCommand(string cmdText) { CommandText = cmdText; }

        public OracleCommand(string cmdText, OracleConnection conn)
        {
            CommandText = cmdText;
            Connection = conn;
        }

        public OracleCommand(string cmdText, OracleConnection conn, OracleTransaction tx)
            : this(cmdText, conn)
        {
            Transaction = tx;
        }

        public override string CommandText
        {
            get { return _commandText; }
            set { _commandText = value ?? ""; }
        }

        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; } = CommandType.Text;

        public bool BindByName { get; set; }

        public int ArrayBindCount { get; set; }

        public int InitialLOBFetchSize { get; set; }

        public int InitialLONGFetchSize { get; set; }

        public new OracleConnection Connection { get; set; }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (OracleConnection)value; }
        }

        public new OracleParameterCollection Parameters { get { return _parameters; } }

        protected override DbParameterCollection DbParameterCollection { get { return _parameters; } }

        public new OracleTransaction Transaction { get; set; }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (OracleTransaction)value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OracleParameter CreateParameter() { return new OracleParameter(); }

        protected override DbParameter CreateDbParameter() { return CreateParameter(); }

        public override void Cancel() { }

        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            List<DataTable> tables = Run();
            int cursor = 0;
            foreach (OracleParameter parameter in _parameters)
            {
                if (parameter.OracleDbType == OracleDbType.RefCursor && parameter.Direction != ParameterDirection.Input)
                    parameter.Value = new OracleRefCursor(cursor < tables.Count ? tables[cursor++] : new DataTable());
            }
            return 0;
        }

        public override object ExecuteScalar()
        {
            List<DataTable> tables = Run();
            if (tables.Count == 0 || tables[0].Rows.Count == 0 || tables[0].Columns.Count == 0)
                return null;
            return tables[0].Rows[0][0];
        }

        public new OracleDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }

        public new OracleDataReader ExecuteReader(CommandBehavior behavior)
        {
            List<DataTable> tables = Run();
            if (tables.Count == 0)
            {
                // Without loaded tables the answer is one empty result for a query, or one a
                // ref cursor for a procedure or block that returns cursors.
                int results = 0;
                foreach (OracleParameter parameter in _parameters)
                    if (parameter.OracleDbType == OracleDbType.RefCursor && parameter.Direction != ParameterDirection.Input) results++;
                if (results == 0 && CommandType == CommandType.Text) results = 1;
                for (int i = 0; i < results; i++) tables.Add(new DataTable());
            }
            OracleConnection closeWith = (behavior & CommandBehavior.CloseConnection) != 0 ? Connection : null;
            return new OracleDataReader(tables, closeWith);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return ExecuteReader(behavior); }

        public object Clone()
        {
            OracleCommand copy = new OracleCommand(_commandText, Connection, Transaction);
            copy.CommandType = CommandType;
            copy.CommandTimeout = CommandTimeout;
            copy.BindByName = BindByName;
            copy.ArrayBindCount = ArrayBindCount;
            copy.InitialLOBFetchSize = InitialLOBFetchSize;
            copy.InitialLONGFetchSize = InitialLONGFetchSize;
            foreach (OracleParameter parameter in _parameters)
                copy.Parameters.Add((OracleParameter)parameter.Clone());
            return copy;
        }

        // Checks the connection, records the run, sets the loaded output values and returns
        // copies of the tables loaded for this command.
        private List<DataTable> Run()
        {
            if (Connection == null)
                throw new InvalidOperationException("Connection property has not been properly initialized");
            if (Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("Connection must be open for this operation");
            OracleParameter[] parameters = new OracleParameter[_parameters.Count];
            for (int i = 0; i < parameters.Length; i++) parameters[i] = (OracleParameter)_parameters[i].Clone();
            OracleStandIn.Record(_commandText, CommandType, parameters);
            OracleStandIn.SetOutputs(_commandText, _parameters);
            return OracleStandIn.TablesFor(_commandText);
        }
    }
}
