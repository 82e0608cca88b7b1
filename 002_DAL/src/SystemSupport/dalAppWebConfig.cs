/*
 * Reads and writes rows of the SHDEFADMIN.SHDEFADMIN table, where each row holds a value and a
 * description under a software type and key. The constructor sets up the connection for the given
 * user and obtains the Database that both methods use. Each method builds a SQL string with quoted
 * literals, runs it, and passes the shared ldclasslibrary object to DBConnection.Kill in a finally
 * block. Reads throw on error, while writes return their outcome as a message string.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Ldcommon;

namespace DAL.SystemSupport
{
    public class dalAppWebConfig : DalDispose
    {
        private Database pldDefDatabase;
        private string gcErrormessage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser gcUserObj;
        /// <summary>
        /// Shared by connection setup, the error check after a read, and the DBConnection.Kill call
        /// that ends each method.
        /// </summary>
        ldclasslibrary _ld_Class = null;
        public dalAppWebConfig(Model.modUser vCurrUserObj)
        {
            // Must exist before Initconnection, which receives it.
            _ld_Class = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string cErrormsg = DBConnection.Initconnection(CurrUserObj, _ld_Class, "");
            pldDefDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        private modUser CurrUserObj
        {
            get { return gcUserObj; }
            set { gcUserObj = value; }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, for example it's
        /// becomes it''s; null is returned unchanged.
        /// </summary>
        private static string SqlQuote(string vValue)
        {
            return vValue == null ? null : vValue.Replace("'", "''");
        }

        public DataTable GetAppWebConfig(string cSoftwareType, string cKey)
        {
            DataTable dtTemp = null; ;
            DbCommand loUpdCmd = null;
            string lcSql = string.Empty;
            try
            {

                lcSql = "SELECT C.CSOFWARETYPE, C.CKEY, C.CVALUE, C.CDESCRIPTION FROM SHDEFADMIN.SHDEFADMIN C ";
                // LIKE with a trailing % matches by prefix, so "WEB" selects every type beginning
                // with WEB, and an empty type matches all rows.
                lcSql = lcSql + " WHERE C.CSOFWARETYPE LIKE '" + SqlQuote(cSoftwareType) + "%'";

                // A null, empty or whitespace key leaves out the key filter, returning every key
                // for the matched types.
                if (!String.IsNullOrWhiteSpace(cKey))
                {
                    lcSql = lcSql + " AND C.CKEY = '" + SqlQuote(cKey) + "'";
                }

                // Create Command Object
                loUpdCmd = pldDefDatabase.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref loUpdCmd, "Return");

                // Execute SQL
                DataSet loDs = pldDefDatabase.ExecuteDataSet(loUpdCmd);
                // Only the first result table is returned.
                dtTemp = loDs.Tables[0];
                string cErrormsg = _ld_Class.gcErrormessage;
                // An error recorded on the library object is raised as an exception, which reaches
                // the caller because there is no catch.
                if (ErrorHelper.HasError(cErrormsg))
                    throw new Exception(cErrormsg);
            }
            finally
            {
                DBConnection.Kill(_ld_Class);
            }

            return dtTemp;
        }

        public string SetAppWebConfig(string cSoftwareType, string cKey, string cValue, string cDescription, string cAction)
        {
            string lcMessage = string.Empty;
            DbCommand loUpdCmd = null;
            string lcSql = string.Empty;
            try
            {

                if (cAction == "I")
                {
                    lcSql = "INSERT INTO SHDEFADMIN.SHDEFADMIN ";
                    lcSql = lcSql + "(CSOFWARETYPE, CKEY, CVALUE, CDESCRIPTION) ";
                    lcSql = lcSql + " VALUES ";
                    lcSql = lcSql + "('" + SqlQuote(cSoftwareType) + "', '" + SqlQuote(cKey) + "', '" + SqlQuote(cValue) + "', '" + SqlQuote(cDescription) + "')";
                }
                else if (cAction == "U")
                {
                    lcSql = "UPDATE SHDEFADMIN.SHDEFADMIN SET CVALUE =  '" + SqlQuote(cValue) + "'";
                    lcSql = lcSql + " WHERE CSOFWARETYPE = '" + SqlQuote(cSoftwareType) + "' AND CKEY = '" + SqlQuote(cKey) + "'";
                }
                else if (cAction == "D")
                {
                    lcSql = "DELETE FROM SHDEFADMIN.SHDEFADMIN";
                    lcSql = lcSql + " WHERE CSOFWARETYPE = '" + SqlQuote(cSoftwareType) + "' AND CKEY = '" + SqlQuote(cKey) + "'";
                }
                // Create Update Command Object
                loUpdCmd = pldDefDatabase.GetSqlStringCommand(lcSql);

                // Execute SQL
                int lnRetVal = pldDefDatabase.ExecuteNonQuery(loUpdCmd);
                // With 2 affected rows the message is "Success2 Record UPDATED". When no rows are
                // affected, an empty string is returned.
                if (lnRetVal > 0)
                    lcMessage = "Success" + lnRetVal.ToString() + " Record" + " UPDATED";
            }
            catch (Exception ex)
            {
                // Failures are returned as text prefixed with "ERROR1:" instead of being thrown.
                lcMessage = "ERROR1:" + ex.Message;
            }
            finally
            {
                DBConnection.Kill(_ld_Class);
            }
            return lcMessage;
        }
    }
}
