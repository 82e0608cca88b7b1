/*
 * Reads and writes per-user settings for a reporting module: report colour templates, user
 * configuration keys, OTP values, branch access, company master data and single-sign-on user
 * details. Every instance works for the user passed to its constructor, whose UserName, FirmNumber
 * and FinancialYear filter most queries. Each method re-fetches the Enterprise Library database
 * from DBHelper.GetDatabase before use, so no call order between methods is required. Most reads
 * build SQL text by concatenating values that first pass through EscapeSql, while writes go
 * through stored procedures with named parameters.
 */
using System;
using System.Data;
using System.Data.Odbc;


using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Model.Login;
using Oracle.ManagedDataAccess.Client;
using DbCommand = System.Data.Common.DbCommand;
using System.Data.SqlClient;
using SqlDataAccessBlocks;
using StaticFunction;

namespace DAL
{
    public class dalUserConfig
    {
        /// <summary>
        /// Shared handle reassigned by each method from DBHelper.GetDatabase(objUser); it holds
        /// nothing across calls that a later method relies on.
        /// </summary>
        Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        /// <summary>
        /// Current user supplied at construction; its name, firm number and financial year scope
        /// the queries and procedure calls below.
        /// </summary>
        Model.modUser objUser = null;
        DbCommand dbcmdList = null;

        public dalUserConfig(Model.modUser currUser)
        {
            objUser = currUser;
        }

