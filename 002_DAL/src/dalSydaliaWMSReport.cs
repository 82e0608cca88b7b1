/*
 * Produces a WMS report by running the Oracle procedure PGCUST_WS_CUST_PROCESS, fetching the
 * success, error and ledger text files it names, and renaming them locally with a caller-supplied
 * stamp. It can also recreate a database scheduler job that runs a report package. The constructor
 * prepares the shared LD connection holder and the Enterprise Library database for the current
 * user, and both public methods rely on that state. SpJavelineexport reinitialises the connection
 * before each file download and kills it in its finally block. SetJob issues its commands directly
 * on LD.gcConn.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using DAL;
using Model;
using Ldcommon;
using System.Reflection;
namespace DAL
{
    public class dalSydaliaWMSReport : DalDispose
    {

       /// <summary>
       /// Set in the constructor; SpJavelineexport replaces it with DBConnection.GetDatabase before
       /// building its command.
       /// </summary>
       private Database database;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser _currentuserobj;
        /// <summary>
        /// Connection and error-message holder shared with DBConnection and the file transfer. Its
        /// gcErrormessage is read after each download to judge the outcome.
        /// </summary>
        ldclasslibrary LD = null;
        
        #region WMS
        /// <summary>
        /// Rebuilt from scratch on every SpJavelineexport call, so no parameters carry over between
        /// runs.
        /// </summary>
        DbCommand dbProcess_EODWMS_Process = null;
        
        public dalSydaliaWMSReport(modUser currUser)
        {
            LD = new ldclasslibrary();
            CurrUserObj = currUser;
            string tcErrText = DBConnection.Initconnection(currUser, LD);

            database = DBHelper.GetDatabase(CurrUserObj);
        }

        private modUser CurrUserObj
        {
            get { return _currentuserobj; }
            set { _currentuserobj = value; }
        }
        
        public string DirPath()
        {
            return "Direction";
        }
        /// <summary>
        /// Wraps the first column of the first row of dt in a GetDirPath. Indexing Rows[0] throws
        /// if dt has no rows.
        /// </summary>
        private GetDirPath FetchDirPath(DataTable dt)
        {

            GetDirPath idrForDirPath = new GetDirPath()
            {
                DirPath = dt.Rows[0][0].ToString()
            };

            return idrForDirPath;
        }

        /// <summary>
        /// Returns the procedure's status text, or a fixed download-error message. The out paths
        /// receive the final dated local names. lcDataSet stays null unless the status starts with
        /// "Suc".
        /// </summary>
        public string SpJavelineexport(ModSydaliaWmsReport ModWMCReport, string DateTimeStamp, out string tcwmssuccessfile, out string tcwmserrorfile, out string tcwmsledgerfile, out DataTable lcDataSet, GetDirPath tcOutputlocation)
        {
            bllBase.WriteLog("Call", "Sydalia WMS Report ");
            tcwmssuccessfile = string.Empty;
            tcwmserrorfile = string.Empty;
            tcwmsledgerfile = string.Empty;
            lcDataSet = null;
            String tcdirname;
            int intermediate = 0; //In Intermediate mode
            int modifieddate = 0; //In Modified mode
            int activeclients = 0;
            int wmsflag = 0;
            int bankwmsflag = 0;
            string c2or3none = string.Empty;
            
            DateTime? startdate;
            startdate = null;
            DateTime? enddate;
            enddate = null;
            string tcErrorFormPLSql = string.Empty;
            string TcErrText = string.Empty;
            string sErr = string.Empty;
            string sErr2 = string.Empty;
         
            try
            {
                // The GUID names are what the procedure is told to write and what gets downloaded.
                // The DateTimeStamp names are the local targets after the move; for example, a
                // stamp S1 gives WS_EXECUTED_S1.TXT.
                string file_guid1 = System.Guid.NewGuid().ToString();

                string success_gen_file = "WS_EXECUTED_" + file_guid1 + ".TXT";
                string error_gen_file = "WS_ERROR_" + file_guid1 + ".TXT";
                string ledger_gen_file = "WS_LEDGER_" + file_guid1 + ".TXT";

                string success_gen_file_Date = "WS_EXECUTED_" + DateTimeStamp + ".TXT";
                string error_gen_file_Date = "WS_ERROR_" + DateTimeStamp + ".TXT";
                string ledger_gen_file_Date = "WS_LEDGER_" + DateTimeStamp + ".TXT";

                DataSet ds = new DataSet();


                intermediate = ModWMCReport.INENTIREDATE;
                modifieddate = ModWMCReport.INMODIFIEDDATE;
                // Only the exact string "1" yields 1; null or any other value yields 0. The same
                // applies to the two flags below.
                activeclients = Convert.ToInt32(ModWMCReport.INACTIVECLIENTS == "1" ? 1 : 0);
                wmsflag = Convert.ToInt32(ModWMCReport.INWMSFLAG == "1" ? 1 : 0);
                bankwmsflag = Convert.ToInt32(ModWMCReport.INBANKWMSFLAG == "1" ? 1 : 0);
                
                // When both flags are equal (1/1 or 0/0), the dates come from the model. With
                // intermediate 1 and modified 0, they are explicitly null. The remaining case, 0
                // and 1, also leaves them null from their initial values.
                if (intermediate == 1 & modifieddate == 1)
                {

                    startdate = ModWMCReport.IDSTARTDATE; 
                    enddate = ModWMCReport.IDENDDATE; 
                }
              
                else if (intermediate == 0 & modifieddate == 0)
                {
                    startdate = ModWMCReport.IDSTARTDATE; 
                    enddate = ModWMCReport.IDENDDATE; 
                }
                else if (intermediate == 1 & modifieddate == 0)
                {
                    startdate = null;
                    enddate = null;
                }

                // The literal "Select" is sent as an empty string; any other value passes through
                // unchanged.
                if (ModWMCReport.IC2OR3INONE == "Select")
                {
                   c2or3none = string.Empty;
                }
                else
                {
                    c2or3none = ModWMCReport.IC2OR3INONE;
                }
                var jobType = ModWMCReport.ICSCHEDULER;

                // Concatenated with file names without a separator, so the returned path must
                // already end with one for the local paths to land inside the folder.
                tcdirname = bllBase.getDownloadPath();

                tcwmssuccessfile = tcdirname + success_gen_file_Date;
                tcwmserrorfile = tcdirname + error_gen_file_Date;
                tcwmsledgerfile = tcdirname + ledger_gen_file_Date;


                database = DBConnection.GetDatabase(CurrUserObj);

                dbProcess_EODWMS_Process = database.GetStoredProcCommand("PGCUST_WS_CUST_PROCESS");
                // Despite its name, PCREFCURSOR is an output string of up to 500 characters that
                // carries the procedure's status text, read after execution.
                database.AddOutParameter(dbProcess_EODWMS_Process, "PCREFCURSOR", DbType.AnsiString, 500);
                database.AddInParameter(dbProcess_EODWMS_Process, "PCENTITY", DbType.String, CurrUserObj.FirmNumber.Trim());

                database.AddInParameter(dbProcess_EODWMS_Process, "PCFINYEAR", DbType.String, CurrUserObj.FinancialYear);

                database.AddInParameter(dbProcess_EODWMS_Process, "PIINTERMSG", DbType.Int32, intermediate);
                database.AddInParameter(dbProcess_EODWMS_Process, "PIMODIFIED", DbType.Int32, modifieddate);
                database.AddInParameter(dbProcess_EODWMS_Process, "PIACTIVECLI", DbType.Int32, activeclients);
                database.AddInParameter(dbProcess_EODWMS_Process, "PIWMSFLG", DbType.Int32, wmsflag);
                database.AddInParameter(dbProcess_EODWMS_Process, "PIBANKWMSFLG", DbType.Int32, bankwmsflag);
                database.AddInParameter(dbProcess_EODWMS_Process, "PIC2OR3NONE", DbType.String, c2or3none);
                database.AddInParameter(dbProcess_EODWMS_Process, "PDSTARTDATE", DbType.DateTime, startdate);
                database.AddInParameter(dbProcess_EODWMS_Process, "PDENDDATE", DbType.DateTime, enddate); database.AddInParameter(dbProcess_EODWMS_Process, "PDLEDGERDATE", DbType.DateTime, ModWMCReport.IDLEDGERDATE);
                database.AddInParameter(dbProcess_EODWMS_Process, "PPWMSSUCCESS", DbType.String, success_gen_file);
                database.AddInParameter(dbProcess_EODWMS_Process, "PPWMSERRFILE", DbType.String, error_gen_file);
                database.AddInParameter(dbProcess_EODWMS_Process, "PPWMSLEGDR", DbType.String, ledger_gen_file);
                database.AddInParameter(dbProcess_EODWMS_Process, "PPWMSOUTFILE", DbType.String, tcOutputlocation.DirPath);
                database.AddInParameter(dbProcess_EODWMS_Process, "PCSCHEDULER", DbType.String, jobType);
                ((Oracle.ManagedDataAccess.Client.OracleCommand)dbProcess_EODWMS_Process).Parameters.Add("PCOUTCURSOR", Oracle.ManagedDataAccess.Client.OracleDbType.RefCursor, ParameterDirection.Output);

                ds = database.ExecuteDataSet(dbProcess_EODWMS_Process);
                tcErrorFormPLSql = Convert.ToString(database.GetParameterValue(dbProcess_EODWMS_Process, "PCREFCURSOR"));

                // Substring(0, 3) throws when the status is shorter than three characters,
                // including empty. That exception leaves the method, with the connection still
                // killed in finally.
                if (tcErrorFormPLSql.Substring(0, 3) == "Suc")
                {
                    lcDataSet = ds.Tables[0];

                    // Each download is preceded by a fresh Initconnection. Its result is read from
                    // LD.gcErrormessage rather than from the transfer call itself.
                    TcErrText = DBConnection.Initconnection(CurrUserObj, LD);

                    bllBase.WriteLog("Call", "Sydalia WMS Report Success File " + success_gen_file);

                    ftpservertransfer.WebRequestput.Serverfiledownload("", success_gen_file, "", tcdirname + success_gen_file, LD);
                    TcErrText = LD.gcErrormessage;

                    bllBase.WriteLog("Call", "Sydalia WMS Report Success File Error " + TcErrText);

                    // Any message that ErrorHelper.HasError flags aborts the export before the
                    // rename. A message that passes must still start with "Suc" for the final
                    // check to return the procedure status.
                    if (ErrorHelper.HasError(TcErrText)) throw new Exception(TcErrText);

                    // The rename runs only when the download produced the file. File.Move throws
                    // if the dated target already exists, as after a second run with the same
                    // DateTimeStamp.
                    FileInfo f = new FileInfo(tcdirname + success_gen_file);
                    if (f.Exists)
                    {
                        bllBase.WriteLog("Call", "Sydalia WMS Report Move File " + tcdirname + success_gen_file + "To" + tcwmssuccessfile);

                        System.IO.File.Move(tcdirname + success_gen_file, tcwmssuccessfile);

                        bllBase.WriteLog("Call", "Sydalia WMS Report Move File Completed " + tcdirname + success_gen_file + "To" + tcwmssuccessfile);

                    }

                    sErr = DBConnection.Initconnection(CurrUserObj, LD);

                    ftpservertransfer.WebRequestput.Serverfiledownload("", error_gen_file, "", tcdirname + error_gen_file, LD);
                    sErr = LD.gcErrormessage;
                    // Same pattern as the success file: a flagged error aborts before the rename,
                    // and any later files are not fetched.
                    if (ErrorHelper.HasError(sErr)) throw new Exception(sErr);

                    FileInfo f1 = new FileInfo(tcdirname + error_gen_file);
                    if (f1.Exists)
                    {
                        System.IO.File.Move(tcdirname + error_gen_file, tcwmserrorfile);

                    }

                    sErr2 = DBConnection.Initconnection(CurrUserObj, LD);

                    ftpservertransfer.WebRequestput.Serverfiledownload("", ledger_gen_file, "", tcdirname + ledger_gen_file, LD);
                    sErr2 = LD.gcErrormessage;
                    // The ledger download is last, so a failure here leaves the success and error
                    // files already renamed.
                    if (ErrorHelper.HasError(sErr2)) throw new Exception(sErr2);

                    FileInfo f2 = new FileInfo(tcdirname + ledger_gen_file);
                    if (f2.Exists)
                    {
                        System.IO.File.Move(tcdirname + ledger_gen_file, tcwmsledgerfile);
                    }

                    //Option executed
                    string VarModDesc = "EXECUTED";
                    short VarModNo = 5555;
                    // Option history is written under STWMREP with number 5555, only after all
                    // three files are handled without a flagged error.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("STWMREP", VarModDesc, VarModNo, "", "", "", 0, true);
                }

                // The procedure status is returned when the procedure fails or when all three
                // downloads report "Suc". Otherwise a fixed message is returned.
                if (tcErrorFormPLSql.Substring(0, 3) != "Suc" || (TcErrText.StartsWith("Suc") & sErr.StartsWith("Suc") & sErr2.StartsWith("Suc")))
                {
                    // On procedure failure, the status text itself is the result, and no files are
                    // fetched.
                    return tcErrorFormPLSql;
                }
                else
                {
                    // Reached when every download passed HasError, but at least one message does
                    // not start with "Suc".
                    return "Error in downloading the Files";
                }
            }

            finally
            {
                // Runs whether the method returns or throws, so the connection opened for the last
                // download is released in either case.
                DBConnection.Kill(LD);
            }

        }

        /// <summary>
        /// Looks for a scheduler job named JobName in the current user's schema, drops it if
        /// found and creates it anew. Returns null on success, or an error message with the method
        /// name on failure.
        /// </summary>
        public string SetJob(ModSydaliaWmsReport ModWMCReport, string JobName, out string FileName)
        {
            string ParameterFileName = null;
            FileName = string.Empty;
            string SetJobSql = "";
            Oracle.ManagedDataAccess.Client.OracleCommand cmdSetJobSql = null;
            try
            {
                // Only jobs owned by the connected schema are considered, matched by exact name
                // through a bind variable.
                string rawQuery = "SELECT JOB_NAME FROM ALL_SCHEDULER_JOBS WHERE OWNER = USER AND JOB_NAME = :JOBNAME";
                cmdSetJobSql = new Oracle.ManagedDataAccess.Client.OracleCommand(rawQuery, this.LD.gcConn);
                cmdSetJobSql.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("JOBNAME", JobName));
                Oracle.ManagedDataAccess.Client.OracleDataReader lcfromquery = cmdSetJobSql.ExecuteReader();
                if (lcfromquery.HasRows)
                {
                    SetJobSql = "BEGIN ";
                    // Dropping first lets CREATE_JOB reuse the name; creating a job whose name
                    // already exists would fail.
                    SetJobSql = SetJobSql + "DBMS_SCHEDULER.DROP_JOB(:JOBNAME); ";
                    SetJobSql += "END;";
                    cmdSetJobSql = new Oracle.ManagedDataAccess.Client.OracleCommand(SetJobSql, this.LD.gcConn);
                    cmdSetJobSql.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("JOBNAME", JobName));
                    int i = cmdSetJobSql.ExecuteNonQuery();
                }
                SetJobSql = "BEGIN ";
                SetJobSql += "DBMS_SCHEDULER.CREATE_JOB (";
                SetJobSql = SetJobSql + "'" + JobName + "',";
                // The job runs an anonymous block that calls PKGWMSUPLOAD.PRGSTCIWMSJAVELINEREPORT
                // with local CLOB variables. It starts at SYSDATE and is enabled at creation, so
                // it is scheduled to run right away.
                SetJobSql += " JOB_TYPE	=> 'PLSQL_BLOCK',	JOB_ACTION => 'DECLARE ErrorOut VARCHAR2(2000); v_clob CLOB; v_filename clob; BEGIN PKGWMSUPLOAD.PRGSTCIWMSJAVELINEREPORT(v_clob, v_filename); end; ', START_DATE	=> SYSDATE, NEVER_EXPIRE	=> FALSE,	ENABLED	=> TRUE ); END;";
                cmdSetJobSql = new Oracle.ManagedDataAccess.Client.OracleCommand(SetJobSql, this.LD.gcConn);
                cmdSetJobSql.ExecuteNonQuery();

                //Option executed
                string VarModDesc = "Job Execution";
                short VarModNo = 5555;
                // Logged under the same STWMREP key and number as the export, but with a different
                // description.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("STWMREP", VarModDesc, VarModNo, "", "", "", 0, true);
                return null;
            }
            catch (Exception exp)
            {
                // Any failure in the lookup, drop, create or logging lands here; for example, a
                // failed create yields "Error in execution : <message> sub : SetJob".
                return "Error in execution : " + exp.Message + " sub : " + MethodBase.GetCurrentMethod().Name;
            }
        }
        #endregion
    }
}
