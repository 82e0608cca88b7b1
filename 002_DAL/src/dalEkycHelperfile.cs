/*
 * Reads and maintains rows of the Oracle table ODSLIVE.EKYCUTILITYFILE, limited to the current
 * user's firm number. The constructor stores the user, sets up a library object through
 * DBConnection.Initconnection, and then INIT resolves the connection, provider and instance
 * settings. GetEkychelperfileDetails returns the rows whose option is 'DOCUMENTTYPE'.
 * saveEkychelperfiledetails picks an insert, update or delete from the requested user action and
 * runs it in one Oracle transaction on its own connection. It returns a success message, or rolls
 * back and rethrows.
 */
using System;
using System.Data;
using System.Configuration;
using Ldcommon;
using Model;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

using Microsoft.Practices.EnterpriseLibrary.Data;
namespace DAL
{
    public class dalEkycHelperfile : DalDispose
    {
        #region "Variable Defination"

        /// <summary>
        /// Receives gLib's error text after a query so it can be checked and raised as an
        /// exception.
        /// </summary>
        private string gcErrormessage;
        private ldclasslibrary gLib = null;
        private string gConnectiondatabase = string.Empty;
        private string gDataproviderName = string.Empty;
        private string gInstanceName = string.Empty;
        private string gConfigFilePath = string.Empty;
        /// <summary>
        /// Shared command field that GetEkychelperfileDetails resets to null before building its
        /// query.
        /// </summary>
        private DbCommand gSqlCmd = null;
        private DataTable dt = null;
        #endregion
        #region "Constructor and global variable"
        public dalEkycHelperfile(modUser currUser)
        {
            // The user must be assigned first, because both Initconnection and INIT read
            // _CurrentUser.
            _CurrentUser = currUser;
            gLib = new ldclasslibrary();
            string strMsgString = DBConnection.Initconnection(_CurrentUser, gLib, "");
            INIT(_CurrentUser.FirmNumber);
        }
        #endregion

        #region "Properties"
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser __CurrentUser;
        private modUser _CurrentUser
        {
            get { return __CurrentUser; }
            set { __CurrentUser = value; }
        }
        #endregion
        #region "Common Initialization"
        /// <summary>
        /// Both the connection and the provider start from the CONNECTION_ORACLE resource. Each is
        /// replaced only by a non-blank app setting. The instance value is read from the app
        /// setting whose key is the INSTANCE_NAME resource, and it is null if that key is absent.
        /// </summary>
        private void INIT(string pcFirmNumber)
        {
            gConnectiondatabase = AldeRia.dalEkycHelperfile.Properties.Resources.CONNECTION_ORACLE;
            gDataproviderName = AldeRia.dalEkycHelperfile.Properties.Resources.CONNECTION_ORACLE;
            // A setting that is missing or only whitespace leaves the resource default in place.
            if (ConfigurationManager.AppSettings["ldconnectionsetting"] != null && !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["ldconnectionsetting"]))
                gConnectiondatabase = Convert.ToString(ConfigurationManager.AppSettings["ldconnectionsetting"]);

            // define connection database
            if (ConfigurationManager.AppSettings["ldproviderdatabase"] != null && !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["ldproviderdatabase"]))
                gDataproviderName = Convert.ToString(ConfigurationManager.AppSettings["ldproviderdatabase"]);

