/*
 * Reads and updates a borrowed-fund table for the current firm and date, lists investor groups and
 * investor codes, and runs database procedures that produce export result messages and file names.
 * It also imports response files, uploads a file and records or looks up response file names. The
 * constructor sets up two data paths from the current user: moDatabase for Enterprise Library
 * commands and lclass for raw Oracle commands on lclass.gcConn, plus the firm number and error
 * message read after several calls. The two export-procedure methods catch exceptions and return
 * the message, or null on success. The other methods let exceptions escape, and several end by
 * passing lclass to DBConnection.Kill.
 */
using ftpservertransfer;
using System;
using System.Data;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using Ldcommon;
using Pritalixbank;



namespace DAL
{
    public partial class dalExportToPMS
    {
        /// <summary>
        /// Enterprise Library database for the current user. It serves the text queries and
        /// stored-procedure calls, while the insert and update methods go through lclass.gcConn
        /// instead.
        /// </summary>
        private Database moDatabase;
        /// <summary>
        /// Per-instance helper built in the constructor and handed to DBConnection, the import
        /// helper and the uploader. Methods read gcConn, gcFirmnumber and gcErrormessage from it.
        /// </summary>
        private ldclasslibrary lclass = null;
        private modUser moCurrUserObj;
        /// <summary>
        /// CurrUserObj must be assigned first, because both DBHelper.GetDatabase and
        /// DBConnection.Initconnection read it to build this instance's two data paths.
        /// </summary>
        public dalExportToPMS(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            lclass = new ldclasslibrary();
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
            string dbconn = DBConnection.Initconnection(CurrUserObj, lclass, "");
        }
        public modUser CurrUserObj
        {
            set { moCurrUserObj = value; }
            get { return moCurrUserObj; }
        }

        /// <summary>
        /// Doubles every single quote so a value stays inside one quoted SQL literal, for example
        /// O'Neil becomes O''Neil. A null value becomes an empty literal.
        /// </summary>
        private static string EscapeSql(string tcValue)
        {
            return tcValue == null ? string.Empty : tcValue.Replace("'", "''");
        }

        /// <summary>
        /// Logs the call through OptionHistory, then selects all FIN013C rows for the current firm
        /// on the given day. It has no catch, so query errors reach the caller after the command is
        /// disposed.
        /// </summary>
        public DataTable GetBorrowedFund(DateTime tdTranDate)
        {
            DataSet lods = new DataSet();
            DbCommand loCmd = null;
            string lsstr = string.Empty;
            try
            {

                int lnTranMode = 2784;
                string lsProgramName = "FIN013C";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("log", lsProgramName, lnTranMode, "Exec", "", "");

                lsstr = "Select* from FIN013C a";
                lsstr = lsstr + " where a.firmnumber='" + EscapeSql(CurrUserObj.FirmNumber) + "' ";
                // The date is written as dd/MM/yyyy and parsed back with the matching mask, so day
                // 5 of month 3 is sent as 05/03 followed by the four-digit year. Any time of day
                // on tdTranDate is dropped.
                lsstr = lsstr + " and a.trandate=to_date('" + tdTranDate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')";
                loCmd = moDatabase.GetSqlStringCommand(lsstr);
                DBHelper.AddCursor(ref loCmd, DBParameters.PMS_REFCUR);
                lods = moDatabase.ExecuteDataSet(loCmd);
            }
            finally
            {
                if (loCmd != null) loCmd.Dispose();
            }
            // Only the first table is returned, so this relies on the query having produced at
            // least one table.
            return lods.Tables[0];
        }

