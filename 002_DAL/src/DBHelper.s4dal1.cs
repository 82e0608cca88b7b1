using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public static partial class DBHelper
    {
        /// <summary>Adds an input parameter of the given name, type and value to the command (null goes as DBNull).</summary>
        public static void AddInParameter(DbCommand DbCommand, string ParameterName, DbType DbType, object Value)
        {
            DbParameter loParameter = DbCommand.CreateParameter();
            loParameter.ParameterName = ParameterName;
            loParameter.DbType = DbType;
            loParameter.Direction = ParameterDirection.Input;
            loParameter.Value = Value ?? DBNull.Value;
            DbCommand.Parameters.Add(loParameter);
        }
    }
}