            //database instance name
            gConfigFilePath = System.Configuration.ConfigurationManager.AppSettings[AldeRia.dalEkycHelperfile.Properties.Resources.INSTANCE_NAME];
        }
        #endregion

        /// <summary>
        /// A null string is bound as DBNull.Value. Every value reaches Oracle as a string, and
        /// numbers are converted before the call.
        /// </summary>
        private static void AddOracleParameter(OracleCommand cmd, string name, string value)
        {
            cmd.Parameters.Add(new OracleParameter(name, (object)value ?? DBNull.Value));
        }

        public DataTable GetEkychelperfileDetails()
        {
            DataTable dtExchange = null;

            // Builds the Enterprise Library Database from the resolved settings and the
            // FETCH_CONNECTION_QUERY resource.
            Database dbORACLE = DBConnection.GetDatabase(gConnectiondatabase, gDataproviderName, gConfigFilePath, AldeRia.dalEkycHelperfile.Properties.Resources.FETCH_CONNECTION_QUERY);
            try
            {
                gSqlCmd = null;
               
                string sqlstr = string.Empty;
                // The aliases drop the CSUBSTR_/NSUBSTR_ prefixes. The resulting column names
                // match the Ekychelperfiledetails properties COPTION, CSUBOPTION, CDESCRIPTION and
                // NPARENTID.
                sqlstr += " SELECT NID,CSUBSTR_DESCRIPTION CDESCRIPTION,CSUBSTR_OPTION COPTION,CSUBSTR_SUBOPTION CSUBOPTION,NSUBSTR_PARENTID NPARENTID ";
                sqlstr = sqlstr + " FROM ODSLIVE.EKYCUTILITYFILE WHERE CSUBSTR_OPTION='DOCUMENTTYPE' AND NFIRM_NO =:NFIRM_NO";
               
                gSqlCmd = dbORACLE.GetSqlStringCommand(sqlstr);
                dbORACLE.AddInParameter(gSqlCmd, "NFIRM_NO", DbType.String, _CurrentUser.FirmNumber);
                DataSet ds = dbORACLE.ExecuteDataSet(gSqlCmd);
                // When no rows match, the method returns null rather than an empty table, so
                // callers must test for null.
                if ((ds.Tables[0].Rows.Count > 0))
                {
                    dtExchange = ds.Tables[0];
                }

                // Errors recorded in gLib become an exception here. Exceptions thrown by
                // ExecuteDataSet itself propagate directly.
                gcErrormessage = gLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return dtExchange;
            }
            finally
            {
                // Runs on both success and failure, so gLib is released on every path out of the
                // method.
                DBConnection.Kill(gLib);

            }
        }
        /// <summary>
        /// Adds, updates or deletes one row described by param, according to param.cUserAction. All
        /// SQL text is a resource prefix followed by appended conditions, and the statement runs
        /// through Cmd inside transaction TN.
        /// </summary>
        public string saveEkychelperfiledetails(Ekychelperfiledetails param)
        {
            Database dbORACLE = DBConnection.GetDatabase(gConnectiondatabase, gDataproviderName, gConfigFilePath, AldeRia.dalEkycHelperfile.Properties.Resources.FETCH_CONNECTION_QUERY);
            string ErMsg = string.Empty;
            DataTable dtData = new DataTable();
            // A separate OracleConnection is opened with the same connection string so the write
            // can use an OracleTransaction. The MAX lookup in the add path goes through dbORACLE,
            // outside that transaction.
            OracleConnection Conn = new OracleConnection(dbORACLE.ConnectionString);

            Conn.Open();

            OracleTransaction TN = null;
            TN = Conn.BeginTransaction();

            OracleCommand Cmd = Conn.CreateCommand();
            Cmd.CommandType = CommandType.Text;
            // Binding by name is needed because parameters are added in a different order from the
            // placeholders. Without it, ODP.NET binds by position.
            Cmd.BindByName = true;
            DbCommand gSqlCommand = null;
            string Sqlstr = string.Empty;
            Cmd.Transaction = TN;

            string csql = string.Empty;
            int nID = 0;
            DataTable dt = null;
            try
            {
                if (param.cUserAction == AldeRia.dalEkycHelperfile.Properties.Resources.USER_ACTION_ADD)
                {

                    gSqlCommand = null;
                    string str = string.Empty;
                    // The next NID is the highest NID under the same parent and firm, plus one.
                    // For example, existing NIDs 1, 2 and 5 give 6, and no rows gives nvl 0, so
                    // the new NID is 1.
                    str += " SELECT nvl(MAX(NID),0) FROM ODSLIVE.EKYCUTILITYFILE ";
                    str = str + " WHERE NSUBSTR_PARENTID=:NPARENTID AND NFIRM_NO =:NFIRM_NO";
                    gSqlCommand = dbORACLE.GetSqlStringCommand(str);
                    dbORACLE.AddInParameter(gSqlCommand, "NPARENTID", DbType.String, param.NPARENTID.ToString());
                    dbORACLE.AddInParameter(gSqlCommand, "NFIRM_NO", DbType.String, _CurrentUser.FirmNumber);
                    DataSet ds = dbORACLE.ExecuteDataSet(gSqlCommand);
                    if ((ds.Tables[0].Rows.Count > 0))
                    {
                        dt = ds.Tables[0];
                    }
                    // MAX with nvl always yields exactly one row, so dt is filled before it is
                    // read here.
                    nID = Convert.ToInt32(dt.Rows[0][0]) + 1;

                    csql = AldeRia.dalEkycHelperfile.Properties.Resources.INSERT_EKYC_UTILITY_CFILE;
                    // The column list and values are appended to the INSERT_EKYC_UTILITY_CFILE
                    // resource, which supplies the statement up to the table.
                    csql += " (NFIRM_NO,CSUBSTR_OPTION,NSUBSTR_PARENTID,CSUBSTR_SUBOPTION,NID,CSUBSTR_DESCRIPTION)";
                    csql = csql + " values (:NFIRM_NO,:COPTION,:NPARENTID,:CSUBOPTION,:NID,:CDESCRIPTION)";
                    AddOracleParameter(Cmd, "NFIRM_NO", _CurrentUser.FirmNumber);
                    AddOracleParameter(Cmd, "COPTION", param.COPTION);
                    AddOracleParameter(Cmd, "NPARENTID", param.NPARENTID.ToString());
                    AddOracleParameter(Cmd, "CSUBOPTION", param.CSUBOPTION);
                    AddOracleParameter(Cmd, "NID", nID.ToString());
                    AddOracleParameter(Cmd, "CDESCRIPTION", param.CDESCRIPTION);
                }
                else if (param.cUserAction == AldeRia.dalEkycHelperfile.Properties.Resources.USER_ACTION_UPDATE)
                {
                    csql = AldeRia.dalEkycHelperfile.Properties.Resources.UPDATE_EKYC_UTILITY_CFILE;
                    // A row changes only when description, sub-option, firm, option, parent and
                    // NID all equal the values in param.
                    csql = csql + "where CSUBSTR_DESCRIPTION=:CDESCRIPTION";
                    csql = csql + " and CSUBSTR_SUBOPTION=:CSUBOPTION";
                    csql = csql + " AND NFIRM_NO =:NFIRM_NO";
                    csql = csql + " and CSUBSTR_OPTION=:COPTION";
                    csql = csql + " and NSUBSTR_PARENTID =:NPARENTID";
                    csql = csql + " and NID=:NID";
                    AddOracleParameter(Cmd, "CDESCRIPTION", param.CDESCRIPTION);
                    AddOracleParameter(Cmd, "CSUBOPTION", param.CSUBOPTION);
                    AddOracleParameter(Cmd, "NFIRM_NO", _CurrentUser.FirmNumber);
                    AddOracleParameter(Cmd, "COPTION", param.COPTION);
                    AddOracleParameter(Cmd, "NPARENTID", param.NPARENTID.ToString());
                    // The row's NID is matched against param.NSUBOPTIONID, not a field named NID.
                    AddOracleParameter(Cmd, "NID", param.NSUBOPTIONID.ToString());
                }
                else if (param.cUserAction == AldeRia.dalEkycHelperfile.Properties.Resources.USER_ACTION_DELETE)
                {
                    csql = AldeRia.dalEkycHelperfile.Properties.Resources.DELETE_EKYC_UTILITY_FILE;
                    // The appended text begins with AND, so the DELETE_EKYC_UTILITY_FILE resource
                    // must already end with a WHERE condition.
                    csql = csql + " AND NFIRM_NO =:NFIRM_NO";
                    csql = csql + " and CSUBSTR_OPTION=:COPTION";
                    csql = csql + " and NSUBSTR_PARENTID =:NPARENTID";
                    csql = csql + " and NID=:NID";
                    AddOracleParameter(Cmd, "NFIRM_NO", _CurrentUser.FirmNumber);
                    AddOracleParameter(Cmd, "COPTION", param.COPTION);
                    AddOracleParameter(Cmd, "NPARENTID", param.NPARENTID.ToString());
                    AddOracleParameter(Cmd, "NID", param.NSUBOPTIONID.ToString());
                }

                Cmd.CommandText = csql;

                // The affected-row count is not checked. An update or delete that matches nothing
                // still commits and reports success.
                int rowEffected = Cmd.ExecuteNonQuery();
                TN.Commit();
                Cmd.Dispose();
                Cmd = null;
                TN.Dispose();
                // TN is cleared after the commit, so a failure after this point does not attempt a
                // rollback.
                TN = null;
                Conn.Close();
                ErMsg = AldeRia.dalEkycHelperfile.Properties.Resources.PROCESS_SUCCESSFUL;

            }
            catch (Exception ex)
            {
                if ((TN != null))
                {
                    TN.Rollback();
                }
                // Only the message is carried forward. The original exception type and stack trace
                // are not kept.
                throw new Exception(ex.Message);
            }
            finally
            {
                // On success Cmd is already disposed and null, so this disposes it only on the
                // failure path.
                if (Cmd != null)
                {
                    Cmd.Dispose();
                }
                Conn.Dispose();
            }

            // Returns the PROCESS_SUCCESSFUL resource text. Failures reach the caller as
            // exceptions, never as a returned message.
            return ErMsg;
        }
    }
}