        /// <summary>
        /// Returns group codes together with the firm's investor codes in one result. Group rows
        /// are not filtered by firm; investor rows are.
        /// </summary>
        public DataSet SelectInvestorGroup()
        {
            DataSet lods = new DataSet();
            DbCommand loCmd = null;
            StringBuilder loSql = new StringBuilder();
            try
            {

                loSql.Append("SELECT INVESTORGROUPCODE, INVESTORGROUPCODE CCODE FROM INVESTORGROUP\n");
                loSql.Append("UNION ALL\n");
                // In investor rows the first column wraps the code in single quotes through
                // CHR(39), while CCODE keeps it bare. For example, code ABC appears as 'ABC' and
                // ABC.
                loSql.Append("SELECT CHR(39)||INVESTORCODE||CHR(39) INVESTORGROUPCODE, INVESTORCODE CCODE FROM INVESTORMASTER WHERE FIRMNUMBER = '" + EscapeSql(CurrUserObj.FirmNumber) + "'");

                loCmd = moDatabase.GetSqlStringCommand(loSql.ToString());
                DBHelper.AddCursor(ref loCmd, DBParameters.PMS_REFCUR);
                lods = moDatabase.ExecuteDataSet(loCmd);
            }
            finally
            {
                if (loCmd != null)
                {
                    loCmd.Dispose();
                }
            }
            return lods;
        }

      

        /// <summary>
        /// Returns null on success or the exception message on failure. ocResult and ocFilename
        /// come from the procedure's output parameters and stay empty if the call fails before they
        /// are read.
        /// </summary>
        public string UpExportToPMS(string InvestorGroup, string Exchange, string Segment, string FromDate, string ToDate,
                                    out string ocResult, out string ocFilename)
        {


            string lcError = null;
            ocResult  = ocFilename = string.Empty;
            
            DbCommand loCmd = null;
            try
            {

                int lnTranMode = 2181;
                string lsProgramName = "FIN013A";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("log", lsProgramName, lnTranMode, "Exec", "", "");


                string lcPackage = "";
                // N selects PRO_FIN013N and D selects PRO_FIN013D. Any other value, including null
                // or lowercase letters, falls through to PRO_FIN013C.
                if (Segment == "N")
                {
                    lcPackage = "PKG_FIN013.PRO_FIN013N";

                }
                else if (Segment == "D")
                    lcPackage = "PKG_FIN013.PRO_FIN013D";


                
                
                else
                    lcPackage = "PKG_FIN013.PRO_FIN013C";
                
                
                
                loCmd = moDatabase.GetStoredProcCommand(lcPackage);
                moDatabase.AddInParameter(loCmd, DBParameters.FIRMNUMBER, DbType.String, CurrUserObj.FirmNumber);
                moDatabase.AddInParameter(loCmd, "INVESTORGROUP", DbType.String, InvestorGroup);
                moDatabase.AddInParameter(loCmd, "EXCHANGE", DbType.String, Exchange);
                moDatabase.AddInParameter(loCmd, "SEGMENT", DbType.String, Segment);



                // Only the D procedure receives the date range, passed on as the caller's strings.
                // For the other segments FromDate and ToDate are ignored.
                if (Segment == "D")
                {
                    moDatabase.AddInParameter(loCmd, "FROM_DATE", DbType.String, FromDate);
                    moDatabase.AddInParameter(loCmd, "TO_DATE", DbType.String, ToDate);
                   
                }


                moDatabase.AddOutParameter(loCmd, "oc_result", DbType.String, 500);
                moDatabase.AddOutParameter(loCmd, "oc_file", DbType.String, 500);
                moDatabase.ExecuteNonQuery(loCmd);

               // Convert.ToString turns a DBNull output into an empty string, so callers see an
               // empty string rather than null when the procedure leaves a value unset.
               ocResult= Convert.ToString(moDatabase.GetParameterValue(loCmd, "oc_result"));
               ocFilename = Convert.ToString(moDatabase.GetParameterValue(loCmd, "oc_file"));

                // The result and file name are written through WriteToErrorLog on every successful
                // run, not only on errors.
                lclass.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, "oc_result",ocResult,"",ocFilename,"");

            }
            catch (Exception loException)
            {
                // Exceptions stop here, and their message becomes the return value in place of
                // null.
                lcError = loException.Message;
            }
            finally
            {
                if (loCmd != null) loCmd.Dispose();
            }
            return lcError;

        }



