// Stand-in for Oracle.ManagedDataAccess.Client.OracleException of the Oracle managed client: the
// error a server reports, with its ORA- number.
using System;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    [Serializable]
    public sealed class OracleException : DbException
    {
        public OracleException(int number, string message) : base(message, number)
        {
            Number = number;
        }

        public int Number { get; private set; }
    }
}
