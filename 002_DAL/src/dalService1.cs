/*
 * Deletes and restores report layouts by calling stored procedures in a per-user schema from
 * anonymous PL/SQL blocks. Both methods resolve the Database from the current user and validate
 * the schema name. They then put the report id and the quoted name into the call text, bind the
 * cursor placeholders through DBHelper.AddCursor, and execute. Exceptions, including a rejected
 * schema name, are caught into p_Error and logged, and the method returns null.
 */
using System;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Model;

namespace DAL
{
    public partial class dalService1: DalDispose
    {
        modUser CurrUserObj { get; set; }
        public dalService1(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        public static Oracle.ManagedDataAccess.Client.OracleConnection gConnectionOpen = new Oracle.ManagedDataAccess.Client.OracleConnection();
        Database _database;

        private static string SchemaName(string lcSqluser)
        {
            // Only unquoted identifiers pass: a letter, then letters, digits, _, $ or #. For
            // example, APP_01 passes, while 1APP or A.B throws ArgumentException.
            if (lcSqluser == null || !Regex.IsMatch(lcSqluser, @"\A[A-Za-z][A-Za-z0-9_$#]*\z"))
                throw new ArgumentException("Invalid schema name", nameof(lcSqluser));
            return lcSqluser;
        }

        public string DeleteLayout(string lcSqluser, string lcSQlpassword, int lnReportId, string lcReportName, string lcDataString, ref string p_Error)
        {
            p_Error = "";
            DbCommand dbCommandWrapper = null;
            string _sql = "";
            _database = DBHelper.GetDatabase(CurrUserObj);
            try
            {
                // Example: schema APP, id 7 and name Q1 yield begin
                // APP.sp_deletelayout(:cur1,:cur2,:cur3,:cur4,:cur5,7,'Q1');end; and any single
                // quotes in the name are doubled.
                _sql += "begin " + SchemaName(lcSqluser) + ".sp_deletelayout(:cur1,:cur2,:cur3,:cur4,:cur5,";
                _sql += lnReportId.ToString() + ",";
                _sql += "'" + (lcReportName ?? "").Replace("'", "''") + "'" + ");end;";
                dbCommandWrapper = _database.GetSqlStringCommand(_sql);
                // Each of the five placeholders in the call text gets a cursor parameter here, and
                // the names must match those in the block.
                DBHelper.AddCursor(ref dbCommandWrapper, ":cur1");
                DBHelper.AddCursor(ref dbCommandWrapper, ":cur2");
                DBHelper.AddCursor(ref dbCommandWrapper, ":cur3");
                DBHelper.AddCursor(ref dbCommandWrapper, ":cur4");
                DBHelper.AddCursor(ref dbCommandWrapper, ":cur5");
                int _recordAffected = _database.ExecuteNonQuery(dbCommandWrapper);

                // Success is reported whenever execution does not throw, because the affected-row
                // count is not inspected.
                return "Report : " + lcReportName + " Successfully deleted";
            }
            catch (Exception ex)
            {
                p_Error = "DeleteLayout - " + ex.Message;
                WriteToErrorLog(ex.Message, ex.StackTrace, System.Reflection.MethodInfo.GetCurrentMethod().Name, lcDataString, lcSqluser);
                return null;
            }
        }

        public clsZipFile RestoreLayout(string lcSqluser, string lcSQlpassword, int lnReportId, string lcReportName, string lcDataString, ref string p_Error)
        {
            p_Error = "";
            _database = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCommandWrapper = null;
            try
            {
                string _sql = "";
                _sql += "begin " + SchemaName(lcSqluser) + ".sp_restorefromdatabase(:cur1";
                _sql += "," + lnReportId.ToString() + "" + ",";
                // An empty name passes the keyword null. A null name is not equal to "" and so
                // passes the literal ''.
                if (lcReportName != "") _sql += "'" + (lcReportName ?? "").Replace("'", "''") + "'" + ""; else _sql += "null";

                _sql += ",:col1,:col2);end;";
                DataTable _zdt = new DataTable();
                dbCommandWrapper = _database.GetSqlStringCommand(_sql);
                // Only :cur1 gets a cursor parameter here; :col1 and :col2 appear in the text with
                // no parameter added.
                DBHelper.AddCursor(ref dbCommandWrapper, ":cur1");
                DataSet ds = _database.ExecuteDataSet(dbCommandWrapper);
                _zdt = ds.Tables[0];
                byte[] byteArr = null;
                // Only the first row of the first result table is used. LDO_ZIP must hold bytes,
                // or the cast throws into the catch.
                if (_zdt.Rows.Count < 1) { p_Error = "no serialized report layout found"; return null; }else{
                byteArr = (byte[])_zdt.Rows[0]["LDO_ZIP"];
                }
                clsZipFile lObj = new clsZipFile { ZipName = _zdt.Rows[0]["LDO_ZIPNAME"].ToString(), ZipStream = byteArr };
                return lObj;
            }
            catch (Exception ex)
            {
                // Any earlier p_Error text is appended after the exception message.
                p_Error = "RestoreLayout - " + ex.Message + p_Error;
                WriteToErrorLog(ex.Message, ex.StackTrace, System.Reflection.MethodInfo.GetCurrentMethod().Name, lcDataString, lcSqluser);
                return null;
            }
        }
    }
}
