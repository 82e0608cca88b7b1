// Stand-in for Oracle.ManagedDataAccess.Client.OracleConnectionStringBuilder of the Oracle
// managed client: the keywords the parts set, kept in the ordinary connection string form.
using System;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OracleConnectionStringBuilder() { }

        public OracleConnectionStringBuilder(string connectionString) { ConnectionString = connectionString; }

        public string DataSource { get { return Text("Data Source"); } set { this["Data Source"] = value; } }
        public string UserID { get { return Text("User Id"); } set { this["User Id"] = value; } }
        public string Password { get { return Text("Password"); } set { this["Password"] = value; } }
        public int StatementCacheSize { get { return Convert.ToInt32(Text("Statement Cache Size") == "" ? "0" : Text("Statement Cache Size")); } set { this["Statement Cache Size"] = value; } }
        public bool Pooling { get { return Text("Pooling") == "" || Convert.ToBoolean(Text("Pooling")); } set { this["Pooling"] = value; } }

        private string Text(string keyword)
        {
            object value;
            return TryGetValue(keyword, out value) ? Convert.ToString(value) : "";
        }
    }
}
