// Stand-in for Oracle.ManagedDataAccess.Types.OracleRefCursor of the Oracle managed client: the
// value of a ref-cursor output parameter after ExecuteNonQuery, over the table it answered with.
using System;
using System.Collections.Generic;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.Types
{
    public sealed class OracleRefCursor : IDisposable
    {
        private readonly DataTable _table;

        internal OracleRefCursor(DataTable table) { _table = table; }

        public OracleDataReader GetDataReader() { return new OracleDataReader(new List<DataTable> { _table }, null); }

        public void Dispose() { }
    }
}
