// Stand-in for Oracle.ManagedDataAccess.Client.OracleParameter of the Oracle managed client: the
// constructors and properties the parts use. Its OracleDbType and DbType follow each other as in
// the client.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleParameter : DbParameter, ICloneable, IDisposable
    {
        private OracleDbType _oracleDbType = OracleDbType.Varchar2;
        private string _name = "";
        private string _sourceColumn = "";

        public OracleParameter() { }

        public OracleParameter(string parameterName, object obj)
        {
            ParameterName = parameterName;
            Value = obj;
        }

        public OracleParameter(string parameterName, OracleDbType type)
        {
            ParameterName = parameterName;
            OracleDbType = type;
        }

        public OracleParameter(string parameterName, OracleDbType type, ParameterDirection direction)
            : this(parameterName, type)
        {
            Direction = direction;
        }

        public OracleParameter(string parameterName, OracleDbType type, object obj, ParameterDirection direction)
            : this(parameterName, type)
        {
            Value = obj;
            Direction = direction;
        }

        public OracleParameter(string parameterName, OracleDbType type, int size)
            : this(parameterName, type)
        {
            Size = size;
        }

        public OracleParameter(string parameterName, OracleDbType type, int size, string srcColumn)
            : this(parameterName, type, size)
        {
            SourceColumn = srcColumn;
        }

        public OracleParameter(string parameterName, OracleDbType type, int size, object obj, ParameterDirection direction)
            : this(parameterName, type, size)
        {
            Value = obj;
            Direction = direction;
        }

        public OracleDbType OracleDbType
        {
            get { return _oracleDbType; }
            set { _oracleDbType = value; }
        }

        public override DbType DbType
        {
            get { return OracleTypeMap.ToDbType(_oracleDbType); }
            set { _oracleDbType = OracleTypeMap.FromDbType(value); }
        }

        public override void ResetDbType() { _oracleDbType = OracleDbType.Varchar2; }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return _name; }
            set { _name = value ?? ""; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return _sourceColumn; }
            set { _sourceColumn = value ?? ""; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        public override object Value { get; set; }

        public object Clone()
        {
            OracleParameter copy = new OracleParameter(_name, _oracleDbType, Size, Value, Direction);
            copy.IsNullable = IsNullable;
            copy.SourceColumn = _sourceColumn;
            copy.SourceColumnNullMapping = SourceColumnNullMapping;
            copy.SourceVersion = SourceVersion;
            return copy;
        }

        public void Dispose() { }

        public override string ToString() { return _name; }
    }
}
