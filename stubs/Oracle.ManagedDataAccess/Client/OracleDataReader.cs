// Stand-in for Oracle.ManagedDataAccess.Client.OracleDataReader of the Oracle managed client: reads
// the result sets a command answered with (see OracleStandIn), one after the other.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Types;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleDataReader : DbDataReader
    {
        private readonly DataTableReader _reader;
        private readonly OracleConnection _closeWith;

        internal OracleDataReader(List<DataTable> tables, OracleConnection closeWith)
        {
            if (tables.Count == 0) tables.Add(new DataTable());
            _reader = new DataTableReader(tables.ToArray());
            _closeWith = closeWith;
        }

        public OracleClob GetOracleClob(int i) { return new OracleClob(IsDBNull(i) ? null : Convert.ToString(GetValue(i))); }

        public override void Close()
        {
            _reader.Close();
            if (_closeWith != null) _closeWith.Close();
        }

        public override int Depth { get { return _reader.Depth; } }
        public override int FieldCount { get { return _reader.FieldCount; } }
        public override bool HasRows { get { return _reader.HasRows; } }
        public override bool IsClosed { get { return _reader.IsClosed; } }
        public override int RecordsAffected { get { return -1; } }
        public override object this[int ordinal] { get { return _reader[ordinal]; } }
        public override object this[string name] { get { return _reader[name]; } }
        public override bool GetBoolean(int ordinal) { return _reader.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return _reader.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return _reader.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return _reader.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(_reader.GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(_reader.GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(_reader.GetValue(ordinal)); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override Type GetFieldType(int ordinal) { return _reader.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(_reader.GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return _reader.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(_reader.GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(_reader.GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(_reader.GetValue(ordinal)); }
        public override string GetName(int ordinal) { return _reader.GetName(ordinal); }
        public override int GetOrdinal(string name) { return _reader.GetOrdinal(name); }
        public override DataTable GetSchemaTable() { return _reader.GetSchemaTable(); }
        public override string GetString(int ordinal) { return _reader.GetString(ordinal); }
        public override object GetValue(int ordinal) { return _reader.GetValue(ordinal); }
        public override int GetValues(object[] values) { return _reader.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return _reader.IsDBNull(ordinal); }
        public override bool NextResult() { return _reader.NextResult(); }
        public override bool Read() { return _reader.Read(); }
    }
}
