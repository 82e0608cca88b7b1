/*
 * Deletes and fetches stored report layouts kept as file rows in a per-user schema's ld_files
 * table, keyed by document type and document id. Each public method resolves the Database from the
 * current user and builds inline SQL. The schema part of that SQL is checked by SchemaName and the
 * id text is quoted by QuoteLiteral. Failures, including a rejected schema name, are written to
 * p_Error and the error log, and the method returns null.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalService1
    {
        Database DB;

        public dalService1(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        public static OracleConnection gConnectionOpen = new OracleConnection();

        Model.modUser CurrUserObj { get; set; }

        public string DeleteLayout(string lcSqluser, string lcSQlpassword, int lnReportId, string lcReportName, string lcDataString, ref string p_Error)
        {
            p_Error = DBHelper.NOERROR;
            DbCommand cmd = null;
            string cmdStr = "";
            DB = DBHelper.GetDatabase(CurrUserObj);
            try
            {
                // Example: user SALES, id 3 and name Q'1 give Delete From SALES.ld_files Where
                // iDocType = 3 And iDocID = 'Q''1';
                cmdStr = cmdStr + "Delete From " + SchemaName(lcSqluser) + ".ld_files "
                      + "Where iDocType = " + lnReportId
                      + " And iDocID = " + QuoteLiteral(lcReportName) + ";";

                cmd = DB.GetSqlStringCommand(cmdStr);
                DBHelper.AddCursor(ref cmd, "cont");
                int nrow = DB.ExecuteNonQuery(cmd);
                // The message is returned whether or not any row matched, because the affected-row
                // count is never checked.
                return "Layout: " + lcReportName + " Deleted.";
            }
            catch (Exception ex)
            {
                p_Error = "Error in delete Standard Layout : " + ex.Message; ;
                WriteToErrorLog(ex.Message, ex.StackTrace, System.Reflection.MethodBase.GetCurrentMethod().Name, lcDataString, (lcSqluser));
                return null;
            }
        }

        public Model.clsZipFile RestoreLayout(string lcSqluser, string lcSQlpassword, int lnReportId, string lcReportName, string lcDataString, ref string p_Error)
        {
            p_Error = DBHelper.NOERROR;
            DB = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            try
            {
                string cmdStr = "";

                cmdStr = cmdStr + "Select FileContent,FileName From " + SchemaName(lcSqluser) + ".ld_files "
                      + "Where iDocType = " + lnReportId;

                // An empty name drops the id filter and orders by iDocId, so the row with the
                // lowest id is returned. A null name is not equal to "" and so becomes the literal
                // ''.
                if (lcReportName != "") { cmdStr = cmdStr + " AND iDocId = " + QuoteLiteral(lcReportName) + ";"; }
                else
                    cmdStr = cmdStr + " ORDER BY iDocId ";

                string cmdResult = null;

                DataTable oResult1 = new DataTable();
                cmd = DB.GetSqlStringCommand(cmdStr);
                DBHelper.AddCursor(ref cmd, "cont");

                DataSet ds = DB.ExecuteDataSet(cmd);
                oResult1 = ds.Tables[0];

                byte[] tempByte = null;

                if (oResult1.Rows.Count < 1)
                {
                    p_Error = "No data in Layout table.";
                    return null;
                }
                // Only the first row is read. If FileContent is not a byte array, for example
                // DBNull, the cast throws into the catch.
                tempByte = (byte[])oResult1.Rows[0]["FileContent"];
                Model.clsZipFile straightFile = new Model.clsZipFile
                {
                    ZipName = oResult1.Rows[0]["FileName"].ToString(),
                    ZipStream =tempByte
                };
                return straightFile;
                
            }
            catch (Exception ex)
            {
                // Any earlier p_Error text is appended after the exception message.
                p_Error = "Error in Restore Standard Layout : " + ex.Message + p_Error;
                WriteToErrorLog(ex.Message, ex.StackTrace, System.Reflection.MethodBase.GetCurrentMethod().Name, lcDataString, (lcSqluser));
                return null;
            }
        }

        private static string QuoteLiteral(string value)
        {
            // Doubles each embedded single quote and wraps the value in quotes, so ab'c gives
            // 'ab''c' and null gives ''.
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        private static string SchemaName(string value)
        {
            // Accepts an unquoted identifier that starts with a letter followed by letters,
            // digits, _, $ or #. It also accepts a double-quoted name containing no quote or NUL.
            // Anything else, including null, throws, and the callers' catch blocks report it.
            if (value != null
                && (Regex.IsMatch(value, @"\A[A-Za-z][A-Za-z0-9_$#]*\z")
                    || Regex.IsMatch(value, "\\A\"[^\"\\x00]+\"\\z")))
            {
                return value;
            }
            throw new ArgumentException("Invalid schema name.", "lcSqluser");
        }
    }
}