        /// <summary>
        /// Flattens the report colour settings into one string and stores it, together with the
        /// logo bytes, under report name "General" for the current user.
        /// </summary>
        public void SavingTemplate(Model.Login.ReportSetting objReport, byte[] bData)
        {
            try
            {
                db = DBHelper.GetDatabase(objUser);

                // Joins 19 colour values with "~" in a fixed order (page title, page header, group
                // header, table header/footer, second table header, even rows, odd rows, report
                // footer), giving 18 separators. A null property becomes an empty field, so the
                // field count never changes and readers can split by position.
                String CssString = (objReport.PageTitleFC + "~") + objReport.PageHeaderLableBC + "~" + objReport.PageHeaderLableFC + "~" + objReport.PageHeaderDataBC + "~" + objReport.PageHeaderDataFC + "~"
                     + objReport.GroupHeaderLableBC + "~" + objReport.GroupHeaderLableFC + "~" + objReport.GroupHeaderDataBC + "~" + objReport.GroupHeaderDataFC + "~"
                     + objReport.TableHeaderFooterBC + "~" + objReport.TableHeaderFooterFC + "~" + objReport.TableHeader2BC + "~" + objReport.TableHeader2FC + "~"
                     + objReport.TableRowEvenBC + "~" + objReport.TableRowEvenFC + "~" + objReport.TableRowOddBC + "~" + objReport.TableRowOddFC + "~"
                     + objReport.ReportFooterBC + "~" + objReport.ReportFooterFC;

                string connetionString = db.ConnectionString;
                // Opens a direct Oracle connection from the Enterprise Library connection string,
                // because the logo needs the OracleDbType.Blob parameter type.
                OracleConnection conn = new OracleConnection(connetionString);
                try
                {
                    using (OracleCommand cmd = new OracleCommand("Proc_SaveTemplate", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // OracleCommand binds parameters by position unless BindByName is set, so
                        // these four Add calls must stay in the procedure's parameter order.
                        cmd.Parameters.Add("CUserId", OracleDbType.Char).Value = objUser.UserName;
                        cmd.Parameters.Add("CReportName", OracleDbType.Char).Value = "General";
                        cmd.Parameters.Add("CSetting", OracleDbType.Char).Value = CssString;
                        cmd.Parameters.Add("BLogo", OracleDbType.Blob).Value = bData;

                        conn.Open();
                        int result = cmd.ExecuteNonQuery();
                    }
                }

                finally
                {
                    if (conn != null)
                    {
                        conn.Dispose();
                    }
                }

            }
            catch (Exception ex)
            {
                // Rewraps the error with only its message, so callers lose the original exception
                // type and stack trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Looks up the template saved under the current user's name first and falls back to the
        /// "General" row; throws when neither exists.
        /// </summary>
        public DataTable GetDefaultReportSetting()
        {
            DataTable dt = null;
            DbCommand dbcmdList = null;
            try
            {

                // EscapeSql doubles single quotes so the user name stays inside the quoted
                // literal; a null name becomes an empty literal.
                dt = new dalLDClassLibrary(objUser).LD_DataTable("select Setting, LOADTEMPLATE from TemplateSetting where Reportname = '" + EscapeSql(objUser.UserName) + "'", true);
                if (dt == null || dt.Rows.Count == 0)
                    dt = new dalLDClassLibrary(objUser).LD_DataTable("Select Setting, LOADTEMPLATE from TemplateSetting where Reportname = 'General'", true);

                if (dt == null || dt.Rows.Count == 0)
                {
                    throw new Exception("No Records Found.");
                }



                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dbcmdList != null)
                    dbcmdList.Dispose();
            }
        }


        /// <summary>
        /// Builds a new user model from a sign-on token: the token row supplies user id and
        /// password, the financial year picks a data path, and the firm table supplies the company
        /// name.
        /// </summary>
        public Model.modUser ABMSingleSign(string Token, string ABMFirmNo, string ABMFayear)
        {
            Model.modUser modelUser = new Model.modUser();
            string strSqlString = "SELECT * FROM LD_TOKENS WHERE TOKENID=?";
            // Token lookup goes through an ODBC data source named in the connection string; the
            // "?" placeholder is filled positionally by the single parameter below.
            OdbcDataAdapter odbcda = new OdbcDataAdapter(strSqlString, "Dsn=abmdsn");
            // A null token is sent as an empty string, which then fails the row-count check like
            // any unknown token.
            odbcda.SelectCommand.Parameters.Add("TOKENID", OdbcType.VarChar).Value = Token ?? string.Empty;
            DataSet ds = new DataSet();
            DataTable dtTbl = new DataTable();
            // Fill returns the number of rows loaded; zero means the token was not found, and the
            // method stops with an exception.
            if (odbcda.Fill(dtTbl) == 0)
                throw new Exception("Token supplied is not valid");
            ds.Tables.Add(dtTbl);
            DataTable dtDataDirectories = new DataTable();
            // Reads AccountSetting.xml from the application base directory; the first row whose
            // "yr" equals the requested financial year gives the data path, or null when none
            // matches.
            dtDataDirectories.ReadXml(AppDomain.CurrentDomain.BaseDirectory + "AccountSetting.xml");
            string DataString = dtDataDirectories.AsEnumerable().
                            Where(a => a.Field<string>("yr") == ABMFayear)
                           .Select(x => x.Field<string>("path"))
                           .FirstOrDefault();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // User id and password are upper-cased so later comparisons against stored names
                // see one consistent case.
                modelUser.UserName = ds.Tables[0].Rows[0]["Userid"].ToString().ToUpper();
                modelUser.Password = ds.Tables[0].Rows[0]["Password"].ToString().ToUpper();
                if (!string.IsNullOrWhiteSpace(DataString))
                    modelUser.DataString = DataString;
                else
                    modelUser.DataString = string.Format("SYSTEM{0}FC20..\\FY{1}\\..\\", ABMFayear.Substring(2, 2), ABMFayear.Substring(7, 2));
                modelUser.OleClass = false;
                modelUser.FirmNumber = ABMFirmNo;
                modelUser.FinancialYear = ABMFayear;
            }

            var strSql = "select cmpname,firmname as aa,firmno from firm";
            strSql = strSql + " where Userid = '" + EscapeSql(modelUser.UserName) + "' and Yearid = '" + EscapeSql(modelUser.FinancialYear) + "'";
            strSql = strSql + " and firmno = '" + EscapeSql(modelUser.FirmNumber) + "'";
            // The firm query runs through a dalLDClassLibrary built from the new user model, not
            // objUser, so it uses the data string just chosen.
            DataTable dt1 = new dalLDClassLibrary(modelUser).LD_DataTable(strSql, true);
            if (dt1 == null || dt1.Rows.Count == 0)
                throw new Exception("Firm Details Not Found.");

            modelUser.CompanyName = dt1.Rows[0]["cmpname"].ToString();
            return modelUser;
        }

        /// <summary>
        /// Calls proc_deleteTemplate with the template id, the current user and the caller's action
        /// flag, passed through unchanged as cDFlag.
        /// </summary>
        public void UpdateSelectedTemplate(int ID, string lcAction)
        {
            DbCommand dbcmdList = null;
            try
            {

                db = DBHelper.GetDatabase(objUser);

                dbcmdList = db.GetStoredProcCommand("proc_deleteTemplate");
                db.AddInParameter(dbcmdList, "prID", DbType.Int32, ID);
                db.AddInParameter(dbcmdList, "cUserID", DbType.String, objUser.UserName);
                db.AddInParameter(dbcmdList, "cDFlag", DbType.String, lcAction);

                int result = db.ExecuteNonQuery(dbcmdList);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dbcmdList != null)
                    dbcmdList.Dispose();
            }
        }

