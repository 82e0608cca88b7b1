/*
 * Part of dalLDClassLibrary that fetches master and setup data, looks up traded dates, runs a CDSL
 * export, executes raw SQL and checks roles. Most methods follow one pattern. They run their work
 * on the instance's m_DALInitconnection, often through a new Ldcommon.ldclasslibrary, then copy
 * its gcErrormessage into lcErrormessage and throw when that text signals an error. In a finally
 * block they pass m_DALInitconnection to DBConnection.Kill, so this runs on every exit, failures
 * included. CallCdslExport works against a separate Database built from PShareApi settings in the
 * application configuration.
 */
namespace DAL
{
    using Ldcommon;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Oracle.ManagedDataAccess.Client;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.Common;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices.ComTypes;
    using Model;

    public partial class dalLDClassLibrary : DalDispose
    {
        /// <summary>
        /// Passes every filter argument straight to getBranchmaster along with the shared
        /// connection. The library object is disposed before the connection is killed.
        /// </summary>
        public DataTable GetBranchMaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            DataTable table = null;
            Ldcommon.ldclasslibrary library = new Ldcommon.ldclasslibrary();
            try
            {
                table = new DataTable();
                table = library.getBranchmaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcBackend, this.m_DALInitconnection);
                // The library reports failure only through gcErrormessage, so it is checked here
                // and turned into an exception.
                this.lcErrormessage = this.m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(this.lcErrormessage))
                {
                    throw new Exception(this.lcErrormessage);
                }
                return table;
            }
            finally
            {
                library.Dispose();
                library = null;
                DBConnection.Kill(this.m_DALInitconnection);
            }
        }

        public DataTable GetProductMaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            DataTable table = null;
            Ldcommon.ldclasslibrary library = new Ldcommon.ldclasslibrary();
            try
            {
                table = new DataTable();
                table = library.getProductmaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, this.m_DALInitconnection);
                this.lcErrormessage = this.m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(this.lcErrormessage))
                {
                    throw new Exception(this.lcErrormessage);
                }
                return table;
            }
            finally
            {
                library.Dispose();
                library = null;
                DBConnection.Kill(this.m_DALInitconnection);
            }
        }

        /// <summary>
        /// Unlike the readers above, success here means gcErrormessage starts with "OK". A message
        /// shorter than two characters makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public DataTable getsetupparameters(int tnDatasessionid, int tnAngleselection)
        {
            DataTable table = null;
            try
            {
                table = this.m_DALInitconnection.getsetupparameters(tnDatasessionid, tnAngleselection);
                this.lcErrormessage = this.m_DALInitconnection.gcErrormessage;
                if (this.lcErrormessage.Substring(0, 2) != "OK")
                {
                    throw new Exception(this.lcErrormessage);
                }
                return table;
            }
            finally
            {
                DBConnection.Kill(this.m_DALInitconnection);
            }
        }

        /// <summary>
        /// Returns, as text, the first cell of a one-row query on GETLASTTRADEDDATEFCN, called with
        /// the firm number, the date and the day count.
        /// </summary>
        public string LastTradedDate(DateTime date, int NoofDays)
        {
            DataTable table = null;

            try
            {
                // The Oracle function of the older copy (dalLDClassLibrary.cs): this piece's block
                // began with GCBaseFunctions.Ld_Declare, a text no file shows.
                string LcSqlStr = "SELECT GETLASTTRADEDDATEFCN ('" + Convert.ToString(this.m_CurrUserObj.FirmNumber).Replace("'", "''") + "', DATE '" + date.ToString("yyyy-MM-dd") + "', " + NoofDays + ") FROM DUAL";
                // The date goes in as an ANSI DATE literal in yyyy-MM-dd form, which does not
                // depend on culture. NoofDays goes in as plain digits, and the firm number has its
                // quotes doubled.
                table = this.m_DALInitconnection.Ld_Datatable(LcSqlStr);
                this.lcErrormessage = this.m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(this.lcErrormessage))
                {
                    throw new Exception(ODBCError.ErrorList(this.lcErrormessage + " "));
                }
                return table.Rows[0][0].ToString();
            }
            finally
            {
                DBConnection.Kill(this.m_DALInitconnection);
            }
        }
        /// <summary>
        /// Calls getBenmaster with the given angle and the fixed values 0, "1" and three empty
        /// strings. Like getsetupparameters, it requires gcErrormessage to start with "OK".
        /// </summary>
        public DataTable getBenMaster(int tnAngleselection = 1)
        {

            DataTable table = new DataTable();
            try
            {
                Ldcommon.ldclasslibrary library = new Ldcommon.ldclasslibrary();
                table = library.getBenmaster(tnAngleselection, 0, "1", "", "", "", m_DALInitconnection);
                string errorMessage = m_DALInitconnection.gcErrormessage;
                if (errorMessage.Substring(0, 2) != "OK")
                {
                    throw new Exception(errorMessage);
                }
            }
            finally
            {
                DBConnection.Kill(m_DALInitconnection);
            }
            return table;
        }

        /// <summary>
        /// Forwards the filters to getClientbankdetails on the shared connection and returns its
        /// table.
        /// </summary>
        public DataTable getClientBankDetails(int tnAngleselection, int tnDatasessionid, string tcDbfAlias, string tcMainString, string tcSubString)
        {
            DataTable table = null;
            try
            {
                Ldcommon.ldclasslibrary library = new Ldcommon.ldclasslibrary();
                table = library.getClientbankdetails(tnAngleselection, tnDatasessionid, tcDbfAlias, tcMainString, tcSubString, this.m_DALInitconnection);
                this.lcErrormessage = this.m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(this.lcErrormessage))
                {
                    throw new Exception(this.lcErrormessage);
                }
                return table;
            }
            finally
            {
                DBConnection.Kill(this.m_DALInitconnection);
            }
        }

        /// <summary>
        /// Returns true when the setting is missing, empty or whitespace, so true means not
        /// configured; CallCdslExport reads it that way.
        /// </summary>
        public bool ConfigAppSetting(string Params)
        {
            if (ConfigurationManager.AppSettings[Params] == null || string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings[Params]))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Params is read by index: [1] a file path, [2] a number parsed with Convert.ToInt16, [3]
        /// the Filename value, [4] the sRes value and [5] text appended to the import call. The
        /// list therefore needs at least six entries. Returns an empty string on success. When the
        /// file exists, Params[1] is rewritten to the bare file name, and the caller sees that
        /// change through the list.
        /// </summary>
        public string CallCdslExport(List<string> Params)
        {
            // If any of the four PShareApi settings is unset, the export stops before any database
            // work.
            if(ConfigAppSetting("PShareApiPrtFolder") || ConfigAppSetting("PShareApiUserName") || ConfigAppSetting("PShareApiPassword") || ConfigAppSetting("PShareApiDataString"))
            throw new Exception("Please configure initconnect.xml with path of export details as <add key=\"PShareApiPrtFolder\" value=\"\"/> <add key=\"PShareApiUserName\" value=\"\"/> <add key=\"PShareApiPassword\" value=\"\"/> <add key=\"PShareApiDataString\" value=\"\"/>");

            string lspFilename = string.Empty;
            OracleTransaction oraTransaction = null;

            try
            {
                string strdtdownloaddate = string.Empty;
                int Seq = 1;
                string Query = string.Empty;

                Query = DBHelper.QueryCreator("begin Ld_ImportROI(:CUR1,:CUR2); end; ", ":POA_COMPANY_KEY_DIR " + Params[5]);

                // A separate modUser carries the configured user name, password and data string,
                // so GetDatabase connects with those instead of the current user's.
                modUser up = new modUser();
                up.UserName = bllBase.WebConfigVal(m_CurrUserObj, "PShareApiUserName");
                up.Password = bllBase.WebConfigVal(m_CurrUserObj, "PShareApiPassword");
                up.DataString = bllBase.WebConfigVal(m_CurrUserObj, "PShareApiDataString");


                Database database = DBConnection.GetDatabase(up);
                DbCommand SqlCmd = null;
                SqlCmd = database.GetSqlStringCommand(Query);
                DBHelper.AddCursor(ref SqlCmd, "CUR1");
                DBHelper.AddCursor(ref SqlCmd, "CUR2");

                DataSet ds = database.ExecuteDataSet(SqlCmd);

                // The first cursor supplies the value later passed as lspFilename and the second
                // the sequence number. Each keeps its default (empty text, 1) when its table has
                // no rows.
                if (ds != null && ds.Tables[0]!=null && ds.Tables[0].Rows.Count>0)
                    strdtdownloaddate = ds.Tables[0].Rows[0][0].ToString();
                if (ds != null && ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                    Seq = Convert.ToInt16(ds.Tables[1].Rows[0][0].ToString());

                if (File.Exists(Params[1]))
                {
                    // File.Copy does not overwrite, so a file of the same name already in the
                    // folder makes this throw, and the catch below logs it.
                    File.Copy(Params[1], Path.Combine(bllBase.WebConfigVal(m_CurrUserObj, "PShareApiPrtFolder"), Path.GetFileName(Params[1])));
                    Params[1] = Path.GetFileName(Params[1]);
                }

                SqlCmd = database.GetStoredProcCommand("Ld_RoiExcel_Sp");
                database.AddOutParameter(SqlCmd, "GcErrorMessage", DbType.AnsiString, 5000);
                database.AddOutParameter(SqlCmd, "Seqno", DbType.Int32, 5000);
                database.AddInParameter(SqlCmd, "Seq", DbType.Int16, Seq);
                database.AddInParameter(SqlCmd, "Path", DbType.String, string.Empty);
                database.AddInParameter(SqlCmd, "Filename", DbType.String, Params[3]);
                database.AddInParameter(SqlCmd, "File_Name", DbType.String, Params[1]);
                database.AddInParameter(SqlCmd, "Usercode", DbType.String, m_CurrUserObj.UserName);
                database.AddInParameter(SqlCmd, "Dtdownloaddate", DbType.String, DateTime.Today.ToString("dd/MM/yyyy"));
                database.AddInParameter(SqlCmd, "Exportdate", DbType.String, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                database.AddInParameter(SqlCmd, "lspFilename", DbType.String, strdtdownloaddate);
                database.AddInParameter(SqlCmd, "seqno", DbType.Int16, Convert.ToInt16(Params[2]));
                database.AddInParameter(SqlCmd, "lsp_status", DbType.String, "");
                database.AddInParameter(SqlCmd, "lsp_desc", DbType.String, "");
                database.AddInParameter(SqlCmd, "lsn_remarks_no", DbType.Int16, 0);
                database.AddInParameter(SqlCmd, "sRes", DbType.String, Params[4]);
                database.AddInParameter(SqlCmd, "lspRemarks", DbType.String, "");
                database.AddInParameter(SqlCmd, "lsn_reject_remarks_no", DbType.Int16, 0);
                database.AddInParameter(SqlCmd, "lspRejectRemarks", DbType.String, "");

                // DbType has no cursor member, so the two ref-cursor outputs are added on the
                // OracleCommand itself. The cast requires the Database to hand out Oracle
                // commands.
                OracleParameter p1 = ((OracleCommand)SqlCmd).Parameters.Add("Err1", OracleDbType.RefCursor, ParameterDirection.Output);
                OracleParameter p2 = ((OracleCommand)SqlCmd).Parameters.Add("Err2", OracleDbType.RefCursor, ParameterDirection.Output);
                ds = database.ExecuteDataSet(SqlCmd);
                // The procedure returns its message in GcErrorMessage and a sequence number in
                // Seqno. A Seqno below 1 counts as failure, and the message becomes the exception
                // text.
                lspFilename = Convert.ToString(database.GetParameterValue(SqlCmd, "GcErrorMessage"));
                int Seqno = Convert.ToInt32(database.GetParameterValue(SqlCmd, "Seqno"));
                if (Seqno < 1)
                    throw new Exception(lspFilename);

            }
            catch (Exception ex)
            {
                // Every failure is appended to CDSLExportError.txt with its stack trace before
                // being rethrown. The rethrown text is the ErrorHelper message when it recognises
                // one, and the original message otherwise.
                bllBase.FileWrite("CDSLExportError.txt", ex.Message + Environment.NewLine + ex.StackTrace);
                if (oraTransaction != null && oraTransaction.Connection != null)
                    oraTransaction.Rollback();
                string error = string.Empty;
                if (ErrorHelper.HasError(ex.Message, out error))
                    throw new Exception(error);
                else
                    throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(this.m_DALInitconnection);
            }
            return "";
        }
        /// <summary>
        /// Same as LastTradedDate, except GETNEXTTRADEDDATEFCN takes only the date and the day
        /// count.
        /// </summary>
        public string NextTradedDate(DateTime date, int NoofDays)
        {
            DataTable table = null;
            try
            {
                // The Oracle function of the older copy (dalLDClassLibrary.cs), as LastTradedDate.
                table = this.m_DALInitconnection.Ld_Datatable("SELECT GETNEXTTRADEDDATEFCN (DATE '" + date.ToString("yyyy-MM-dd") + "', " + NoofDays + ") FROM DUAL");
                this.lcErrormessage = this.m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(this.lcErrormessage))
                {
                    throw new Exception(ODBCError.ErrorList(this.lcErrormessage + " "));
                }
                return table.Rows[0][0].ToString();
            }
            finally
            {
                DBConnection.Kill(this.m_DALInitconnection);
            }
        }

        /// <summary>
        /// Runs lcSql as given on a Database from DBHelper and returns the affected-row count.
        /// m_DALInitconnection does not run the statement but is still killed afterwards.
        /// </summary>
        public int UpdateRecord(string lcSql)
        {
            try
            {
                Database databse = DBHelper.GetDatabase(this.m_CurrUserObj);
                DbCommand SqlCmd = databse.GetSqlStringCommand(lcSql);
                return databse.ExecuteNonQuery(SqlCmd);
            }
            finally
            {
                DBConnection.Kill(this.m_DALInitconnection);
            }
        }

        /// <summary>
        /// Runs lcSqlstring in a transaction on gcConn, commits, and returns the affected-row
        /// count; gcConn must already be open for BeginTransaction. On failure a new exception
        /// carrying only the message is thrown, so the original stack trace is not kept.
        /// </summary>
        public int OraExecute(string lcSqlstring)
        {
            int Result = 0;
            try
            {
                OracleTransaction oraTransaction = null;
                oraTransaction = this.m_DALInitconnection.gcConn.BeginTransaction();
                OracleCommand cmd = new OracleCommand();
                cmd = new OracleCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Connection = this.m_DALInitconnection.gcConn;
                cmd.Transaction = oraTransaction;
                cmd.CommandText = lcSqlstring;
                Result = cmd.ExecuteNonQuery();
                oraTransaction.Commit();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(this.m_DALInitconnection);
            }
            return Result;
        }

        /// <summary>
        /// Calls Ld_Updatedeleteposting in a transaction on gcConn; any exception is swallowed.
        /// </summary>
        private void OraExecute()
        {
            try
            {
                OracleTransaction oraTransaction = null;
                oraTransaction = this.m_DALInitconnection.gcConn.BeginTransaction();
                OracleCommand cmd = new OracleCommand();
                cmd = new OracleCommand();
                (cmd).CommandType = System.Data.CommandType.Text;
                cmd.Connection = this.m_DALInitconnection.gcConn;
                cmd.Transaction = oraTransaction;
                (cmd).CommandText = "BEGIN ";
                (cmd).CommandText += "Ld_Updatedeleteposting(:lctemp3,:lsperror); ";
                cmd.Parameters.Add("lctemp3", "abc");
                OracleParameter lsperror = cmd.Parameters.Add("lsperror", "COMMIT;END;");
                int Result = (cmd).ExecuteNonQuery();

                oraTransaction.Commit();
            }
            catch (Exception)
            {
            }
            finally
            {
                DBConnection.Kill(this.m_DALInitconnection);
            }
        }

        /// <summary>
        /// Returns three flags for add, edit and delete in that order: "/roleError" means denied
        /// and an empty string means allowed. For example, AddRole "R1" with one row whose first
        /// column is "R1", and no granting row, gives {"", "/roleError", "/roleError"}.
        /// </summary>
        public string[] RolesCheck(string AddRole, string EditRole, string DeleteRole)
        {

            string Sqlstr = string.Empty;
            DataTable dt = new DataTable();
            string[] st = new string[3] { "/roleError", "/roleError", "/roleError" };
            dalLDClassLibrary libraryDAL = new dalLDClassLibrary(m_CurrUserObj);
            try
            {
                // Firm numbers "10010" and "10010_CLOUD" first run Ld_Checkviewallbuttons in a
                // PL/SQL block for the three roles and the user, then read the rows. Other firms
                // read the rows directly.
                if (m_CurrUserObj.FirmNumber == "10010" || m_CurrUserObj.FirmNumber == "10010_CLOUD")
                {
                    Sqlstr += "Begin";
                    Sqlstr += " Declare";

                    Sqlstr += " TMPLCCODE Varchar(25);";
                    Sqlstr += " BEGIN";

                    Sqlstr += $"	EXEC Ld_Checkviewallbuttons('{Convert.ToString((object)AddRole).Replace("'", "''")}','{Convert.ToString((object)EditRole).Replace("'", "''")}','{Convert.ToString((object)DeleteRole).Replace("'", "''")}','{Convert.ToString(m_CurrUserObj.UserName).Replace("'", "''")}','',TMPLCCODE);";
                    Sqlstr += " End;";
                    Sqlstr += " COMMIT;";
                    Sqlstr += " End;";
                    Sqlstr += " select user_new,p=void_flag from LIV_UMas where(void_flag = '*' or void_flag = 'P') and  user_new = '*' and User_Code = '*'";
                    dt = libraryDAL.LD_DataTable(Sqlstr, true);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        dt.TableName = "PermissionTable";
                        // The rows are also saved as PermissionTable.xml in the download folder,
                        // replacing any earlier copy.
                        dt.WriteXml(bllBase.getDownloadPath() + "PermissionTable.xml");
                        foreach (DataRow dataRow in dt.Rows)
                        {
                            // A "Y" in the first column, or "Y" or "I" in p, grants all three
                            // actions; the role matches below can then only clear flags further.
                            if (dataRow[0].ToString() == "Y" || dataRow["p"].ToString().Trim() == "Y" || dataRow["p"].ToString().Trim() == "I")
                            {
                                st[0] = "";
                                st[1] = "";
                                st[2] = "";
                            }
                            if (dataRow[0].ToString() == AddRole)
                                st[0] = "";
                            if (dataRow[0].ToString() == EditRole)
                                st[1] = "";
                            if (dataRow[0].ToString() == DeleteRole)
                                st[2] = "";
                        }
                    }
                    else
                    {
                        writeProgresFile("Query result is empty");
                    }
                }
                else
                {
                    // User_Code is matched against "*" and the three role names, each with its
                    // quotes doubled.
                    Sqlstr = string.Format("select user_new,p=void_flag from LIV_UMas where(void_flag = '*' or void_flag = 'P') and  user_new = '*' and User_Code in ('*','{0}','{1}','{2}')", Convert.ToString((object)AddRole).Replace("'", "''"), Convert.ToString((object)EditRole).Replace("'", "''"), Convert.ToString((object)DeleteRole).Replace("'", "''"));
                    dt = libraryDAL.LD_DataTable(Sqlstr, true);
                    foreach (DataRow dataRow in dt.Rows)
                    {
                        if (dataRow[0].ToString() == "Y")
                        {
                            st[0] = "";
                            st[1] = "";
                            st[2] = "";
                        }
                        if (dataRow[0].ToString() == AddRole)
                            st[0] = "";
                        if (dataRow[0].ToString() == EditRole)
                            st[1] = "";
                        if (dataRow[0].ToString() == DeleteRole)
                            st[2] = "";
                    }
                }
                return st;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The helper instance created at the start is disposed on every exit.
                libraryDAL.Dispose();
                libraryDAL = null;
            }
        }

        /// <summary>
        /// Appends line to the _CheckViewAll.txt file named after bllBase.getFileName() in the
        /// download folder, creating the file when it is absent.
        /// </summary>
        public void writeProgresFile(string line)
        {
            string fileName = bllBase.getFileName() + "_CheckViewAll.txt";
            string strPath = bllBase.getDownloadPath() + fileName.ToString().Trim();
            StreamWriter sw = new StreamWriter(strPath, true);
            try
            {
                sw.WriteLine(line);
            }
            finally
            {
                if (sw != null) ((IDisposable)sw).Dispose();
            }
        }

    }
}
