/*
 * Extension helpers on the Enterprise Library Database handle Oracle stored-procedure parameters.
 * One registers an "ocresult" output string and another a ref-cursor output. After execution,
 * GetResult reads "ocresult" back through GetValue. A separate static method runs raw SQL text on
 * its own connection inside a transaction.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web.Hosting;

namespace DAL
{
    public static partial class DBHelper
    {

        internal static void AddOutParameter(this Database db, DbCommand dbCommand)
        {
            // The size comes from DALResources.ResultSize. GetResult reads this same parameter
            // name, so call this on the command before it executes.
            db.AddOutParameter(dbCommand, "ocresult", DbType.AnsiString, DALResources.ResultSize);
        }

        internal static void AddRefCursor(this Database db, DbCommand dbCommand, string parameterName)
        {
            // The cast requires the command to be an OracleCommand, because DbType has no
            // ref-cursor type.
            OracleParameter oraParameter = ((OracleCommand)dbCommand).Parameters.Add(parameterName, OracleDbType.RefCursor, ParameterDirection.Output);
        }

        internal static string GetValue(this Database db, DbCommand dbCommand, string parameterName)
        {
            object value = db.GetParameterValue(dbCommand, parameterName);

            // DBNull, null and empty text all become String.Empty, so callers never receive null.
            if ((value == DBNull.Value) || (value == null) || (value.ToString() == String.Empty))
            {
                return String.Empty;
            }
            else
            {
                // Backslashes are stripped before trimming, so " a\b " becomes "ab".
                return Convert.ToString(value).Replace(@"\", "").Trim();
            }
        }

        internal static string GetResult(this Database db, DbCommand dbCommand)
        {
            string result = string.Empty;
            try
            {
                result = GetValue(db, dbCommand, "ocresult");
                return result;
            }
            catch (Exception e)
            {
                // Only the message is carried over to the new Exception; the original type is not
                // kept.
                throw new Exception(e.Message);
            }

        }

        public static int ExecuteNonQuery(string SqlQuery, modUser CurrentUser)
        {
            int returnValue = -1;
            using (var Con = new OracleConnection(GetMyconn(CurrentUser)))
            {
                // The connection was just created, so this check always opens it.
                if (Con.State == ConnectionState.Closed)
                    Con.Open();
                using (var Cmd = new OracleCommand())
                {
                    OracleTransaction vTran = null;
                    // The statement is committed only if ExecuteNonQuery succeeds; any failure
                    // rolls it back and rethrows.
                    vTran = Con.BeginTransaction();
                    try
                    {
                        Cmd.Connection = Con;
                        Cmd.CommandText = Convert.ToString(SqlQuery);
                        Cmd.CommandType = CommandType.Text;
                        returnValue = Cmd.ExecuteNonQuery();
                        vTran.Commit();
                    }
                    catch (Exception vEx)
                    {
                        if (vTran != null) vTran.Rollback();
                        throw vEx;
                    }
                }
                if (Con.State == ConnectionState.Open)
                    Con.Close();
            }
            return returnValue;
        }
    }
}
