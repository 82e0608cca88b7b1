/*
 * Reads and writes per-user report colours, templates, configuration values, parameter lists,
 * audit dates and user records in an Oracle database, for the user passed to the constructor. Most
 * methods get a Database from DBHelper for that user and build SQL text with values escaped by
 * SqlValue. They return a DataTable, a DataSet or a string. Template saving opens its own ODP.NET
 * connection, and the single-sign method builds a new modUser from a token lookup and a firm
 * query. The multi-statement methods pass their statements to DBHelper.QueryCreator, add one
 * cursor per statement and read the resulting tables by position.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using System.Text;
using Model;
using Oracle.ManagedDataAccess.Client;

//NameSpace
namespace DAL
{
    /// <summary>
    /// Data access for user settings and report templates. Every query method except
    /// WELTEZASingleSign filters by the user, firm number or financial year of the user passed to
    /// the constructor.
    /// </summary>
    public class dalUserConfig : DalDispose
    {
        //Declaring Variable
        private Database database;
        /// <summary>
        /// Source of the user name, firm number and financial year that appear in the WHERE
        /// clauses.
        /// </summary>
        private modUser _currUser = null;
        private DbCommand cmd = null;
        /// <summary>
        /// The user given here is used for every later call, so create a new instance for a
        /// different user.
        /// </summary>
        public dalUserConfig(modUser currUser)
        {
            _currUser = currUser;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. A null value is returned as null.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Stores a report colour scheme as one '~'-joined string, together with image bytes,
        /// through the LD_CONFIGURATION_INSERT procedure.
        /// </summary>
        public void SavingTemplate(Model.Login.ReportSetting objReport, Byte[] bData)
        {
            try
            {
                database = DBHelper.GetDatabase(_currUser);
                // Joins 19 colour values in a fixed order with 18 '~' separators; anything that
                // splits this string depends on that order. A null property adds nothing between
                // its separators.
                string lcTemplateName = objReport.PageTitleFC + "~" + objReport.PageHeaderLableBC + "~" + objReport.PageHeaderLableFC + "~" + objReport.PageHeaderDataBC + "~" + objReport.PageHeaderDataFC + "~" + objReport.GroupHeaderLableBC + "~" +
                objReport.GroupHeaderLableFC + "~" + objReport.GroupHeaderDataBC + "~" + objReport.GroupHeaderDataFC + "~" + objReport.TableHeaderFooterBC + "~" + objReport.TableHeaderFooterFC + "~" + objReport.TableHeader2BC + "~" +
                objReport.TableHeader2FC + "~" + objReport.TableRowEvenBC + "~" + objReport.TableRowEvenFC + "~" + objReport.TableRowOddBC + "~" + objReport.TableRowOddFC + "~" + objReport.ReportFooterBC + "~" + objReport.ReportFooterFC;
                using (OracleConnection con = new OracleConnection(database.ConnectionString))
                {
                    // BindByName is not set, so ODP.NET binds these parameters by position and the
                    // order of the Add calls must match the procedure's parameter list.
                    using (OracleCommand cmd = new OracleCommand("LD_CONFIGURATION_INSERT", con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // The FIRM parameter receives the current user name, and USER_ID on the
                        // next line is always the constant ADMIN.
                        cmd.Parameters.Add("FIRM", OracleDbType.Char).Value = _currUser.UserName;
                        cmd.Parameters.Add("USER_ID", OracleDbType.Char).Value = "ADMIN";
                        cmd.Parameters.Add("TEMPLATENAME", OracleDbType.Char).Value = lcTemplateName;
                        cmd.Parameters.Add("IMAGEDATA", OracleDbType.Blob).Value = bData;
                        con.Open();
                        int result = cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception Ex)
            {
                // Callers receive a plain Exception that keeps only the original message, not its
                // type or stack trace.
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Returns the COLOR_SETTINGS row for the current user. If there is none, it falls back to
        /// the ADMIN row, and it throws if neither exists.
        /// </summary>
        public DataTable GetDefaultReportSetting()
        {
            DataTable dRec = null;
            DbCommand cmd = null;
            try
            {
                dRec = new dalLDClassLibrary(_currUser).LD_DataTable("SELECT COLOR_SETTINGS FROM LD_CM_SETTINGS where user_id='" + SqlValue(_currUser.UserName) + "'", true);
                if (dRec == null || dRec.Rows.Count == 0)
                    dRec = new dalLDClassLibrary(_currUser).LD_DataTable("SELECT COLOR_SETTINGS FROM LD_CM_SETTINGS where user_id='ADMIN'", true);
                if (dRec == null || dRec.Rows.Count == 0)
                {
                    throw new Exception("No data found to show");
                }
                return dRec;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally { if (cmd != null)cmd.Dispose(); }
        }
        /// <summary>
        /// Builds a new modUser from a single-sign token, not from _currUser. It looks the token up
        /// over ODBC, resolves the data string from LoginDetails.Xml, then reads the firm name and
        /// throws if the token or firm is not found.
        /// </summary>
        public modUser WELTEZASingleSign(string Token, string WELTEZAFirmNo, string WELTEZAFayear)
        {
            string lcfayear = WELTEZAFayear;
            modUser objUser = new modUser();
            // The token is bound through the positional ODBC placeholder '?' rather than
            // concatenated into the text.
            string sqlToken = "SELECT LDSSO_TOKENID,LDSSO_USERNAME,AMAID_CURRFIN FROM LD_SSO_PARAMETER WHERE LDSSO_TOKENID=?";
            OdbcDataAdapter adp = new OdbcDataAdapter(sqlToken, "AMCONNECTIONSTRING");
            adp.SelectCommand.Parameters.AddWithValue("LDSSO_TOKENID", (object)Token ?? DBNull.Value);
            DataSet dsToken = new DataSet();
            DataTable dTokenLogin = new DataTable();
            int n = adp.Fill(dTokenLogin);
            if (dTokenLogin == null || dTokenLogin.Rows.Count == 0)
                throw new Exception("Invalid Token.");
            dsToken.Tables.Add(dTokenLogin);
            DataTable loginDetails = new DataTable();
            // LoginDetails.Xml is read from the application base directory. It maps a financial
            // year in its dataString column to a uid, and that uid becomes the user's DataString.
            System.Data.XmlReadMode xmlReadMode = loginDetails.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "LoginDetails.Xml");
            string userName = loginDetails.AsEnumerable().Where(x => x.Field<string>("dataString") == lcfayear).Select(x => x.Field<string>("uid")).FirstOrDefault();
            if (dsToken != null && dsToken.Tables.Count > 0 && dsToken.Tables[0].Rows.Count > 0)
            {
                objUser.UserName = dsToken.Tables[0].Rows[0]["LDSSO_USERNAME"].ToString().ToUpper();
                // Password is filled from the same LDSSO_USERNAME column as UserName.
                objUser.Password = dsToken.Tables[0].Rows[0]["LDSSO_USERNAME"].ToString().ToUpper();
                if (!string.IsNullOrWhiteSpace(userName))
                    objUser.DataString = userName;
                else
                    objUser.DataString = string.Format(@"DATA_{0}_{1}", lcfayear.Substring(2, 2), lcfayear.Substring(7, 2));
                objUser.OleClass = false;
                objUser.FirmNumber = WELTEZAFirmNo;
                objUser.FinancialYear = lcfayear;
            }
            string lcCompanySql = @" SELECT AMAID_NAME AS FIRM_NAME FROM CORE.ac_addon a,core.ac b ";
            lcCompanySql += " WHERE a.amaid_code=b.amid_code ";
            lcCompanySql += " and  a.AMAID_APP='LD' ";
            lcCompanySql += " and a.amaid_uid = b.amid_UID ";
            // Firm lookup filters by the token's user, the given year and the given firm number,
            // and only considers LD add-on rows.
            lcCompanySql = lcCompanySql + " and a.amaid_uid='" + SqlValue(objUser.UserName) + "' and a.amaid_year='" + SqlValue(objUser.FinancialYear) + "' ";
            lcCompanySql = lcCompanySql + " AND a.AMAID_CODE = '" + SqlValue(objUser.FirmNumber) + "'";
            // The query runs through dalLDClassLibrary with the newly built user, so the
            // connection follows that user's data string and not _currUser.
            loginDetails = new dalLDClassLibrary(objUser).LD_DataTable(lcCompanySql, true);
            if (loginDetails == null || loginDetails.Rows.Count == 0)
                throw new Exception("Requested firm not found");
            objUser.CompanyName = loginDetails.Rows[0]["FIRM_NAME"].ToString();
            return objUser;
        }
        /// <summary>
        /// Calls SelectTheTemplate with the template ID, the current user and an action string; the
        /// affected-row count is not checked.
        /// </summary>
        public void UpdateSelectedTemplate(int ID, string lcAction)
        {
            DbCommand cmd = null;
            try
            {
                database = DBHelper.GetDatabase(_currUser);
                cmd = database.GetStoredProcCommand("SelectTheTemplate");
                database.AddInParameter(cmd, "@cTemplateType", DbType.Int32, ID);
                database.AddInParameter(cmd, "@cUserId", DbType.String, _currUser.UserName);
                database.AddInParameter(cmd, "@cAction", DbType.String, lcAction);
                int i = database.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// Returns every row of LD_CONFIGURATION ordered by CODE, without any user filter.
        /// </summary>
        public DataTable GetAllTemplates()
        {
            DataTable dRec = null;
            DbCommand cmd = null;
            try
            {
                database = DBHelper.GetDatabase(_currUser);
                string sql = @"Select TEMPLATENAME,CODE from LD_CONFIGURATION order by CODE";
                return dRec = new dalLDClassLibrary(_currUser).LD_DataTable(sql, true);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// Saves one configuration name/value pair for the current user through LDSAVEUSERCONFIG.
        /// There is no catch here, so database exceptions reach the caller unchanged.
        /// </summary>
        public void UserConfig(Model.Login.modUserConfig UserConfigs)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                database = DBHelper.GetDatabase(_currUser);
                DbCommand cmd = database.GetStoredProcCommand("LDSAVEUSERCONFIG");
                database.AddInParameter(cmd, "USER_ID", DbType.String, _currUser.UserName);
                database.AddInParameter(cmd, "CONFIG_NAME", DbType.String, UserConfigs.Key);
                database.AddInParameter(cmd, "CONFIG_VALUE", DbType.String, UserConfigs.Value);
                database.ExecuteNonQuery(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// Returns all CONFIG_NAME/CONFIG_VALUE rows saved for the current user, as the first table
        /// of the result set.
        /// </summary>
        public DataTable getUserConfigDetails()
        {
            DataSet dRec = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                database = DBHelper.GetDatabase(_currUser);
                sb.Append(string.Format("SELECT CONFIG_NAME, CONFIG_VALUE FROM LD_USER_CONFIG WHERE USER_ID ='{0}' ", SqlValue(_currUser.UserName)));
                DbCommand cmd = database.GetSqlStringCommand(Convert.ToString(sb));
                dRec = database.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dRec.Tables[0];
        }

        /// <summary>
        /// Returns the AUDIT_DATE of the most recent audit row whose AUDIT_XN contains THROUGH, for
        /// the current firm, user and year.
        /// </summary>
        public DataTable getRunDateTimeDetails()
        {
            DataSet dRec = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                database = DBHelper.GetDatabase(_currUser);
                // The inner query picks the highest AUDIT_SRNO among matching rows, and the join
                // fetches that row's date. The same filters are repeated outside so that only a
                // matching row with that number is returned. If nothing matches, MAX yields null,
                // the join finds no row and an empty table is returned.
                sb.Append(string.Format(@"SELECT AD.AUDIT_DATE FROM 
                                                (SELECT MAX(AUDIT_SRNO) AS AUDIT_SRNO FROM ld_ac_audit_dt WHERE AUDIT_COMPANYCODE = '{0}' and AUDIT_USERCODE = '{1}' and AUDIT_FYEAR = '{2}' and AUDIT_XN 
                                                LIKE '%THROUGH%') AUDIT_TABLE
                                                INNER JOIN 
                                                ld_ac_audit_dt AD ON AD.AUDIT_SRNO=AUDIT_TABLE.AUDIT_SRNO 
                                                WHERE AUDIT_COMPANYCODE = '{0}' and 
                                                AUDIT_USERCODE = '{1}' and 
                                                AUDIT_FYEAR = '{2}' and 
                                                AUDIT_XN LIKE '%THROUGH%'", SqlValue(_currUser.FirmNumber), SqlValue(_currUser.UserName), SqlValue(_currUser.FinancialYear)));
                DbCommand cmd = database.GetSqlStringCommand(Convert.ToString(sb));
                dRec = database.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return dRec.Tables[0];
        }

        /// <summary>
        /// Returns the current user's BOB parameter values as one '~'-separated string. It is built
        /// from two statements: a row count and a listagg of the distinct VALUE_ARRAY values in
        /// sorted order.
        /// </summary>
        public string getBranchMapDetails()
        {
            DataSet dRec = new DataSet();
            string lcReturn = string.Empty;
            try
            {
                database = DBHelper.GetDatabase(_currUser);
                string c = "", o = "";

                c = "SELECT COUNT(OPTION_NAME) FROM LD_USER_PARAMETER ";
                c += " WHERE OPTION_NAME = 'BOB' ";
                c += " AND COMPANY_CODE = '" + SqlValue(_currUser.FirmNumber) + "' and user_id = '" + SqlValue(_currUser.UserName) + "' ";

                o = "  SELECT nvl(listagg(VALUE_ARRAY, '~') within group (order by value_array),'') AS PARVALUE FROM  ";
                o += " ( select distinct VALUE_ARRAY from LD_USER_PARAMETER ";
                o += " WHERE OPTION_NAME = 'BOB' AND COMPANY_CODE = '" + SqlValue(_currUser.FirmNumber) + "' and user_id = '" + SqlValue(_currUser.UserName) + "' ) ";

                // Both statements become one command with two cursors, and the code then reads
                // table 0 as the count and table 1 as the aggregated values.
                string query = DAL.DBHelper.QueryCreator(c, o);

                DbCommand cmd = database.GetSqlStringCommand(query);
                DBHelper.AddCursor(ref cmd, DBHelper.cur1);
                DBHelper.AddCursor(ref cmd, DBHelper.cur2);
                dRec = database.ExecuteDataSet(cmd);
                if (dRec != null && dRec.Tables[0] != null && dRec.Tables[0].Rows.Count > 0)
                {
                    // When the count is zero, each row of the aggregate table is appended with a
                    // trailing '~'; one row holding A~B gives A~B~.
                    if (dRec.Tables[0].Rows[0][0].ToString() == "0")
                    {
                        foreach (DataRow dr in dRec.Tables[1].Rows)
                        {
                            lcReturn += dr.Field<string>("PARVALUE").Trim().Trim() + "~";
                        }

                    }
                    else
                        lcReturn = dRec.Tables[0].Rows[0]["PARVALUE"].ToString().Trim();
                }
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return lcReturn;
        }


        /// <summary>
        /// Same two-statement pattern as getBranchMapDetails, for SUBCODEMAP rows.
        /// </summary>
        public string getSubCodeMapDetails()
        {
            DataSet dRec = new DataSet();
            string lcReturn = string.Empty;
            try
            {
                database = DBHelper.GetDatabase(_currUser);
                string c = "", o = "";

                c = "SELECT COUNT(OPTION_NAME) FROM LD_USER_PARAMETER ";
                c += " WHERE OPTION_NAME = 'SUBCODEMAP' ";
                c += " AND COMPANY_CODE = '" + SqlValue(_currUser.FirmNumber) + "' and user_id = '" + SqlValue(_currUser.UserName) + "' ";

                o = "   SELECT nvl(listagg(VALUE_ARRAY, '~') within group (order by value_array),'') AS PARVALUE FROM  ";
                o += " ( select distinct VALUE_ARRAY from LD_USER_PARAMETER ";
                o += " WHERE OPTION_NAME = 'SUBCODEMAP' AND COMPANY_CODE = '" + SqlValue(_currUser.FirmNumber) + "' and user_id = '" + SqlValue(_currUser.UserName) + "' ) ";

                string query = DAL.DBHelper.QueryCreator(c, o);

                DbCommand cmd = database.GetSqlStringCommand(query);
                DBHelper.AddCursor(ref cmd, DBHelper.cur1);
                DBHelper.AddCursor(ref cmd, DBHelper.cur2);
                dRec = database.ExecuteDataSet(cmd);
                if (dRec != null && dRec.Tables[0] != null && dRec.Tables[0].Rows.Count > 0)
                {
                    // Only the zero-count branch fills the result. When the count is non-zero, the
                    // method returns the empty initial string.
                    if (dRec.Tables[0].Rows[0][0].ToString() == "0")
                    {
                        foreach (DataRow dr in dRec.Tables[1].Rows)
                        {
                            lcReturn += dr.Field<string>("PARVALUE").Trim().Trim() + "~";
                        }
                    }
                }
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return lcReturn;
        }

        /// <summary>
        /// Loads eight result sets for the current firm in one round trip and returns them in this
        /// order: opening details, master, parameters, user record, firm add-on, user add-on, user
        /// summary and server date.
        /// </summary>
        public DataSet GetCompanyMastertDetails()
        {
            DataSet ds = new DataSet();
            try
            {
                database = DBHelper.GetDatabase(_currUser);

                string sqlOpBalDet = "", sqlMaster = "", sqlParameter = "", sqlUserUm = "", sqlFirmAddOn = "", sqlAddOn = "", sqlUser = "", sqlServerDate = "", sqlQuery = "";

                sqlOpBalDet = @"SELECT AMID_UID,AMID_CODE,AMID_NAME, AMID_YEAR, AMID_ADD1,AMID_ADD2,AMID_ADD3,AMID_ADD4, AMID_ADD5,AMID_PHONENO,AMID_FAXNO,AMID_EMAILID,AMID_WEBID, AMID_CONTACT, AMID_OWNER from ld_ac_master WHERE AMID_CODE = '" + SqlValue(_currUser.FirmNumber) + "' and AMID_YEAR = '" + SqlValue(_currUser.FinancialYear) + "' ";

                sqlMaster = @"SELECT * FROM ld_ac_master WHERE AMID_CODE = '" + SqlValue(_currUser.FirmNumber) + "' ";

                sqlParameter = @"SELECT OPTION_NAME, VALUE_ARRAY FROM LD_USER_PARAMETER ";
                sqlParameter += " WHERE COMPANY_CODE = '" + SqlValue(_currUser.FirmNumber) + "'";

                // This query and the add-on query below compare an upper-cased column with the
                // trimmed, upper-cased user name, so the match ignores case.
                sqlUserUm = @"SELECT * FROM LD_AC_USERM WHERE  AMUID_CODE = '" + SqlValue(_currUser.FirmNumber) + "' AND Upper(AMUID_UID) = '" + SqlValue(_currUser.UserName.Trim().ToUpper()) + "' ";

                sqlFirmAddOn = @"SELECT AMAID_UID AS firm_no, UPPER(amaid_code) AS company_code, amaid_name AS COMPANY_NAME, amaid_code AS FIRM_NAME, AMAID_NAME, AMAID_YEAR, AMAID_ADD1, AMAID_ADD2, AMAID_ADD3, AMAID_ADD4, AMAID_ADD5, AMAID_PHONENO, AMAID_FAXNO, AMAID_EMAILID, AMAID_WEBID, AMAID_CONTACT FROM ld_ac_addon WHERE AMAID_CODE = '" + SqlValue(_currUser.FirmNumber) + "'";

                sqlAddOn = @"SELECT * FROM ld_ac_addon WHERE AMAID_CODE = '" + SqlValue(_currUser.FirmNumber) + "' AND Upper(AMAID_UID) = '" + SqlValue(_currUser.UserName.Trim().ToUpper()) + "' ";

                sqlUser = @"SELECT AMUID_CODE as FIRM_NUMBER,AMUID_XN as FIN_YEAR, AMUID_UID AS USER_NO,AMUID_ID as USER_NAME,AMUID_GROUP as AMUID_GROUP    FROM LD_AC_USERM WHERE AMUID_CODE = '" + SqlValue(_currUser.FirmNumber) + "' AND Upper(AMUID_UID) = '" + SqlValue(_currUser.UserName) + "' ";

                sqlServerDate = @"SELECT SYSDATE AS SERVER_DATE FROM DUAL";

                // The order of the eight statements here fixes the table index at which each one
                // appears in the returned DataSet, so callers reading by index depend on it.
                sqlQuery = DAL.DBHelper.QueryCreator(sqlOpBalDet, sqlMaster, sqlParameter, sqlUserUm, sqlFirmAddOn, sqlAddOn, sqlUser, sqlServerDate);

                DbCommand cmd = database.GetSqlStringCommand(sqlQuery);
                // One cursor is added per statement, in the same order, cur1 through cur8.
                DBHelper.AddCursor(ref cmd, DBHelper.cur1);
                DBHelper.AddCursor(ref cmd, DBHelper.cur2);
                DBHelper.AddCursor(ref cmd, DBHelper.cur3);
                DBHelper.AddCursor(ref cmd, DBHelper.cur4);
                DBHelper.AddCursor(ref cmd, DBHelper.cur5);
                DBHelper.AddCursor(ref cmd, DBHelper.cur6);
                DBHelper.AddCursor(ref cmd, DBHelper.cur7);
                DBHelper.AddCursor(ref cmd, DBHelper.cur8);
                // Execution requires a database handle with a non-blank connection string;
                // otherwise an exception naming the database handle is thrown.
                if (database != null && !string.IsNullOrWhiteSpace(database.ConnectionString))
                {
                    ds = database.ExecuteDataSet(cmd);
                }
                else
                {
                    throw new Exception("ERROR IN DATABASE HANDLE (DATABASE IS NULL)");
                }
                // Runs the firm add-on query again on its own through BlobDataTable.
                DataTable dataTable = BlobDataTable(sqlFirmAddOn);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Returns the LD_USER_MASTER row for a user ID, also filtered on the FACIA column when a
        /// firm number is given. When no row matches, it returns an empty table.
        /// </summary>
        public DataTable GetUserDetails(string cUserID, string cFirmNumber)
        {
            DataSet ds = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                database = DBHelper.GetDatabase(_currUser);
                sb.Append("SELECT USER_ID, INITCAP(USER_NAME) AS USER_NAME, PASSWORD, EMAIL_ID, MOBILE_NO, UNIT_CODE, UNIT, FASCIA, ADMIN, ACCESS_RIGHTS, PRODUCTS, EXPIRY_DT, RSA_NODE, IRU_MODE, UNIT_ALLOCATED FROM lddata.LD_USER_MASTER");
                sb.Append(" WHERE USER_ID = '" + SqlValue(cUserID) + "'");
                if (!string.IsNullOrWhiteSpace(cFirmNumber))
                {
                    sb.Append(" AND FACIA = '" + SqlValue(cFirmNumber) + "'");
                }
                DbCommand cmd = database.GetSqlStringCommand(Convert.ToString(sb));
                ds = database.ExecuteDataSet(cmd);
            }
            catch (System.Exception)
            {
                // Every failure, including a connection error, is reported to the caller as User
                // Id Not Found.
                throw new Exception("User Id Not Found");
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// Writes the OTP to the user's LD_USER_MASTER row and reports the outcome as text instead
        /// of throwing. The text is a confirmation message if at least one row changed, empty if
        /// none did, and ERROR! followed by the exception message on failure.
        /// </summary>
        public string UpdateOTP(string cUserID, string cFirmNumber, string cOTP)
        {
            string lcState = string.Empty;
            try
            {
                StringBuilder sb = new StringBuilder();
                database = DBHelper.GetDatabase(_currUser);
                sb.Append("UPDATE LDDATA.LD_USER_MASTER SET USER_OTP = ");
                sb.AppendFormat("'{0}'", SqlValue(cOTP));
                sb.AppendFormat(" WHERE USER_ID = '{0}'", SqlValue(cUserID));
                // The FACIA filter is added only when a firm number is supplied; without it, every
                // row with that USER_ID is updated.
                if (!string.IsNullOrWhiteSpace(cFirmNumber))
                {
                    sb.AppendFormat(" AND FACIA = '{0}'", SqlValue(cFirmNumber));
                }
                DbCommand cmd = database.GetSqlStringCommand(Convert.ToString(sb));
                int i = database.ExecuteNonQuery(cmd);
                if (i > 0) lcState = "OTP SENT TO YOUR MAIL ID";
            }
            catch (Exception ex)
            {
                lcState = "ERROR! " + ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return lcState;
        }

        /// <summary>
        /// Returns all LD_FORM_DEFAULT_PARAM_MASTER rows for the current user and the given option
        /// name.
        /// </summary>
        public DataTable GetFormDefaultParam(string cOptionName, int nReportCode)
        {
            DataSet ds = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                database = DBHelper.GetDatabase(_currUser);
                sb.AppendFormat("SELECT * FROM LD_FORM_DEFAULT_PARAM_MASTER WHERE USER_ID = '{0}' AND OPTION_NAME = '{1}'", SqlValue(_currUser.UserName), SqlValue(cOptionName));
                DbCommand cmd = database.GetSqlStringCommand(Convert.ToString(sb));
                ds = database.ExecuteDataSet(cmd);
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// Runs the given SQL text as it is against the current user's database and returns the
        /// first result table; exceptions are caught here.
        /// </summary>
        public DataTable BlobDataTable(string cSqlStr)
        {
            DataSet ds = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                database = DBHelper.GetDatabase(_currUser);
                // The SQL text is passed to AppendFormat as a format string, so any braces in it
                // are read as format items.
                sb.AppendFormat(cSqlStr);
                DbCommand cmd = database.GetSqlStringCommand(Convert.ToString(sb));
                ds = database.ExecuteDataSet(cmd);
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ds.Tables[0];
        }
    }
}
