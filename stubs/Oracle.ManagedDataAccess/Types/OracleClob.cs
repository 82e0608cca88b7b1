// Stand-in for Oracle.ManagedDataAccess.Types.OracleClob of the Oracle managed client: a CLOB
// column's text as read from a result set.
using System;

namespace Oracle.ManagedDataAccess.Types
{
    public sealed class OracleClob : IDisposable
    {
        private readonly string _value;

        internal OracleClob(string value) { _value = value; }

        public string Value { get { return _value; } }

        public void Dispose() { }
    }
}
