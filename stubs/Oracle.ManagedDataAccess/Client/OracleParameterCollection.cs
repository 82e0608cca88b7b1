// Stand-in for Oracle.ManagedDataAccess.Client.OracleParameterCollection of the Oracle managed
// client: a command's parameters, found by name without regard to case.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> _items = new List<OracleParameter>();

        public new OracleParameter this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public new OracleParameter this[string parameterName]
        {
            get
            {
                int index = IndexOf(parameterName);
                if (index < 0) throw new IndexOutOfRangeException("Parameter '" + parameterName + "' not found");
                return _items[index];
            }
            set { _items[IndexOf(parameterName)] = value; }
        }

        public OracleParameter Add(OracleParameter param)
        {
            _items.Add(param);
            return param;
        }

        public OracleParameter Add(string name, object val) { return Add(new OracleParameter(name, val)); }

        public OracleParameter Add(string name, OracleDbType dbType) { return Add(new OracleParameter(name, dbType)); }

        public OracleParameter Add(string name, OracleDbType dbType, ParameterDirection direction)
        {
            return Add(new OracleParameter(name, dbType, direction));
        }

        public OracleParameter Add(string name, OracleDbType dbType, object val, ParameterDirection dir)
        {
            return Add(new OracleParameter(name, dbType, val, dir));
        }

        public OracleParameter Add(string name, OracleDbType dbType, int size)
        {
            return Add(new OracleParameter(name, dbType, size));
        }

        public OracleParameter Add(string name, OracleDbType dbType, int size, object val, ParameterDirection dir)
        {
            return Add(new OracleParameter(name, dbType, size, val, dir));
        }

        public override int Add(object value)
        {
            _items.Add((OracleParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values) Add(value);
        }

        public override void Clear() { _items.Clear(); }

        public override bool Contains(object value) { return _items.Contains(value as OracleParameter); }

        public override bool Contains(string value) { return IndexOf(value) >= 0; }

        public override void CopyTo(Array array, int index) { ((ICollection)_items).CopyTo(array, index); }

        public override int Count { get { return _items.Count; } }

        public override IEnumerator GetEnumerator() { return _items.GetEnumerator(); }

        public override int IndexOf(object value) { return _items.IndexOf(value as OracleParameter); }

        public override int IndexOf(string parameterName)
        {
            return _items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value) { _items.Insert(index, (OracleParameter)value); }

        public override bool IsFixedSize { get { return false; } }

        public override bool IsReadOnly { get { return false; } }

        public override bool IsSynchronized { get { return false; } }

        public override void Remove(object value) { _items.Remove(value as OracleParameter); }

        public override void RemoveAt(int index) { _items.RemoveAt(index); }

        public override void RemoveAt(string parameterName) { _items.RemoveAt(IndexOf(parameterName)); }

        public override object SyncRoot { get { return ((ICollection)_items).SyncRoot; } }

        protected override DbParameter GetParameter(int index) { return _items[index]; }

        protected override DbParameter GetParameter(string parameterName) { return this[parameterName]; }

        protected override void SetParameter(int index, DbParameter value) { _items[index] = (OracleParameter)value; }

        protected override void SetParameter(string parameterName, DbParameter value) { this[parameterName] = (OracleParameter)value; }
    }
}