        /// <summary>
        /// Returns every TemplateSetting row with no user filter; the query itself goes through
        /// dalLDClassLibrary rather than the db field.
        /// </summary>
        public DataTable GetAllTemplates()
        {
            DataTable dt = null;
            DbCommand dbcmdList = null;
            try
            {
                db = DBHelper.GetDatabase(objUser);

                string Query = "select * from TemplateSetting";
                dt = new dalLDClassLibrary(objUser).LD_DataTable(Query, true);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dbcmdList != null)
                    dbcmdList.Dispose();
            }
        }

        /// <summary>
        /// Inserts or updates a single key/value pair for the current user via
        /// proc_InsUpdateUserConfig; errors reach the caller unwrapped.
        /// </summary>
        public void UserConfig(modUserConfig UserConfigs)
        {
            try
            {
                StringBuilder sbQuery = new StringBuilder();

                db = DBHelper.GetDatabase(objUser);
                DbCommand dbcmdList = db.GetStoredProcCommand("proc_InsUpdateUserConfig");

                db.AddInParameter(dbcmdList, "cUserID", DbType.String, objUser.UserName);
                db.AddInParameter(dbcmdList, "cKey", DbType.String, UserConfigs.Key);
                db.AddInParameter(dbcmdList, "cValue", DbType.String, UserConfigs.Value);

                int result = db.ExecuteNonQuery(dbcmdList);
            }
            finally
            {
                if (dbcmdList != null)
                {
                    dbcmdList.Dispose();

                }
            }
        }

        /// <summary>
        /// Returns every UserConfig row stored for the current user; the DataSet holds one table,
        /// read as Tables[0].
        /// </summary>
        public DataTable getUserConfigDetails()
        {
            DataSet dsUserConfigDetails = null;
            try
            {
                StringBuilder sbQuery = new StringBuilder();

                db = DBHelper.GetDatabase(objUser);
                sbQuery.Append(string.Format("select * from UserConfig where Userid='{0}' ", EscapeSql(objUser.UserName)));

                DbCommand dbcmdList = db.GetSqlStringCommand(Convert.ToString(sbQuery));
                dsUserConfigDetails = db.ExecuteDataSet(dbcmdList);
            }
            finally
            {
                if (dbcmdList != null)
                {
                    dbcmdList.Dispose();
                }
            }

            return dsUserConfigDetails.Tables[0];
        }

