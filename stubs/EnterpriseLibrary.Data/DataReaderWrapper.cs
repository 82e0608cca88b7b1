// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.DataReaderWrapper and
// RefCountingDataReader of Enterprise Library Data: the reader Database.ExecuteReader returns,
// around the provider's reader, closing the connection it opened when it is closed.
using System;
using System.Data;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class DataReaderWrapper : MarshalByRefObject, IDataReader
    {
        private readonly IDataReader _innerReader;

        protected DataReaderWrapper(IDataReader innerReader) { _innerReader = innerReader; }

        public IDataReader InnerReader { get { return _innerReader; } }

        public virtual void Close() { _innerReader.Close(); }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_innerReader.IsClosed) Close();
            if (disposing) _innerReader.Dispose();
        }

        public virtual int Depth { get { return _innerReader.Depth; } }
        public virtual bool IsClosed { get { return _innerReader.IsClosed; } }
        public virtual int RecordsAffected { get { return _innerReader.RecordsAffected; } }
        public virtual int FieldCount { get { return _innerReader.FieldCount; } }
        public virtual object this[int i] { get { return _innerReader[i]; } }
        public virtual object this[string name] { get { return _innerReader[name]; } }
        public virtual DataTable GetSchemaTable() { return _innerReader.GetSchemaTable(); }
        public virtual bool NextResult() { return _innerReader.NextResult(); }
        public virtual bool Read() { return _innerReader.Read(); }
        public virtual bool GetBoolean(int i) { return _innerReader.GetBoolean(i); }
        public virtual byte GetByte(int i) { return _innerReader.GetByte(i); }
        public virtual long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { return _innerReader.GetBytes(i, fieldOffset, buffer, bufferoffset, length); }
        public virtual char GetChar(int i) { return _innerReader.GetChar(i); }
        public virtual long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { return _innerReader.GetChars(i, fieldoffset, buffer, bufferoffset, length); }
        public virtual IDataReader GetData(int i) { return _innerReader.GetData(i); }
        public virtual string GetDataTypeName(int i) { return _innerReader.GetDataTypeName(i); }
        public virtual DateTime GetDateTime(int i) { return _innerReader.GetDateTime(i); }
        public virtual decimal GetDecimal(int i) { return _innerReader.GetDecimal(i); }
        public virtual double GetDouble(int i) { return _innerReader.GetDouble(i); }
        public virtual Type GetFieldType(int i) { return _innerReader.GetFieldType(i); }
        public virtual float GetFloat(int i) { return _innerReader.GetFloat(i); }
        public virtual Guid GetGuid(int i) { return _innerReader.GetGuid(i); }
        public virtual short GetInt16(int i) { return _innerReader.GetInt16(i); }
        public virtual int GetInt32(int i) { return _innerReader.GetInt32(i); }
        public virtual long GetInt64(int i) { return _innerReader.GetInt64(i); }
        public virtual string GetName(int i) { return _innerReader.GetName(i); }
        public virtual int GetOrdinal(string name) { return _innerReader.GetOrdinal(name); }
        public virtual string GetString(int i) { return _innerReader.GetString(i); }
        public virtual object GetValue(int i) { return _innerReader.GetValue(i); }
        public virtual int GetValues(object[] values) { return _innerReader.GetValues(values); }
        public virtual bool IsDBNull(int i) { return _innerReader.IsDBNull(i); }
    }

    public class RefCountingDataReader : DataReaderWrapper
    {
        private readonly IDbConnection _connection;

        internal RefCountingDataReader(IDataReader innerReader, IDbConnection connection) : base(innerReader)
        {
            _connection = connection;
        }

        /// <summary>
        /// This closes the connection at once. Enterprise Library's RefCountingDataReader instead
        /// releases its hold on a shared connection wrapper, which closes only when no other user
        /// still holds it.
        /// </summary>
        public override void Close()
        {
            base.Close();
            if (_connection != null) _connection.Close();
        }
    }
}
