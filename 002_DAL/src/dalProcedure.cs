using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Runs one stored procedure for the DAL classes that were written from their business-layer
    /// callers. Parameters go in as name/value pairs ("ICFIRMNUMBER", value, ...), their DbType
    /// taken from the value (a bool goes in as 1 or 0). Reads answer on ref cursors, writes on the
    /// "ocresult" text parameter, as elsewhere in this layer.
    /// </summary>
    internal static class dalProcedure
    {
        internal static DataSet Query(Database vDatabase, string vProcedure, string[] vCursors, params object[] vParameters)
        {
            DbCommand objDbCommand = null;
            try
            {
                objDbCommand = Command(vDatabase, vProcedure, vParameters);
                foreach (string lcCursor in vCursors)
                    DBHelper.AddCursor(ref objDbCommand, lcCursor);
                return vDatabase.ExecuteDataSet(objDbCommand);
            }
            finally
            {
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
        }

        /// <summary>The first table of the RESULT cursor; an empty table when none comes back.</summary>
        internal static DataTable Table(Database vDatabase, string vProcedure, params object[] vParameters)
        {
            DataSet ds = Query(vDatabase, vProcedure, new[] { "RESULT" }, vParameters);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>Runs a write and returns the procedure's result text.</summary>
        internal static string Execute(Database vDatabase, string vProcedure, params object[] vParameters)
        {
            DbCommand objDbCommand = null;
            try
            {
                objDbCommand = Command(vDatabase, vProcedure, vParameters);
                vDatabase.AddRetValParam(objDbCommand);
                vDatabase.ExecuteNonQuery(objDbCommand);
                return vDatabase.GetReturnValue(objDbCommand);
            }
            finally
            {
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
        }

        internal static DbCommand Command(Database vDatabase, string vProcedure, object[] vParameters)
        {
            DbCommand objDbCommand = vDatabase.GetStoredProcCommand(vProcedure);
            for (int i = 0; i + 1 < vParameters.Length; i += 2)
            {
                object lvValue = vParameters[i + 1];
                if (lvValue is bool)
                    lvValue = (bool)lvValue ? 1 : 0;
                vDatabase.AddInParameter(objDbCommand, (string)vParameters[i], TypeOf(lvValue), lvValue);
            }
            return objDbCommand;
        }

        private static DbType TypeOf(object vValue)
        {
            if (vValue is int) return DbType.Int32;
            if (vValue is long) return DbType.Int64;
            if (vValue is double) return DbType.Double;
            if (vValue is decimal) return DbType.Decimal;
            if (vValue is DateTime) return DbType.DateTime;
            return DbType.String;
        }
    }
}