        /// <summary>
        /// Same contract as UpExportToPMS: null on success or the exception message on failure. It
        /// adds the user's financial year and returns one result text and two file names.
        /// </summary>
        public string UpExportFinacle(string Exchange, string TranDate,string ExpTranDate,string tcIgnoreOwnClient,string tcIgnoreExpiry,  out string ocResult, out string ocFilename1, out string ocFilename2)
        {


            string lcError = null;
            ocResult = ocFilename1= ocFilename2= string.Empty;

            DbCommand loCmd = null;
            try
            {
                string lcPackage = "PKG_INDUSHIGBOND.PRO_ALTALOR_SECURITY";
                loCmd = moDatabase.GetStoredProcCommand(lcPackage);
                moDatabase.AddInParameter(loCmd, DBParameters.COMPANY_CODE, DbType.String, CurrUserObj.FirmNumber);
                moDatabase.AddInParameter(loCmd, DBParameters.FIN_CODE, DbType.String, CurrUserObj.FinancialYear);
                moDatabase.AddInParameter(loCmd, "EXCHANGE", DbType.String, Exchange);
                moDatabase.AddInParameter(loCmd, "TRANDATE", DbType.String, TranDate);
                moDatabase.AddOutParameter(loCmd, "oc_result", DbType.String, 500);
                moDatabase.AddOutParameter(loCmd, "oc_file1", DbType.String, 500);
                moDatabase.AddOutParameter(loCmd, "oc_file2", DbType.String, 500);
                moDatabase.AddInParameter(loCmd, "tcIgnoreOwnClient", DbType.String, tcIgnoreOwnClient);

                moDatabase.AddInParameter(loCmd, "tcExpiryDate", DbType.String, ExpTranDate);
                moDatabase.AddInParameter(loCmd, "tcIgnoreExpiry", DbType.String, tcIgnoreExpiry);


                // Logs the package, exchange and trade date before execution, so the entry exists
                // even if the call then fails.
                lclass.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, "",
                    "Exec " + lcPackage + "','" + Exchange + "','" + TranDate, lclass.gcFirmnumber, "", "");
                
                int lnI = moDatabase.ExecuteNonQuery(loCmd);

                ocResult = Convert.ToString(moDatabase.GetParameterValue(loCmd, "oc_result"));
                ocFilename1 = Convert.ToString(moDatabase.GetParameterValue(loCmd, "oc_file1"));
                ocFilename2 = Convert.ToString(moDatabase.GetParameterValue(loCmd, "oc_file2"));

                // Only ocFilename1 goes into the log; ocFilename2 is returned but not logged.
                lclass.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, "oc_result", ocResult, "", ocFilename1, "");

            }
            catch (Exception loException)
            {
                lcError = loException.Message;
            }
            finally
            {
                if (loCmd != null) loCmd.Dispose();
            }
            return lcError;

        }

        /// <summary>
        /// Calls the companion file procedure with the same inputs as UpExportFinacle. It reads
        /// four cursors into the returned DataSet instead of file names, and it throws on failure
        /// rather than returning an error string.
        /// </summary>
        public DataSet UpGetFinacle(string Exchange, string TranDate, string ExpTranDate, string tcIgnoreOwnClient, string tcIgnoreExpiry, out string ocResult)
        {


           

            ocResult = string.Empty;
            string lcErrorMessage = string.Empty;
            DbCommand loCmd = null;
            try
            {
                DataSet loDs = new DataSet();
                string lcPackage = "PKG_INDUSHIGBOND.PRO_ALTALOR_SECURITY_FILE";
                loCmd = moDatabase.GetStoredProcCommand(lcPackage);
                moDatabase.AddInParameter(loCmd, DBParameters.COMPANY_CODE, DbType.String, CurrUserObj.FirmNumber);
                moDatabase.AddInParameter(loCmd, DBParameters.FIN_CODE, DbType.String, CurrUserObj.FinancialYear);
                moDatabase.AddInParameter(loCmd, "EXCHANGE", DbType.String, Exchange);
                moDatabase.AddInParameter(loCmd, "TRANDATE", DbType.String, TranDate);
                DBHelper.AddCursor(ref loCmd, "oc_polien");
                DBHelper.AddCursor(ref loCmd, "oc_debitfile");
                DBHelper.AddCursor(ref loCmd, "oc_creditfile");
                DBHelper.AddCursor(ref loCmd, "oc_difffile");
                
                moDatabase.AddOutParameter(loCmd, "oc_result", DbType.String, 500);
                moDatabase.AddInParameter(loCmd, "tcIgnoreOwnClient", DbType.String, tcIgnoreOwnClient);

                moDatabase.AddInParameter(loCmd, "tcExpiryDate", DbType.String, ExpTranDate);
                moDatabase.AddInParameter(loCmd, "tcIgnoreExpiry", DbType.String, tcIgnoreExpiry);


                lclass.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, "",
                    "Exec " + lcPackage + "','" + Exchange + "','" + TranDate, lclass.gcFirmnumber, "", "");
                loDs = moDatabase.ExecuteDataSet(loCmd);
                ocResult = Convert.ToString(moDatabase.GetParameterValue(loCmd, "oc_result"));
                lcErrorMessage = lclass.gcErrormessage;
                // After the procedure runs, a message left in lclass.gcErrormessage is turned into
                // an exception, so the DataSet is returned only when no such error is present.
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);
                return loDs;
            }
            catch (Exception loException)
            {
                // Rethrows as a plain Exception carrying only the message, so the original
                // exception type and stack trace do not reach the caller.
                throw new Exception(loException.Message);
            }
        }




        /// <summary>
        /// Parsing of the debit and credit response files is delegated to PritaLix with the shared
        /// lclass. The error message it leaves in lclass decides between returning the DataSet and
        /// throwing.
        /// </summary>
        public DataSet ImportFinacleResponce(string tcDebitfile, string tcCreditfile, string tcRecSeriescode, string tcPayseriescode, string tcExchange)
        {


            DataSet loDs = new DataSet();
            try
            {
                PritaLix loInd = new PritaLix();
                loDs = loInd.ImportPritalixbankresponse(lclass, tcDebitfile, tcCreditfile, tcRecSeriescode,tcPayseriescode,
                    tcExchange);

                string lcErrorMessage = lclass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);
                return loDs;

            }
            finally
            {
                // Runs on both success and failure, so lclass goes through DBConnection.Kill
                // before any exception reaches the caller.
                DBConnection.Kill(lclass);
            }

        }

        /// <summary>
        /// Uploads the file to the fixed server folder under its bare name. It returns "Y" whenever
        /// the upload call returns without throwing, and exceptions pass through after the finally
        /// block.
        /// </summary>
        public string Filecopy(string tcfilename, string tcJustfilename)
        {
          
            try
            {
                WebRequestput.Serverfileupload("", tcfilename, "/DMS_DOCS/INDUSAPIFILE/" + tcJustfilename, lclass);
                return "Y";

            }
            finally
            {
                DBConnection.Kill(lclass);

            }
        }
        
        
        
        
        
        /// <summary>
        /// With tbInsert true it inserts a row for today and returns "Y". With tbInsert false it
        /// returns the stored FILENAME of today's outgoing (I_O='O') row for that name, or an empty
        /// string when no row matches.
        /// </summary>
        public string InsertFinrespfilerecord(string tcFilename,bool tbInsert)
        {
            
            string lcSql = string.Empty;
            string lcfile = string.Empty;
           
            DataTable loDataTable = new DataTable();
            if (tbInsert == true)
            {
                Oracle.ManagedDataAccess.Client.OracleCommand oraCommand = lclass.gcConn.CreateCommand();
                Oracle.ManagedDataAccess.Client.OracleTransaction oraTransaction = null;
                oraTransaction = lclass.gcConn.BeginTransaction();
                oraCommand.Transaction = oraTransaction;

                oraCommand.CommandText = " INSERT INTO FINRESPFILERECORD(TRANDATE, RECORDDATE, FIRMNUMBER, FILENAME)";
                // SYSDATE is turned to text in the session's default format and parsed back with
                // DD/MM/YYYY to drop the time. The lookup below uses the same expression, so
                // inserts and lookups compare the same day value.
                oraCommand.CommandText += " SELECT TO_DATE(TO_CHAR(SYSDATE),'DD/MM/YYYY'),";
                oraCommand.CommandText += "SYSDATE,";
                // The name is stored wrapped in single quotes, so a.txt is saved as 'a.txt'. The
                // lookup wraps its argument the same way, and the value it returns keeps the
                // quotes.
                oraCommand.CommandText = oraCommand.CommandText + " '" + EscapeSql(lclass.gcFirmnumber) + "',CHR(39) ||'" + EscapeSql(tcFilename) + "'||CHR(39) FROM DUAL";
                oraCommand.CommandType = CommandType.Text;
                oraCommand.BindByName = true;
                oraCommand.ArrayBindCount = 1;
                oraCommand.ExecuteNonQuery();

                oraTransaction.Commit();
                lcfile = "Y";
            }
            else
            {
                lcSql = "select* from FINRESPFILERECORD where  I_O='O' and TRANDATE=TO_DATE(TO_CHAR(SYSDATE),'DD/MM/YYYY')";
                lcSql = lcSql + " and  FILENAME=CHR(39) || '" + EscapeSql(tcFilename) + "'|| CHR(39)";

                lclass.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSql, lclass.gcConn);
                int itest = lclass.moDataadapter.Fill(loDataTable);
                // Only the first matching row is used when several exist.
                if (loDataTable.Rows.Count > 0)
                {
                    lcfile = Convert.ToString(loDataTable.Rows[0]["FILENAME"]);

                    

                }


            }

            // Both branches end with this check, so an error text already left in lclass makes the
            // method throw even after a committed insert.
            string lcErrorMessage = lclass.gcErrormessage;
            if (ErrorHelper.HasError(lcErrorMessage))
                throw new Exception(lcErrorMessage);

            return lcfile;
        }

        /// <summary>
        /// Logs the call, sets SETTAMOUNT for the current firm and date inside a transaction,
        /// commits and returns "Y". On failure it rolls back and throws.
        /// </summary>
        public string UpdateBorrowedFund(double tnBorrowFund, DateTime tdTranDate)

        {

            int lnTranMode = 2784;
            string lsProgramName = "FIN013B";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("log", lsProgramName, lnTranMode, "Exec", "", "");

            Oracle.ManagedDataAccess.Client.OracleCommand oraCommand = lclass.gcConn.CreateCommand();
            Oracle.ManagedDataAccess.Client.OracleTransaction oraTransaction = null;
            string lcReturnValue = string.Empty;
            try
            {
                string lsql = string.Empty;
                DataTable ldt = new DataTable();
                oraTransaction = lclass.gcConn.BeginTransaction();
                oraCommand.Transaction = oraTransaction;
                oraCommand.CommandText = "UPDATE FIN013C SET SETTAMOUNT = ";
                // The amount goes into the SQL text through double's default string conversion
                // rather than through a bound parameter.
                oraCommand.CommandText = oraCommand.CommandText + tnBorrowFund;
                oraCommand.CommandText += " WHERE ";
                oraCommand.CommandText = oraCommand.CommandText + " FIRMNUMBER ='" + EscapeSql(CurrUserObj.FirmNumber) + "' ";
                oraCommand.CommandText = oraCommand.CommandText + " AND TRANDATE=TO_DATE('" + tdTranDate.ToString("dd/MM/yyyy") + "','dd/mm/yyyy')" ;
                oraCommand.CommandType = CommandType.Text;
                oraCommand.BindByName = true;
                oraCommand.ArrayBindCount = 1;
                // The affected-row count is not checked, so when no row matches the firm and date
                // nothing changes and "Y" is still returned.
                int lnI = oraCommand.ExecuteNonQuery();

                oraTransaction.Commit();
                lcReturnValue = "Y";
                string lcErrorMessage = lclass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);
                return lcReturnValue;

            }
            catch (Exception ex)
            {
                oraTransaction.Rollback();
                lcReturnValue = "Error in Insert : " + ex.Message;
                // ORA-00001 is Oracle's unique-constraint violation. That case is reported with a
                // fixed message, and every other error is rethrown with its own message.
                if (ex.Message.StartsWith("ORA-00001"))
                {
                    throw new Exception("Given Investor Already Exists");
                }
                else
                {
                    throw new Exception(ex.Message);
                }
            }
            finally
            {

                // Runs whether the update succeeded or threw, handing lclass to DBConnection.Kill
                // before control returns.
                DBConnection.Kill(lclass);
            }
        }
    }
}