        /// <summary>
        /// Returns report_details rows matching the current user's firm, user id and financial year
        /// together.
        /// </summary>
        public DataTable getRunDateTimeDetails()
        {
            DataSet dsgetRunDateTimeDetails = null;
            try
            {
                StringBuilder sbQuery = new StringBuilder();

                db = DBHelper.GetDatabase(objUser);
                sbQuery.Append(String.Format("select * from report_details where FirmNo='{0}' and Userid='{1}' and Yearid='{2}' ", EscapeSql(objUser.FirmNumber), EscapeSql(objUser.UserName), EscapeSql(objUser.FinancialYear)));

                DbCommand dbcmdList = db.GetSqlStringCommand(Convert.ToString(sbQuery));
                dsgetRunDateTimeDetails = db.ExecuteDataSet(dbcmdList);
            }
            finally
            {
                if (dbcmdList != null)
                {
                    dbcmdList.Dispose();
                }
            }

            return dsgetRunDateTimeDetails.Tables[0];
        }

        /// <summary>
        /// Returns the user's branch codes as text: a comma-terminated list when the mapping marks
        /// Allbranches as "F", otherwise the single brcode on the first mapping row, or an empty
        /// string when no mapping exists.
        /// </summary>
        public String getBranchMapDetails()
        {
            DataSet ds = new DataSet();
            string strBrCode = string.Empty;
            try
            {
                db = DBHelper.GetDatabase(objUser);

                string strSqlStringMapping = "";
                string strSqlStringMstr = "";

                strSqlStringMapping = "Select * from BranchAccessMapping";
                strSqlStringMapping += " where";
                strSqlStringMapping += " FirmNo='" + EscapeSql(objUser.FirmNumber) + "'";
                strSqlStringMapping += " and UserId='" + EscapeSql(objUser.UserName) + "'";

                strSqlStringMstr = "Select brcode from BranchAccessMapping";
                strSqlStringMstr += " where";
                strSqlStringMstr += " FirmNo='" + EscapeSql(objUser.FirmNumber) + "' and UserId='" + EscapeSql(objUser.UserName) + "'";

                // DBHelper.QueryCreator combines both queries into one command, and one cursor is
                // added per query; the result tables are then read by index, so query order and
                // cursor order must match.
                string[] queries = { strSqlStringMapping, strSqlStringMstr };
                string Sql = DBHelper.QueryCreator(queries);

                DbCommand dbcmdList = db.GetSqlStringCommand(Sql);

                DBHelper.AddCursor(ref dbcmdList, "cmdList");
                DBHelper.AddCursor(ref dbcmdList, "cmdList_1");

                ds = db.ExecuteDataSet(dbcmdList);

                if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first mapping row's Allbranches flag decides between the two result
                    // forms.
                    if (ds.Tables[0].Rows[0]["Allbranches"].ToString() == "F")
                    {
                        foreach (DataRow rows in ds.Tables[1].Rows)
                        {
                            // Each code is trimmed and followed by a comma. Rows "01 " and "02"
                            // give "01,02,", so callers must allow for the trailing comma.
                            strBrCode = strBrCode + rows.Field<string>("BrCode").Trim().Trim() + ",";
                        }
                    }
                    else
                        strBrCode = ds.Tables[0].Rows[0]["brcode"].ToString().Trim();
                }
            }
            finally
            {
                if (dbcmdList != null)
                    dbcmdList.Dispose();
            }
            return strBrCode;
        }

        /// <summary>
        /// Loads eight firm-level result sets in one round trip: company master, account setting,
        /// report ratios, separators, group names, user colours, distribution criteria and entry
        /// options, which appear in the returned DataSet in that order.
        /// </summary>
        public DataSet GetCompanyMastertDetails()
        {
            DataSet ds = new DataSet();
            try
            {
                db = DBHelper.GetDatabase(objUser);

                String strSqlCompanyMaster = "Select CMP_NAME,CMP_ADDR1,CMP_ADDR2,CMP_ADDR3,CMP_ADDR4,CMP_ADDR5,CMP_FADDR1,CMP_FADDR2,CMP_FADDR3,CMP_FADDR4,CMP_FADDR5,CMP_CODE,";
                strSqlCompanyMaster += "CMP_CODE,CMP_STATE,CMP_CST_NO,CMP_LST_NO,CMP_PHONE , CMP_FAX, CMP_CIN, CMP_PAN, CMP_GST_NO ";
                strSqlCompanyMaster += ",FIRM1DATEFORMAT, FIRM2DATEFORMAT, FIRM3DATEFORMAT, FIRM4DATEFORMAT, FIRM6DATEFORMAT, firmsalebilldt ";
                strSqlCompanyMaster += "From Acc_CompanyMaster";
                strSqlCompanyMaster += " where";
                strSqlCompanyMaster += " FirmNo='" + EscapeSql(objUser.FirmNumber) + "' and FinancialYear='" + EscapeSql(objUser.FinancialYear) + "'";

                String strSqlAccountSetting = "SELECT * FROM ACC_ACCOUNTSETTING";
                strSqlAccountSetting += " WHERE";
                strSqlAccountSetting += " FIRMNO = '" + EscapeSql(objUser.FirmNumber) + "'";

                String strSqlReportRatios = "SELECT * FROM REPORT_RATIOS WHERE FIRMNO = '" + EscapeSql(objUser.FirmNumber) + "'";

                // Concatenates code01 through code20 with "~" into one SEPARATOR column of 20
                // positions. Oracle treats empty text as null and skips nulls in "||", so a
                // missing code leaves an empty position between tildes.
                string strSelectSparations = "Select nvl(code01,'')||'~'||nvl(code02,'')||'~'||nvl(code03,'')||'~'||nvl(code04,'')||'~'||nvl(code05,'')||'~'||nvl(code06,'')||'~'||nvl(code07,'')||'~'||nvl(code08,'')||'~'||nvl(code09,'')||'~'||nvl(code10,'')||'~'||nvl(code11,'')||'~'||nvl(code12,'')||'~'||nvl(code13,'')||'~'||nvl(code14,'')||'~'||nvl(code15,'')||'~'||nvl(code16,'')||'~'||nvl(code17,'')||'~'||nvl(code18,'')||'~'||nvl(code19,'')||'~'||nvl(code20,'') as SEPARATOR From SEPARATORS Where FIRMNO='" + EscapeSql(objUser.FirmNumber) + "' and USERID='" + EscapeSql(objUser.UserName.Trim().ToUpper()) + "'";

                string strSqlGroupMaster = "Select gname from GroupMaster where FirmNo='" + EscapeSql(objUser.FirmNumber) + "'";

                // Each of the three RGB columns defaults to "0,0,0" when null, so COLORS always
                // has three "~"-separated parts.
                string strSelectColors = "Select nvl(RGB1,'0,0,0')||'~'||nvl(RGB2,'0,0,0')||'~'||nvl(RGB3,'0,0,0') as COLORS From FIRM_USERCOLORS Where FIRMNO='" + EscapeSql(objUser.FirmNumber) + "' and USERNAME='" + EscapeSql(objUser.UserName.Trim().ToUpper()) + "'";

                string strSelectDistriCriteria = "Select RECORDID as DISTCRITERIA";
                strSelectDistriCriteria += " From FIRM_DISTRICRITERIA";
                strSelectDistriCriteria += " Where";
                // Unlike the separator and colour queries, this filter uses the user name without
                // trimming or upper-casing.
                strSelectDistriCriteria += " FIRMNO='" + EscapeSql(objUser.FirmNumber) + "' and USERID='" + EscapeSql(objUser.UserName) + "'";

                string strSelectEntryOptions = "Select * From FIRM_ENTRYOPTIONS";

                // The array order sets the table order in the returned DataSet; there must be one
                // AddCursor call below for each entry.
                string[] queries = { strSqlCompanyMaster, strSqlAccountSetting, strSqlReportRatios, strSelectSparations, strSqlGroupMaster, strSelectColors, strSelectDistriCriteria, strSelectEntryOptions };

                string Sql = DBHelper.QueryCreator(queries);
                DbCommand dbcmdList = db.GetSqlStringCommand(Sql);
                DBHelper.AddCursor(ref dbcmdList, "cmdList");
                DBHelper.AddCursor(ref dbcmdList, "cmdList_1");
                DBHelper.AddCursor(ref dbcmdList, "cmdList_2");
                DBHelper.AddCursor(ref dbcmdList, "cmdList_3");
                DBHelper.AddCursor(ref dbcmdList, "cmdList_4");
                DBHelper.AddCursor(ref dbcmdList, "cmdList_5");
                DBHelper.AddCursor(ref dbcmdList, "cmdList_6");
                DBHelper.AddCursor(ref dbcmdList, "cmdList_7");

                ds = db.ExecuteDataSet(dbcmdList);
            }
            finally
            {
                if (dbcmdList != null) dbcmdList.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Returns Userfile rows for the given user id, adding the FirmNos condition only when a
        /// non-blank firm number is supplied.
        /// </summary>
        public DataTable GetUserDetails(string cUserID, string cFirmNumber)
        {
            DataSet ds = null;

            try
            {
                StringBuilder sbQuery = new StringBuilder();

                db = DBHelper.GetDatabase(objUser);
                sbQuery.Append("select * from Userfile");
                sbQuery.Append(" where");
                sbQuery.AppendFormat(" Userid='{0}' ", EscapeSql(cUserID));

                if (!string.IsNullOrWhiteSpace(cFirmNumber))
                {
                    sbQuery.AppendFormat(" and FirmNos='{0}' ", EscapeSql(cFirmNumber));

                }
                DbCommand dbcmdList = db.GetSqlStringCommand(Convert.ToString(sbQuery));
                ds = db.ExecuteDataSet(dbcmdList);
            }
            finally
            {
                if (dbcmdList != null) dbcmdList.Dispose();
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// Stores an OTP for the user and reports the outcome as text instead of throwing. It
        /// returns "SUCCESSFUL" when at least one row changed, an empty string when no row matched,
        /// and "Failure : " plus the message on any exception.
        /// </summary>
        public String UpdateOTP(string cUserID, string cFirmNumber, string cOTP)
        {
            String strRetMsg = string.Empty;

            try
            {
                StringBuilder sbQuery = new StringBuilder();

                db = DBHelper.GetDatabase(objUser);

                sbQuery.Append("UPDATE UserFile");

                sbQuery.AppendFormat(" SET OTP='{0}' WHERE", EscapeSql(cOTP));

                sbQuery.AppendFormat(" Userid='{0}' ", EscapeSql(cUserID));

                // A blank firm number drops the firm condition, so the OTP is set on every
                // Userfile row with that user id.
                if (!string.IsNullOrWhiteSpace(cFirmNumber))
                    sbQuery.AppendFormat(" and FirmNos='{0}' ", EscapeSql(cFirmNumber));

                DbCommand dbcmdList = db.GetSqlStringCommand(Convert.ToString(sbQuery));

                int cUpdate = db.ExecuteNonQuery(dbcmdList);

                if (cUpdate > 0)
                {
                    strRetMsg = "SUCCESSFUL";
                }
            }
            catch (Exception e)
            {
                strRetMsg = "Failure : " + e.Message;
            }
            finally
            {
                if (dbcmdList != null) dbcmdList.Dispose();
            }
            return strRetMsg;
        }

        /// <summary>
        /// Reads the trimmed OptionValue for the current user and option name from MiscOptions.
        /// Exceptions from the query are swallowed, leaving ds null.
        /// </summary>
        public DataTable GetFormDefaultParam(string cOptionName, int nReportCode)
        {
            DataSet ds = null;

            try
            {
                StringBuilder sbQuery = new StringBuilder();

                db = DBHelper.GetDatabase(objUser);
                sbQuery.AppendFormat("select trim(OptionValue) as OptionValue from MiscOptions where UserId='{0}' and OptionField='{1}' ", EscapeSql(objUser.UserName), EscapeSql(cOptionName));

                DbCommand dbcmdList = db.GetSqlStringCommand(Convert.ToString(sbQuery));

                ds = db.ExecuteDataSet(dbcmdList);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (dbcmdList != null)
                {
                    dbcmdList.Dispose();
                }
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. it's
        /// becomes it''s. Null is returned unchanged, and concatenation then turns it into an empty
        /// literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
