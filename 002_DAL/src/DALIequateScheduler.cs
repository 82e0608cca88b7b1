/*
 * Runs a scheduler's database jobs for one logged-in user: building a stock export, loading
 * exchange margin, SPAN and scrip-master files, and keeping job, FTP and job-log rows in Oracle
 * tables. Most methods follow the same path. They upload the local input files through
 * ftpservertransfer, check loginDBConnection.gcErrormessage after each call, and then run a CMVL2
 * stored procedure or a SQL statement. Each method ends by calling DBConnection.Kill on the shared
 * loginDBConnection in its finally block, so every public call is self-contained and nothing has
 * to be called first once the object exists. Failures surface either as thrown exceptions or as
 * returned message strings, depending on the method.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Ldcommon;
using System.Data.Common;



#endregion

namespace DAL
{
    public partial class DALIequateScheduler : DalDispose
    {

        #region Local Variables

        /// <summary>
        /// Enterprise Library database handle. Each procedure-running method assigns it again
        /// before use, so no value carries over between calls.
        /// </summary>
        Database sqlDB;
        /// <summary>
        /// Scratch holder for the latest gcErrormessage read from loginDBConnection. Methods
        /// overwrite it after every upload or query and test it with ErrorHelper.HasError.
        /// </summary>
        string lcErrString;
        /// <summary>
        /// Shared connection helper passed to uploads, queries and procedures. Its gcErrormessage
        /// is the channel through which those calls report failure, and every method releases it
        /// with DBConnection.Kill when it finishes.
        /// </summary>
        ldclasslibrary loginDBConnection = null;
        /// <summary>
        /// The logged-in user. It supplies the firm number, financial year and connection
        /// credentials, and it stays null when the parameterless constructor is used.
        /// </summary>
        Model.modUser logindetails = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the helper and initialises its connection from the given user. Any method that
        /// reads logindetails needs this constructor, because the other one leaves logindetails
        /// null.
        /// </summary>
        public DALIequateScheduler(Model.modUser currUser)
        {
            loginDBConnection = new ldclasslibrary();
            logindetails = currUser;
            DBConnection.Initconnection(currUser, loginDBConnection, "");
        }

        /// <summary>
        /// Creates only the connection helper and sets no user. Methods that build connection
        /// strings or firm filters from logindetails can't be called on an instance made this way.
        /// </summary>
        public DALIequateScheduler()
        {
            loginDBConnection = new ldclasslibrary();
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Runs the stock export through Stockfileacrossctcl.stockfile.Stockfile and returns the
        /// first table it fills by ref. Most arguments are forwarded unchanged. A few fixed values
        /// are added: schedule 1, exposure type 9, and zero for the background, data-filter, Bofa,
        /// mtfmf and GST flags. Progress lines go to the LightningLog file before and after the
        /// export.
        /// </summary>
        public DataTable getIequateScheduler(


            string tcDatacriteria,
            string tcFirmfilter,
            DateTime tdPoadate,
            string tcStockfile,
            string tcPoafile,
            string tcFilepath,
            string tcFirmnumber,
            string tcFinancialyear,
            string tcExportdatafor,
            int tnPoaSeperateFile,
            int tnTodelben,
            int tnPoaseperatefile,
            int tnIgnoresales,
            int tnVarmargin,
            double tnCreditforsalehaircut,
            string tcVersioncontrol,
            int tnBranchsort,
            int tnEntirestock,
            int tnExternalpoa,
            int tnDeducttodayqty,
            int tnStocklogic,
            int tnCfshaircut,
            int tnActiveclients,
            int tnNricfs,
            int tnHasindicator,
            int tnNriclearstocks,
            int tnIgnorePoabenefitflag,
            int tnIgnoreprovider,
            int tnPersonalhaircut,
            int tnIncludemarginstock,
            int tnIscollateral,
            int tnCostaverageprice,
            int tnIgnoreSebimtfmarginstock,
            int tnStockbifurcation,
            string tcOssalesfile,
            int tnGlobalaverageprice,
            int tnPortfolioprice,
            int tnPoabankseperatefile,
            double tnPoabankhaircut,
            int tnClearstocksfornonpoa,
            int tnAboveage,
            int tnVaratcfhaircut,
            int tnPledgeinvocation,
            string tcExchangeoperation,
            DateTime tdTransactiondate,
            int tnIgnoreofferforbuy,
            DateTime tdTranminusdate,
            int tnPledgenosell,
            int tnIncludenonpoa,
            int tnIgnorecusastocks,
            double tnSarsforsalehaircut,
            DateTime tdEndTransactiondate,
            int tnIncludenonpoafreestocks,
            int tnIgnoreSebimtf,
            int tnGlobalnetaverage,
            int tnOnlybencusaccount,
            int tnFastmethod,
            int tn100Percenthaircut = 0,
            int tnCollateralaspledge = 0
            )
        {

            // Filled by Stockfile through ref and returned to the caller. dtbl and ldtbl1 are also
            // passed by ref, but their contents are discarded.
            DataTable ldtbl = new DataTable();
            DataTable dtbl = new DataTable();
            // Fixed values handed to Stockfile in the lnSchedule and lnExposuretype positions; the
            // caller cannot change them.
            int lnSchedule = 1;
            int lnExposuretype = 9;


            int tnBackgorundcall = 0;


            int tnCalleddatafilter = 0;
            int tnCalleddatafilter2 = 0;
            int tnBofacall = 0;
            double treturnmtfmf = 0;
            int tngstStateaffectedgst = 0;
            string Log = string.Empty;
            DataTable ldtbl1 = new DataTable();

            // Holds the exporter that does the actual work. The finally block disposes it even
            // when Stockfile throws.
            Stockfileacrossctcl.stockfile DbCommon = new Stockfileacrossctcl.stockfile();
            try
            {
                LogMessage("Message : Export Process has started....");

                // Reinitialises the helper's connection before the export. The returned string is
                // replaced on the next line by the helper's error message.
                string loginconnection = DBConnection.Initconnection(logindetails, loginDBConnection, "");
                // The argument order must match Stockfile's signature exactly, because many
                // neighbouring parameters share the same type and a swap would still compile. The
                // literal 1 sits between ldtbl1 and lnExposuretype.
                DbCommon.Stockfile(tcDatacriteria, tcFirmfilter, tdPoadate, tcStockfile, tcPoafile, tcFilepath, tcExportdatafor, tnTodelben, tnPoaseperatefile, tnIgnoresales, tnVarmargin, tnCreditforsalehaircut, tcVersioncontrol, tnBranchsort, tnEntirestock, ref dtbl, ref ldtbl, tnExternalpoa, tnDeducttodayqty, tnStocklogic, tnCfshaircut, lnSchedule, ref ldtbl1, 1, lnExposuretype, tnActiveclients, tnNricfs, tnHasindicator, loginDBConnection, tnNriclearstocks, tnIgnorePoabenefitflag, tnIgnoreprovider, tnPersonalhaircut, tnIncludemarginstock, tnIscollateral, tnCostaverageprice, tnIgnoreSebimtfmarginstock, tnStockbifurcation, tcOssalesfile, tnGlobalaverageprice, tnPortfolioprice, tnPoabankseperatefile, tnPoabankhaircut, tnClearstocksfornonpoa, tnAboveage, tnVaratcfhaircut, tnPledgeinvocation, tcExchangeoperation, tdTransactiondate, tnIgnoreofferforbuy, tdTranminusdate, tnPledgenosell, tnIncludenonpoa, tnIgnorecusastocks, tnSarsforsalehaircut, tdEndTransactiondate, tnIncludenonpoafreestocks, tnIgnoreSebimtf, tnBackgorundcall, tnGlobalnetaverage, tnOnlybencusaccount, tnCalleddatafilter, tnFastmethod, tnCalleddatafilter2, tnBofacall, treturnmtfmf, tn100Percenthaircut, tnCollateralaspledge, tngstStateaffectedgst, ref Log);
                // The error from the export is read from the helper rather than from a return
                // value. An empty or non-error string lets the table through.
                loginconnection = loginDBConnection.gcErrormessage;

                LogMessage("Message : Export Process  has Ended....");

                if (ErrorHelper.HasError(loginconnection))
                    throw new Exception(loginconnection);
            }
            catch (Exception ex)
            {
                // Rethrows a new Exception that carries only the message, so callers see the text
                // but not the original exception type or stack.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs whether the export succeeds or fails, releasing the shared connection and
                // the exporter object.
                DBConnection.Kill(loginDBConnection);
                DbCommon.Dispose();
                DbCommon = null;
            }
           

            return ldtbl;
        }



        /// <summary>
        /// Looks up the participant code for an exchange within the user's firm. It returns an
        /// empty string when no row matches and throws when the helper reports an error.
        /// </summary>
        public string getExchangeCode(string ExchangeCode)
        {
            try
            {
                // The query is assembled from class constants, the firm number and the exchange
                // code. Only the exchange code goes through EscapeSql, which doubles any single
                // quotes so the value stays inside the quoted literal.
                string lcQry = M_LdSelectstatement + DefaultString + CFirmkey + logindetails.FirmNumber + GlobalFilter + SingleQuote + EscapeSql(ExchangeCode) + SingleQuote;
                string lcExhCode = "";

                DataTable ldtbl = loginDBConnection.Ld_Datatable(lcQry);
                if (ldtbl.Rows.Count > 0)
                {
                    // When several rows match, only the first row's PARTICIPANTCODE is used.
                    lcExhCode = ldtbl.Rows[CIntegerZero]["PARTICIPANTCODE"].ToString();
                }

                // The helper's error is checked after the lookup, so a failed query that returned
                // an empty table still throws instead of returning an empty string.
                lcErrString = loginDBConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrString))
                    throw new Exception(lcErrString);

                return lcExhCode;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
            }
        }

        public string InsertLiveData(string procname, string UserName, string Password, string DataString)
        {
            DbCommand dbCmd = default;
            string Mymsg;
            // procname is split on commas. "P1,P2" gives two parts and runs P1 and then P2. "P1"
            // gives one part. "A,B,C" gives three parts, fails the length check, and goes to the
            // else branch with the whole string "A,B,C" as the procedure name.
            string[] Param = procname.Split(',');
            // This database is opened from the given user name, password and data string rather
            // than from logindetails, so the method also works on an instance that has no user.
            sqlDB = DBConnection.GetDatabase(UserName, Password, DataString, CMDATA_SOURCE);
            try
            {
                // For a two-part name both procedures run in order, each with a 4000-character
                // output parameter. Only the second procedure's message is returned; the first
                // one's is overwritten.
                if (Param.Length == 2)
                {
                    dbCmd = sqlDB.GetStoredProcCommand(Param[0]);
                    sqlDB.AddOutParameter(dbCmd, "@po_errorcol", DbType.String, 4000);
                    sqlDB.ExecuteNonQuery(dbCmd);
                    Mymsg = sqlDB.GetParameterValue(dbCmd, "@po_errorcol") as string;

                    // A fresh command is built for the second procedure. The earlier command
                    // object is replaced and is not disposed separately.
                    dbCmd = sqlDB.GetStoredProcCommand(Param[1]);
                    sqlDB.AddOutParameter(dbCmd, "@po_errorcol", DbType.String, 4000);
                    int results = sqlDB.ExecuteNonQuery(dbCmd);
                    Mymsg = sqlDB.GetParameterValue(dbCmd, "@po_errorcol") as string;
                    return Mymsg;
                }
                else
                {
                    // Single-procedure runs write start and end markers to the LightningLog file
                    // around the call.
                    LogMessage("Execution Started For - " + procname);
                    dbCmd = sqlDB.GetStoredProcCommand(procname);
                    sqlDB.AddOutParameter(dbCmd, "@po_errorcol", DbType.String, 4000);
                    int lnRowsaffected = sqlDB.ExecuteNonQuery(dbCmd);
                    LogMessage("Execution Ended For - " + procname);
                    Mymsg = sqlDB.GetParameterValue(dbCmd, "@po_errorcol") as string;
                    return Mymsg;
                }

            }
            catch (Exception ex)
            {
                // Errors are written to the log and the message is returned as the result, so
                // callers can't tell a procedure's error text from an exception message by type
                // alone.
                LogMessage(" InsertLiveData Exception Message : " + ex.Message);
                return ex.Message;

            }
            finally
            {
                // Only the last assigned command is disposed here.
                DBConnection.Kill(loginDBConnection);
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                }
            }

        }
        /// <summary>
        /// Appends one line to the LightningLog file under the download path, with the file name
        /// taken from bllBase.getFileName. StreamWriter with append set to true creates the file
        /// when it is missing, but the LightningLog folder must already exist or the constructor
        /// throws.
        /// </summary>
        private void LogMessage(string LogString)
        {
            string lcFilepath = bllBase.getDownloadPath() + @"\LightningLog\";
            string lcFilename = bllBase.getFileName() ;
            string fullFilePath = lcFilepath + lcFilename;

            // Open the file in append mode, and append data
            using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(fullFilePath, true))
            {
                // The using block closes the file after every line, so each message is on disk
                // before the next step runs.
                outputFile.WriteLine(LogString);
            }
        }
        /// <summary>
        /// Uploads the SPAN-related input files and then runs the IEQUATE_SPAN import procedure
        /// inside a transaction on the helper's connection. It returns the procedure's trimmed
        /// error column, or an exception's message when the procedure call fails.
        /// </summary>
        public string InsertEquateSpanfiledetails(

            string filePath,
            string icImportfile,
            string futureImpfile,
            string optionImpfile,
            string spreadFile,
            string exchangeSpreadFile,
            string spanFile,

            string ExchangeCode,
            Model.GetDirPath tcOutputlocation, string segment, DateTime? dttransaction = null, int? infinalfile = null, string Option = null)
        {
            // Each non-empty file name is uploaded from filePath plus that name, for example
            // filePath "D:\in\" with "a.txt" sends "D:\in\a.txt" as "a.txt". spanFile is not
            // uploaded here; it is only passed to the procedure. These uploads sit outside the try
            // block, so an upload error is thrown to the caller rather than returned as text.
            if (!string.IsNullOrEmpty(icImportfile))
            {
                ftpservertransfer.WebRequestput.Serverfileupload("", filePath + icImportfile, icImportfile, loginDBConnection);
                lcErrString = loginDBConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrString))
                    throw new Exception(lcErrString);
            }
            if (!string.IsNullOrEmpty(futureImpfile))
            {
                ftpservertransfer.WebRequestput.Serverfileupload("", filePath + futureImpfile, futureImpfile, loginDBConnection);
                lcErrString = loginDBConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrString))
                    throw new Exception(lcErrString);
            }
            if (!string.IsNullOrEmpty(optionImpfile))
            {
                ftpservertransfer.WebRequestput.Serverfileupload("", filePath + optionImpfile, optionImpfile, loginDBConnection);
                lcErrString = loginDBConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrString))
                    throw new Exception(lcErrString);
            }
            if (!string.IsNullOrEmpty(spreadFile))
            {
                ftpservertransfer.WebRequestput.Serverfileupload("", filePath + spreadFile, spreadFile, loginDBConnection);
                lcErrString = loginDBConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrString))
                    throw new Exception(lcErrString);
            }
            if (!string.IsNullOrEmpty(exchangeSpreadFile))
            {
                ftpservertransfer.WebRequestput.Serverfileupload("", filePath + exchangeSpreadFile, exchangeSpreadFile, loginDBConnection);
                lcErrString = loginDBConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrString))
                    throw new Exception(lcErrString);
            }

            // transobj is created but not used afterwards.
            System.Text.ASCIIEncoding transobj = new System.Text.ASCIIEncoding();
            string lcMessage = null;

            try
            {
                var lnFinalFlag = logindetails.FinancialYear.Remove(4);
                string sql = string.Empty;
                OracleTransaction oTransaction = null;
                // The command is enlisted in a transaction begun on the helper's own connection,
                // gcConn, so that connection must already be open when this runs.
                oTransaction = loginDBConnection.gcConn.BeginTransaction();
                OracleCommand cmd = loginDBConnection.gcConn.CreateCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = oTransaction;
                OracleParameter laParm = null;
                // A null Option selects the basic import. Its nine inputs are the five file names,
                // the output folder, the SPAN file, the exchange and the segment, followed by the
                // 4000-character error output.
                if (Option == null)
                {
                    sql = "CMVL2.IEQUATE_SPAN.IEQUATE_IMPORT_PROCESS";
                    cmd.CommandText = sql;
                    OracleParameter oraIcparam = new OracleParameter("po_icfile", OracleDbType.Char);
                    oraIcparam.Value = icImportfile;
                    cmd.Parameters.Add(oraIcparam);
                    OracleParameter oraFutureparam = new OracleParameter("po_futfile", OracleDbType.Char);
                    oraFutureparam.Value = futureImpfile;
                    cmd.Parameters.Add(oraFutureparam);
                    OracleParameter oraOptionparam = new OracleParameter("po_optfile", OracleDbType.Char);
                    oraOptionparam.Value = optionImpfile;
                    cmd.Parameters.Add(oraOptionparam);
                    OracleParameter oraSpreador = new OracleParameter("po_spread", OracleDbType.Char);
                    oraSpreador.Value = spreadFile;
                    cmd.Parameters.Add(oraSpreador);
                    OracleParameter oraExchange = new OracleParameter("po_exspr", OracleDbType.Char);
                    oraExchange.Value = exchangeSpreadFile;
                    cmd.Parameters.Add(oraExchange);
                    OracleParameter oraOutput = new OracleParameter("pi_outputloc", OracleDbType.Char);
                    oraOutput.Value = tcOutputlocation.DirPath;
                    cmd.Parameters.Add(oraOutput);
                    OracleParameter oraSpan = new OracleParameter("pi_spanfile", OracleDbType.Char);
                    oraSpan.Value = spanFile;
                    cmd.Parameters.Add(oraSpan);
                    OracleParameter oraExch = new OracleParameter("pi_exch", OracleDbType.Char);
                    oraExch.Value = ExchangeCode;
                    cmd.Parameters.Add(oraExch);
                    OracleParameter oraSeg = new OracleParameter("pi_segment", OracleDbType.Char);
                    oraSeg.Value = segment;
                    cmd.Parameters.Add(oraSeg);
                    // The output parameter is sized to 4000 characters so the procedure can return
                    // a long message.
                    laParm = new OracleParameter("po_errorcol", OracleDbType.Char, ParameterDirection.Output);
                    laParm.Size = 4000;
                    cmd.Parameters.Add(laParm);
                }
                else if (Option == "Span")
                {
                    // The "Span" option calls the _SPAN procedure. It takes the same first eight
                    // inputs, leaves out the segment, and adds the transaction date and the
                    // final-file flag before the error output.
                    sql = "CMVL2.IEQUATE_SPAN.IEQUATE_IMPORT_PROCESS_SPAN";
                    cmd.CommandText = sql;
                    OracleParameter oraIcparam = new OracleParameter("po_icfile", OracleDbType.Char);
                    oraIcparam.Value = icImportfile;
                    cmd.Parameters.Add(oraIcparam);
                    OracleParameter oraFutureparam = new OracleParameter("po_futfile", OracleDbType.Char);
                    oraFutureparam.Value = futureImpfile;
                    cmd.Parameters.Add(oraFutureparam);
                    OracleParameter oraOptionparam = new OracleParameter("po_optfile", OracleDbType.Char);
                    oraOptionparam.Value = optionImpfile;
                    cmd.Parameters.Add(oraOptionparam);
                    OracleParameter oraSpreador = new OracleParameter("po_spread", OracleDbType.Char);
                    oraSpreador.Value = spreadFile;
                    cmd.Parameters.Add(oraSpreador);
                    OracleParameter oraExchange = new OracleParameter("po_exspr", OracleDbType.Char);
                    oraExchange.Value = exchangeSpreadFile;
                    cmd.Parameters.Add(oraExchange);
                    OracleParameter oraOutput = new OracleParameter("pi_outputloc", OracleDbType.Char);
                    oraOutput.Value = tcOutputlocation.DirPath;
                    cmd.Parameters.Add(oraOutput);
                    OracleParameter oraSpan = new OracleParameter("pi_spanfile", OracleDbType.Char);
                    oraSpan.Value = spanFile;
                    cmd.Parameters.Add(oraSpan);

                    OracleParameter exch = new OracleParameter("pi_exch", OracleDbType.Char);
                    exch.Value = ExchangeCode;
                    cmd.Parameters.Add(exch);

                    // dttransaction and infinalfile are nullable, so a caller that omits them
                    // passes null values to the procedure.
                    OracleParameter trandate = new OracleParameter("pi_trandate", OracleDbType.Date);
                    trandate.Value = dttransaction;
                    cmd.Parameters.Add(trandate);

                    OracleParameter inifinalfile = new OracleParameter("pi_infinalfile", OracleDbType.Int16);
                    inifinalfile.Value = infinalfile;
                    cmd.Parameters.Add(inifinalfile);
                    laParm = new OracleParameter("po_errorcol", OracleDbType.Char, ParameterDirection.Output);
                    laParm.Size = 4000;
                    cmd.Parameters.Add(laParm);
                }
                // The number of affected rows is not used; success is judged only from the
                // returned message.
                int result = cmd.ExecuteNonQuery();
                // Convert.ToString turns a null output into an empty string, and Trim strips the
                // blank padding that a fixed-length Char output of size 4000 can carry.
                lcMessage = Convert.ToString(laParm.Value).Trim();
                return lcMessage;
            }
            catch (Exception ex)
            {
                // Any failure from the transaction onward, including the procedure call, comes
                // back as the exception message rather than being thrown.
                return ex.Message;
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
            }
        }
        /// <summary>
        /// Uploads a BSE VaR margin file and loads it with BSE_VARMARGIN_FILES. It returns "Process
        /// Completed" on success, or the exception message on failure.
        /// </summary>
        public string InsertVarMarginBSE(
            string filePath,
            string fileName,
            string exchangeCode,
            DateTime dtTransaction,
            string outputFile)
        {
            DbCommand cmd = null;
            try
            {
                // Unlike the SPAN upload, filePath here is the full local source path, and
                // fileName is only the target name. The upload is skipped when fileName is empty,
                // but the procedure still runs with that empty name.
                if (!string.IsNullOrEmpty(fileName))
                {
                    ftpservertransfer.WebRequestput.Serverfileupload("", filePath, fileName, loginDBConnection);
                    lcErrString = loginDBConnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrString))
                        throw new Exception(lcErrString);
                }

                // The database comes from the logged-in user's credentials, so this method needs
                // the constructor that takes a user.
                sqlDB = DBConnection.GetDatabase(logindetails);
                cmd = sqlDB.GetStoredProcCommand(@"CMVL2.IEQUATE_VARMARGIN.BSE_VARMARGIN_FILES");
                sqlDB.AddInParameter(cmd, "@pi_exchangeid", DbType.String, exchangeCode);
                sqlDB.AddInParameter(cmd, "@pi_trandate", DbType.Date, dtTransaction);
                sqlDB.AddInParameter(cmd, "@pi_varmarginfile", DbType.String, fileName);
                sqlDB.AddInParameter(cmd, "@pi_outputloc", DbType.String, outputFile);
                int result = sqlDB.ExecuteNonQuery(cmd);
                // The procedure's return value and affected-row count are not checked, so reaching
                // this line means only that no exception was raised.
                return "Process Completed";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Same flow as the BSE variant, but it loads an NSE VaR margin file through
        /// NSE_VARMARGIN_FILES. Upload errors are thrown inside the try, so they also come back as
        /// the returned message.
        /// </summary>
        public string InsertVarMarginNSE(
            string filePath,
            string fileName,
            string exchangeCode,
            DateTime dtTransaction,
            string outputFile)
        {
            DbCommand cmd = null;
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    ftpservertransfer.WebRequestput.Serverfileupload("", filePath, fileName, loginDBConnection);
                    lcErrString = loginDBConnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrString))
                        throw new Exception(lcErrString);
                }

                sqlDB = DBConnection.GetDatabase(logindetails);
                cmd = sqlDB.GetStoredProcCommand(@"CMVL2.IEQUATE_VARMARGIN.NSE_VARMARGIN_FILES");
                sqlDB.AddInParameter(cmd, "@pi_exchangeid", DbType.String, exchangeCode);
                sqlDB.AddInParameter(cmd, "@pi_trandate", DbType.Date, dtTransaction);
                sqlDB.AddInParameter(cmd, "@pi_varmarginfile", DbType.String, fileName);
                sqlDB.AddInParameter(cmd, "@pi_outputloc", DbType.String, outputFile);
                int result = sqlDB.ExecuteNonQuery(cmd);
                return "Process Completed";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Uploads an MVM margin file and loads it with NSEF_MVM_FILES, using a final-file flag
        /// fixed at 0 and the segment "FF".
        /// </summary>
        public string InsertMVMMarginNSEF(
            string filePath,
            string fileName,
            string exchangeCode,
            DateTime dtTransaction,
            string outputFile)
        {
            DbCommand cmd = null;
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    ftpservertransfer.WebRequestput.Serverfileupload("", filePath, fileName, loginDBConnection);
                    lcErrString = loginDBConnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrString))
                        throw new Exception(lcErrString);
                }

                sqlDB = DBConnection.GetDatabase(logindetails);
                cmd = sqlDB.GetStoredProcCommand(@"CMVL2.IEQUATE_VARMARGIN.NSEF_MVM_FILES");
                sqlDB.AddInParameter(cmd, "@pi_exchangeid", DbType.String, exchangeCode);
                sqlDB.AddInParameter(cmd, "@pi_trandate", DbType.Date, dtTransaction);
                sqlDB.AddInParameter(cmd, "@pi_MVMmarginfile", DbType.String, fileName);
                sqlDB.AddInParameter(cmd, "@pi_outputloc", DbType.String, outputFile);
                // InsertMVMMargin calls the same procedure. The two methods differ only in these
                // last two inputs: 0 and "FF" here, against the caller's corruptfile value and "D"
                // there.
                sqlDB.AddInParameter(cmd, "@pi_infinalfile", DbType.Int16, 0);
                sqlDB.AddInParameter(cmd, "@pi_segment", DbType.String, "FF");
                int result = sqlDB.ExecuteNonQuery(cmd);
                return "Process Completed";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Uploads an MVM margin file and loads it with NSEF_MVM_FILES for segment "D", passing
        /// corruptfile through as the final-file flag.
        /// </summary>
        public string InsertMVMMargin(
            string filePath,
            string fileName,
            string exchangeCode,
            DateTime dtTransaction,
            string outputFile,
            int corruptfile)
        {
            DbCommand cmd = null;
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    ftpservertransfer.WebRequestput.Serverfileupload("", filePath, fileName, loginDBConnection);
                    lcErrString = loginDBConnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrString))
                        throw new Exception(lcErrString);
                }

                sqlDB = DBConnection.GetDatabase(logindetails);
                cmd = sqlDB.GetStoredProcCommand(@"CMVL2.IEQUATE_VARMARGIN.NSEF_MVM_FILES");
                sqlDB.AddInParameter(cmd, "@pi_exchangeid", DbType.String, exchangeCode);
                sqlDB.AddInParameter(cmd, "@pi_trandate", DbType.Date, dtTransaction);
                sqlDB.AddInParameter(cmd, "@pi_MVMmarginfile", DbType.String, fileName);
                sqlDB.AddInParameter(cmd, "@pi_outputloc", DbType.String, outputFile);
                // corruptfile is sent as Int16, so it must fit that range; a value such as 1
                // passes unchanged.
                sqlDB.AddInParameter(cmd, "@pi_infinalfile", DbType.Int16, corruptfile);
                sqlDB.AddInParameter(cmd, "@pi_segment", DbType.String, "D");
                int result = sqlDB.ExecuteNonQuery(cmd);
                return "Process Completed";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Uploads a spread-instrument file and runs the procedure chosen by Exch. NSE and NF use
        /// delete procedures with the file name and folder. BSE and BF use BSE spread procedures
        /// with extra fixed inputs. Any other Exch value only uploads and still returns "Process
        /// Completed".
        /// </summary>
        public string InsertSpreadInstrument(
            string filePath,
            string fileName,
            string DirPath, string Exch)
        {

            DbCommand cmd = null;
            string errorStr = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    ftpservertransfer.WebRequestput.Serverfileupload("", filePath, fileName, loginDBConnection);
                    lcErrString = loginDBConnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrString))
                        throw new Exception(lcErrString);
                }

                sqlDB = DBConnection.GetDatabase(logindetails);
                // String.Equals is case-sensitive here, so "nse" matches none of the branches and
                // no procedure runs.
                if (Exch.Equals("NSE") || Exch.Equals("NF"))
                {
                    // The ternary picks IEQ_SPREADINST_DELETE for NSE and the _NF variant for NF.
                    // Both take only the file name and the directory path.
                    cmd = sqlDB.GetStoredProcCommand(Exch.Equals("NSE") ? @"CMVL2.IEQUATE_VARMARGIN.IEQ_SPREADINST_DELETE" : @"CMVL2.IEQUATE_VARMARGIN.IEQ_SPREADINST_DELETE_NF");
                    sqlDB.AddInParameter(cmd, "@pi_fileName", DbType.String, fileName);
                    sqlDB.AddInParameter(cmd, "@pi_dirpath", DbType.String, DirPath);
                    int result = sqlDB.ExecuteNonQuery(cmd);
                }
                else if (Exch.Equals("BSE") || Exch.Equals("BF"))
                {
                    // SPREAD instrument - BFO                    
                    if (Exch.Equals("BSE"))
                    {
                        // BSE sends segment type 3 and BF sends segment type 2, ahead of the
                        // inputs the two share.
                        cmd = sqlDB.GetStoredProcCommand(@"CMVL2.IEQUATE_VARMARGIN.IEQ_BSE_SPREADINST");
                        sqlDB.AddInParameter(cmd, "@pi_segtype", DbType.Int32, 3);
                    }
                    else if (Exch.Equals("BF"))
                    {
                        cmd = sqlDB.GetStoredProcCommand(@"CMVL2.IEQUATE_VARMARGIN.IEQ_BSE_SPREADINST_BF");
                        sqlDB.AddInParameter(cmd, "@pi_segtype", DbType.Int32, 2);
                    }

                    sqlDB.AddInParameter(cmd, "@pi_fileName", DbType.String, fileName);
                    sqlDB.AddInParameter(cmd, "@pi_dirpath", DbType.String, DirPath);
                    // The shared BSE/BF inputs are the file name, the directory path, an
                    // inner-trade value fixed at 0 and the segment code "SPR".
                    sqlDB.AddInParameter(cmd, "@pi_inner_trd", DbType.Int32, 0);
                    sqlDB.AddInParameter(cmd, "@pi_segment", DbType.String, "SPR");
                    int result = sqlDB.ExecuteNonQuery(cmd);
                }

                // Set only when no exception occurred; the catch block replaces it with the
                // exception message, and the finally block runs before either value is returned.
                errorStr = "Process Completed";
            }
            catch (Exception ex)
            {
                errorStr = ex.Message;
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return errorStr;
        }
        /// <summary>
        /// Uploads every non-empty path in filename. When ExchID equals CNSECM, it then runs the
        /// PO93 procedure with the first two files. For any other exchange only the uploads happen,
        /// and "Process Completed" is still returned.
        /// </summary>
        public string inserNSEpo93(string[] filename, string DirPath, string ExchID, string Segment)
        {
            DbCommand cmd = null;
            string errorStr = string.Empty;
            try
            {
                // Empty or null entries are skipped, but the first upload error stops the loop
                // through the thrown exception.
                foreach (string N in filename)
                {
                    if (!string.IsNullOrEmpty(N))
                    {
                        // Removing everything up to the last backslash gives the bare file name.
                        // "C:\in\a.txt" has its last backslash at index 5, so Remove(0, 6) leaves
                        // "a.txt". A path with no backslash gives LastIndexOf of -1, so Remove(0,
                        // 0) keeps it whole.
                        ftpservertransfer.WebRequestput.Serverfileupload("", N, N.Remove(0, N.LastIndexOf(@"\") + 1), loginDBConnection);
                        lcErrString = loginDBConnection.gcErrormessage;
                        if (ErrorHelper.HasError(lcErrString))
                            throw new Exception(lcErrString);
                    }
                }
                sqlDB = DBConnection.GetDatabase(logindetails);
                // This branch reads filename[0] and filename[1], so for CNSECM the array must hold
                // at least two entries. A shorter array raises an exception that comes back as the
                // message.
                if (ExchID.Equals(CNSECM))
                {
                    cmd = sqlDB.GetStoredProcCommand(@"CMVL2.IEQUATE_VARMARGIN.IEQ_SPREADINST_DELETE_PO93");
                    sqlDB.AddInParameter(cmd, "@pi_fileName", DbType.String, filename[0].Remove(0, filename[0].LastIndexOf(@"\") + 1));
                    sqlDB.AddInParameter(cmd, "@pi_dirpath", DbType.String, DirPath);
                    sqlDB.AddInParameter(cmd, "@pi_excgid", DbType.String, ExchID);
                    // The second file is passed as pi_file_not_combine, again stripped to its bare
                    // name the same way as the first.
                    sqlDB.AddInParameter(cmd, "@pi_file_not_combine", DbType.String, filename[1].Remove(0, filename[1].LastIndexOf(@"\") + 1));
                    sqlDB.AddInParameter(cmd, "@pi_segment", DbType.String, Segment);
                    int result = sqlDB.ExecuteNonQuery(cmd);
                }
                errorStr = "Process Completed";
            }
            catch (Exception ex)
            {
                errorStr = ex.Message;
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
                DBCmdDispose(ref cmd);
            }
            return errorStr;
        }
        /// <summary>
        /// Maps an old job script name to its replacement by substring replacement. "x\lexpose.sql"
        /// becomes "x\GetExposure.sql". A name that matches none of the three scripts is returned
        /// unchanged.
        /// </summary>
        public string OldJobCheck(string NewJob)
        {
            try
            {
                // The order matters only when a name contains more than one pattern.
                // "lexposeoption.sql" does not contain "lexpose.sql", so it reaches the second
                // branch.
                if (NewJob.Contains("lexpose.sql"))
                    return NewJob = NewJob.Replace("lexpose.sql", "GetExposure.sql");
                else if (NewJob.Contains("lexposeoption.sql"))
                {
                    return NewJob = NewJob.Replace("lexposeoption.sql", "GetEOD_Options.sql");
                }

                else if (NewJob.Contains("lspan.sql"))
                    return NewJob = NewJob.Replace("lspan.sql", "Setspan_2_9.sql");
                {
                    // Reached when none of the three patterns matched.
                    return NewJob;
                }
            }
            finally
            {
                // No database work happens here, yet the shared connection is still released, as
                // in every other method.
                DBConnection.Kill(loginDBConnection);
            }
        }
        /// <summary>
        /// Builds a suffix of "SUN", "SAT", "SUNSAT" or "" for exposure jobs. For lexpose.sql or
        /// lexposeoption.sql, each web.config setting equal to CChkYes adds its day, so both set
        /// gives "SUNSAT". Any other job name returns "".
        /// </summary>
        public string InclSatSunJob(string lcJob)
        {
            string jobfor = "";
            try
            {
                // SUN is always appended before SAT, so the combined suffix is never "SATSUN".
                if ((lcJob.Contains("lexpose.sql") || lcJob.Contains("lexposeoption.sql")) && bllBase.WebConfigVal(logindetails,"DoNotCalcOnSunOption") == CChkYes)
                    jobfor += "SUN";
                if ((lcJob.Contains("lexpose.sql") || lcJob.Contains("lexposeoption.sql")) && bllBase.WebConfigVal(logindetails,"DoNotCalcOnSatOption") == CChkYes)
                    jobfor += "SAT";
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
            }
            // Returned after the finally block has released the connection.
            return jobfor;
        }

        /// <summary>
        /// The following function inserts the job to processed
            /// To be used in Job scheduler
            /// </summary>
            /// <param name="param"></param>
            /// <param name="isDelete"></param>
            /// <returns></returns>
        public string InsertJobDetails(Model.ModelIequateScheduler param, bool isDelete)
        {
            // Opens a dedicated pooled connection, removes completed rows for this job and its
            // mapped new name, and, unless isDelete is set, removes today's scheduled or failed
            // rows that match the job's parameters and timing. The result is CMessageSuccess after
            // that second delete, CMessageFailed when only completed rows were removed, and ""
            // when nothing matched and isDelete is true.
            string loginconnection = null;
            OracleCommand cmd = null;
            // The connection string is built from the user's data source and credentials plus the
            // pooling constant. The extra lifetime and timeout settings are appended so long
            // scheduler statements can finish on this separate connection.
            loginconnection = CMDATA_SOURCE + logindetails.DataString + CMUSER_ID + logindetails.UserName + CMPASSWORD + logindetails.Password + CONORAPOOLING;
            loginconnection += "; Connection Lifetime = 1024; Connection Timeout = 1024";

            OracleConnection oraConn = new OracleConnection();
            oraConn = new OracleConnection(loginconnection);
            oraConn.Open();

            string strTabExists = string.Empty;
            // Jobsql carries "lexpose.sql" plus any SUN/SAT suffix, for example
            // "lexpose.sqlSUNSAT". It is used only through the SQLRT fragments in the W,
            // AFTEREVERY and EVERY branches below.
            string Jobsql = "lexpose.sql" + InclSatSunJob(param.JobName);
            try
            {
                string qry = "";
                string jobTypeValue = null;
                // For any non-blank job name, OldJobCheck returns something non-blank, so the
                // first query form is used. The else branch is reached only for blank names.
                var NewJob = OldJobCheck(param.JobName);
                if (!string.IsNullOrWhiteSpace(NewJob))
                {
                    // Matches rows for either the given name or its renamed script, so completed
                    // runs under the old name are also removed.
                    qry = "Select * from cmcs.csbd_jobs where job= '" + EscapeSql(param.JobName) + "' OR job='" + EscapeSql(NewJob) + "'";
                }
                else
                    qry = SelectStatement + EscapeSql(param.JobName) + "'";
                // This lookup goes through dalLDClassLibrary for the current user rather than
                // oraConn.
                DataTable ldtbl = new dalLDClassLibrary(logindetails).LD_DataTable(qry, true);
                foreach (DataRow drow in ldtbl.Rows)
                {
                    // Each row's first column is used as the job name, and only rows with status
                    // SUCCESSFULLY COMPLETED are deleted.
                    qry = "DELETE FROM CMCS.CSBD_JOBS WHERE ";

                    qry = qry + " JOB = " + "'" + EscapeSql(drow[0].ToString()) + "'";
                    qry = qry + CLogicalAnd + " JOB_STATUS = " + "'SUCCESSFULLY COMPLETED'";
                    cmd = new OracleCommand(qry, oraConn);
                    int f = cmd.ExecuteNonQuery();
                    // Set for each matched row, so any completed-job cleanup leaves CMessageFailed
                    // as the result unless the next block replaces it.
                    strTabExists = CMessageFailed;
                }

                // Skipped when isDelete is true, so that flag limits the work to the completed-row
                // cleanup above.
                if (!isDelete)
                {
                    qry = "DELETE FROM CMCS.CSBD_JOBS WHERE ";
                    // Restricts the delete to rows whose schedule start falls on the current
                    // database day, with the job name quoted through EscapeSql.
                    qry += " TRUNC(schedule_start_time) = TRUNC(to_Date(sysdate,'DD-MON-RRRR '))";
                    qry = qry + " AND JOB = " + "'" + EscapeSql(param.JobName) + "'";
                    qry += " AND job_status in ('SCHEDULED','FAILED')";

                    // The check is case-sensitive on "eod". EOD jobs group the parameter test in
                    // parentheses, while other jobs also require job_param to be non-null. Both
                    // escape single quotes in param.url by doubling them.
                    if (param.JobName.Contains("eod"))
                    {
                        qry += " AND (job_status in ('SCHEDULED','FAILED') ";
                        qry = qry + "AND job_param = " + "'" + param.url.Replace("'", "''") + "')";
                        qry += " AND job_status in ('SCHEDULED','FAILED')";
                    }
                    else
                    {
                        qry += " AND job_status in ('SCHEDULED','FAILED')";
                        qry += " AND job_param IS NOT NULL";
                        qry = qry + " AND job_param = " + "'" + param.url.Replace("'", "''") + "'";
                        qry += " AND job_status in ('SCHEDULED','FAILED')";
                    }

                    // DAILY and WEEKLY are stored as the codes 'D' and 'W'. Any other jobtype is
                    // bound through :JOB_TYPE, so values such as "W", "D", "EVERY" or "AFTEREVERY"
                    // are compared as they stand.
                    if ((param.jobtype == "DAILY"))
                        qry = qry + " AND  job_type = " + "'D'";
                    else if ((param.jobtype == "WEEKLY"))
                        qry = qry + " AND  job_type = " + "'W'";
                    else
                    {
                        // Only this branch creates a bind variable. jobTypeValue remembers its
                        // value so the parameter is attached later, after the query text is
                        // complete.
                        qry = qry + " AND  job_type = :JOB_TYPE";
                        jobTypeValue = param.jobtype;
                    }

                    if (param.JobName.Contains("eod"))
                    {
                        // Start times are compared by hour, minute and AM/PM text. A start of
                        // 14:05 formats as "02", "05" and "PM", which matches Oracle's HH, MI and
                        // AM fields for the same time of day.
                        qry = qry + " AND TO_CHAR(job_start_time,'HH') = '" + param.JobStartTime.ToString("hh") + "' AND TO_CHAR(job_start_time,'MI') = '" + param.JobStartTime.ToString("mm") + "' AND TO_CHAR(job_start_time,'AM') = '" + param.JobStartTime.ToString("tt") + "'";
                    }
                    else if (param.jobtype == "W")
                    {
                        qry = qry + " AND TO_CHAR(job_start_time,'HH') = '" + param.JobStartTime.ToString("hh") + "' AND TO_CHAR(job_start_time,'MI') = '" + param.JobStartTime.ToString("mm") + "' AND TO_CHAR(job_start_time,'AM') = '" + param.JobStartTime.ToString("tt") + SQLRT + Jobsql + SQLRTE;
                    }
                    else if (param.jobtype == "AFTEREVERY")
                        qry = qry + " AND job_interval = " + param.JobInterval.ToString() + SQLRT + Jobsql + SQLRTE;
                    else if (param.jobtype == "EVERY")
                        qry = qry + " AND job_interval = " + param.JobInterval.ToString() + SQLRT + Jobsql + SQLRTE;
                    else
                        qry = qry + SQLRTE;

                    // Both branches add the same lower bound. The start date and time are rendered
                    // as "dd/MM/yyyy hh:mm:00 tt" and parsed with 'DD/MM/YYYY hh:mi:ss AM', so a
                    // 14:05 start becomes "... 02:05:00 PM".
                    if (param.jobtype == "W" || param.jobtype == "D")
                    {
                        qry = qry + " AND job_start_time >= " + string.Format("TO_DATE('{0} {1}:{2}:00 {3}', 'DD/MM/YYYY hh:mi:ss AM'", param.JobStartDate.ToString("dd/MM/yyyy"), param.JobStartTime.ToString("hh"), param.JobStartTime.ToString("mm"), param.JobStartTime.ToString("tt")) + ")";
                    }
                    else
                    {
                        qry = qry + " AND job_start_time >= " + string.Format("TO_DATE('{0} {1}:{2}:00 {3}', 'DD/MM/YYYY hh:mi:ss AM'", param.JobStartDate.ToString("dd/MM/yyyy"), param.JobStartTime.ToString("hh"), param.JobStartTime.ToString("mm"), param.JobStartTime.ToString("tt")) + ")";
                    }

                    // For a D job with no interval an upper bound is added. The end moment in
                    // param.mcJobEndDateTime is moved one day later on the caller's object before
                    // use, so a caller reusing param sees the shifted value.
                    if (param.jobtype == "D" && param.JobInterval == 0)
                    {
                        if (DateTime.Compare(param.mcJobEndDateTime, param.mcJobEndDateTime) == 0)
                            param.mcJobEndDateTime = param.mcJobEndDateTime.AddDays(1);
                        qry = qry + CLogicalAnd + " job_start_time <= " + string.Format("TO_DATE('{0} {1}:{2}:00 {3}', 'DD/MM/YYYY hh:mi:ss AM'", param.mcJobEndDateTime.ToString("dd/MM/yyyy"), param.mcJobEndDateTime.ToString("hh"), param.mcJobEndDateTime.ToString("mm"), param.mcJobEndDateTime.ToString("tt")) + ")";
                    }

                    // These filters keep rows that are missing a start date or type, and rows
                    // already deleted or completed, out of the delete.
                    qry += " AND job_start_date IS NOT NULL";
                    qry += " AND job_type IS NOT NULL";
                    qry += " AND job_status <> 'DELETED'";
                    qry = qry + CLogicalAnd + " JOB_STATUS <> " + "'SUCCESSFULLY COMPLETED'";

                    // The final statement is written out through bllBase.FileWrite before it runs,
                    // so the exact SQL is available when a delete removes too much or too little.
                    bllBase.FileWrite("IEQUATE_JOB_QUERY", qry);
                    cmd = new OracleCommand(qry, oraConn);
                    // The :JOB_TYPE parameter is added only when the statement contains that
                    // placeholder; otherwise it would have no matching bind variable.
                    if (jobTypeValue != null)
                    {
                        OracleParameter jobTypeParam = new OracleParameter("JOB_TYPE", OracleDbType.Varchar2);
                        jobTypeParam.Value = jobTypeValue;
                        cmd.Parameters.Add(jobTypeParam);
                    }
                    int t = cmd.ExecuteNonQuery();
                    // Success is reported whatever the row count, including when nothing matched.
                    strTabExists = CMessageSuccess;
                }

                return strTabExists;
            }
            catch (Exception ex)
            {
                // Errors are logged with their stack trace and returned as CErrorMessage, the
                // message and the method name, rather than thrown.
                loginDBConnection.WriteToErrorLog(ex.Message, ex.StackTrace, "", "", "", "");
                return CErrorMessage + ex.Message + "" + System.Reflection.MethodBase.GetCurrentMethod().Name;
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
                CmdDispose(ref cmd);
                // The dedicated connection is disposed after the command, whatever the outcome.
                oraConn.Dispose();
            }

        }

       
        /// <summary>
        /// Inserts or updates the job's FTP row in CMCS.CSBD_JOBS_FTP through a dedicated
        /// connection. It then updates the mail and SMS columns of every FTP row that has the same
        /// OPTIONS value. It returns COk on success or CErrorMessage plus the message on failure.
        /// </summary>
        public string InsertFTPDetailsForJob(Model.ModelIequateScheduler param)
        {
            OracleConnection oConnection = new OracleConnection();
            OracleCommand ldCmd = null;

            try
            {
                string lnCon = null;

                // Built the same way as in InsertJobDetails: the user's data source, credentials
                // and pooling constant, plus the longer lifetime and timeout.
                lnCon = CMDATA_SOURCE + logindetails.DataString + CMUSER_ID + logindetails.UserName + CMPASSWORD + logindetails.Password + CONORAPOOLING;
                lnCon += "; Connection Lifetime = 1024; Connection Timeout = 1024";

                oConnection = new OracleConnection(lnCon);

                if (oConnection.State == System.Data.ConnectionState.Closed)
                {
                    oConnection.Open();
                }

                string lcResult = CNo;

                string lQry = string.Empty;
                // The existence check uses the shared helper, not oConnection. Any matching row
                // switches the write from INSERT to UPDATE.
                lQry = "Select * from csbd_jobs_ftp where job= '" + EscapeSql(param.JobName) + "'";
                DataTable ldtbl = loginDBConnection.Ld_Datatable(lQry);
                if (ldtbl != null && ldtbl.Rows.Count > 0)
                    lcResult = "Yes";
                else
                    lcResult = CNo;

                string qry = string.Empty;
                OracleParameter sqlParam = null;
                // When a real parameter file name is given, its bytes are read from the download
                // folder. The strings "undefined" and "null" are treated as no file, because they
                // are excluded alongside blank names.
                if (!string.IsNullOrWhiteSpace(param.JobParamFileName) && param.JobParamFileName != "undefined" && param.JobParamFileName != "null" && param.JobParamFileName != "")
                {
                    param.jobParam = System.IO.File.ReadAllBytes(string.Format(@"{0}/{1}", bllBase.getDownloadPath(), param.JobParamFileName));
                }
                // With no new file, the stored JOBPARAM blob from the existing row is kept. A new
                // job, or a row with a null blob, gets null.
                if (param.jobParam == null)
                {
                    if (ldtbl != null && ldtbl.Rows.Count > 0)
                    {
                        if (ldtbl.Rows[0]["JOBPARAM"] != System.DBNull.Value)
                        {
                            param.jobParam = (byte[])ldtbl.Rows[0]["JOBPARAM"];
                        }
                        else
                            param.jobParam = null;
                    }
                    else
                        param.jobParam = null;
                }
                // With ODP.NET's default binding by position, the parameters below are added in
                // the same order as the placeholders, so the add order must follow the column
                // lists in both statements.
                if (lcResult == CNo)
                {
                    qry = "INSERT INTO CMCS.CSBD_JOBS_FTP(ISRUN,FTPDETAILS," +
                        "USERNAME,PASSWORD,STARTDATE,STARTTIME,JOB_TYPE,SCHEDULE,JOB,OPTIONS,JOBPARAM)";
                    qry += " VALUES (:ISRUN,:FTPDETAILS," +
                        ":USERNAME,:PASSWORD,:STARTDATE,:STARTTIME,:JOB_TYPE,:SCHEDULE,:NAME_BEFORE_CYCLE,:OPTIONS,:JOBPARAM)";
                }
                else
                {
                    // The UPDATE identifies the row by a quoted JOB literal instead of a bind
                    // variable, which is why NAME_BEFORE_CYCLE is bound only for the INSERT.
                    qry = "UPDATE CMCS.CSBD_JOBS_FTP SET" +
                        " ISRUN = :ISRUN," +
                        " FTPDETAILS = :FTPDETAILS," +
                        " USERNAME = :USERNAME," +
                        " PASSWORD = :PASSWORD," +
                        " STARTDATE = :STARTDATE," +
                        " STARTTIME = :STARTTIME," +
                        " JOB_TYPE = :JOB_TYPE," +
                        " SCHEDULE = :SCHEDULE," +
                        " OPTIONS = :OPTIONS," +
                        " JOBPARAM = :JOBPARAM" +
                        " WHERE JOB = '" + EscapeSql(param.JobName) + "'";
                }

                // The command runs on the dedicated connection, so the earlier lookup and this
                // write use different sessions.
                ldCmd = new OracleCommand(qry, oConnection);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Int16;
                sqlParam.ParameterName = "ISRUN";
                sqlParam.Value = param.IsRunJob;
                OracleParameter myparam = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "FTPDETAILS";
                sqlParam.Value = param.FTPLocation;
                OracleParameter myparam0 = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "USERNAME";
                sqlParam.Value = param.FTPUserName;
                OracleParameter myparam1 = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "PASSWORD";
                sqlParam.Value = param.FTPPassword;
                OracleParameter myparam2 = ldCmd.Parameters.Add(sqlParam);
                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "STARTDATE";
                // Start date and time are stored as text, for example "hh:mm:ss tt" turns 14:05
                // into "02:05:00 PM".
                sqlParam.Value = param.JobStartDate.ToString("dd/MM/yyyy");
                OracleParameter myparam3 = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "STARTTIME";
                sqlParam.Value = param.JobStartTime.ToString("hh:mm:ss tt");
                OracleParameter myparam4 = ldCmd.Parameters.Add(sqlParam);


                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "JOB_TYPE";
                sqlParam.Value = param.jobtype;
                OracleParameter myparam5 = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Int32;
                sqlParam.ParameterName = "SCHEDULE";
                sqlParam.Value = param.JobInterval;
                OracleParameter myparam6 = ldCmd.Parameters.Add(sqlParam);

                // The parameter object created here is added only for a new row. In the update
                // case it is replaced on the next assignment without being added.
                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                if (lcResult == CNo)
                {
                    sqlParam.ParameterName = "NAME_BEFORE_CYCLE";
                    sqlParam.Value = param.JobName;
                    OracleParameter myparm7 = ldCmd.Parameters.Add(sqlParam);
                }

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "OPTIONS";
                sqlParam.Value = param.OptionName;
                OracleParameter myparam8 = ldCmd.Parameters.Add(sqlParam);
                // JOBPARAM is bound as a Blob carrying the file bytes, the stored bytes or null,
                // as settled above.
                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Blob;
                sqlParam.ParameterName = "JOBPARAM";
                sqlParam.Value = param.jobParam;
                OracleParameter myparam9 = ldCmd.Parameters.Add(sqlParam);

                var result = ldCmd.ExecuteNonQuery();

                // The second statement reuses the same command with new text. It applies the mail
                // server, addresses, mobile number and send flag to every FTP row sharing this
                // OPTIONS value, not only this job's row.
                qry = string.Empty;
                qry += "UPDATE CMCS.CSBD_JOBS_FTP SET";
                qry += " CSMTPSERVER = '" + EscapeSql(param.csmtpid) + "',";
                qry += " CFROMEMAILID = '" + EscapeSql(param.cfromemailid) + "',";
                qry += " CTOEMAILID = '" + EscapeSql(param.ctoemailid) + "',";
                qry += " CMOBILENO = '" + EscapeSql(param.cmobileno) + "',";
                // A "Yes" choice is stored as "$" and anything else, including null, as "#".
                qry += " CEMAILSMSSENDON = '" + (param.cemailsmssendon == "Yes" ? "$" : "#") + "'";
                qry += " WHERE OPTIONS = '" + EscapeSql(param.OptionName) + "'";

                ldCmd.CommandText = qry;
                // The earlier bind parameters are cleared because the new text has no placeholders
                // and is built from escaped literals.
                ldCmd.Parameters.Clear();
                int rows = ldCmd.ExecuteNonQuery();

                // The affected-row count of the second update is not checked, so COk is returned
                // even when no row shares the option name.
                return COk;
            }
            catch (Exception ex)
            {
                loginDBConnection.WriteToErrorLog(ex.Message + ex.StackTrace, "", "", "", "", "");
                return CErrorMessage + ex.Message;
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
                CmdDispose(ref ldCmd);
                oConnection.Dispose();
            }

        }
        /// <summary>
        /// Writes one finished-job record to CMVLCS.CSID_JOBSLOGRPT. The end date and time come
        /// from the local clock at the moment of the call. It returns COk, or CErrorMessage plus
        /// the exception message on failure.
        /// </summary>
        public string InsertFinishedJobDetails(Model.IequateFinishJobLog param)
        {
            OracleCommand ldCmd = null;
            OracleConnection oraConn = null;
            try
            {
                string lnCon = null;

                lnCon = CMDATA_SOURCE + logindetails.DataString + CMUSER_ID + logindetails.UserName + CMPASSWORD + logindetails.Password + CONORAPOOLING;
                lnCon += "; Connection Lifetime = 1024; Connection Timeout = 1024";

                oraConn = new OracleConnection();
                oraConn = new OracleConnection(lnCon);

                if (oraConn.State == System.Data.ConnectionState.Closed)
                {
                    oraConn.Open();
                }

                OracleParameter sqlParam = null;
                // INSERT ALL with SELECT 1 FROM DUAL inserts exactly one row. FAILCOUNT and
                // SUCCESSCOUNT are always written as 0.
                string qry = "INSERT ALL INTO CMVLCS.CSID_JOBSLOGRPT( JOB,EXCHANGE,J_DESC,STARTDATE,STARTTIME," +
                             "ENDDATE,ENDTIME,FAILCOUNT,SUCCESSCOUNT,JOB_STATUS,COMMENTS,JOB_TYPE) ";
                qry += " VALUES (:JOB,:EXCHANGE,:J_DESC,:STARTDATE,:STARTTIME,:ENDDATE,:ENDTIME,0,0,:JOB_STATUS,:COMMENTS,:JOB_TYPE)" + " SELECT 1 FROM DUAL";
                // The parameters are added in placeholder order, JOB through JOB_TYPE, which
                // positional binding needs.
                ldCmd = new OracleCommand(qry, oraConn);


                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "JOB";
                sqlParam.Value = param.JobName;
                OracleParameter myparam5 = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "EXCHANGE";
                sqlParam.Value = param.Exchange;
                OracleParameter myparam8 = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "J_DESC";
                sqlParam.Value = param.FileName;
                OracleParameter myparam = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "STARTDATE";
                sqlParam.Value = param.StartDate.ToString("dd/MM/yyyy");
                OracleParameter myparam0 = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "STARTTIME";
                // StartTime is passed as given, while StartDate is formatted as "dd/MM/yyyy".
                sqlParam.Value = param.StartTime;
                OracleParameter myparam1 = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "ENDDATE";
                // End stamps use the same text formats as the start fields, for example a finish
                // at 14:05:30 is stored as "02:05:30 PM".
                sqlParam.Value = System.DateTime.Now.ToString("dd/MM/yyyy");
                OracleParameter myparam2 = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "ENDTIME";
                sqlParam.Value = System.DateTime.Now.ToString("hh:mm:ss tt");
                OracleParameter myparam3 = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "JOB_STATUS";
                sqlParam.Value = param.Status;
                OracleParameter myparam4 = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Varchar2;
                sqlParam.ParameterName = "COMMENTS";
                // Comments are padded and cut to exactly 500 characters. A 20-character remark
                // gets 480 trailing spaces, and a 600-character remark keeps only its first 500.
                sqlParam.Value = param.JobRemarks.PadRight(500).Substring(0, 500);
                OracleParameter myparam6 = ldCmd.Parameters.Add(sqlParam);

                sqlParam = new OracleParameter();
                sqlParam.OracleDbType = OracleDbType.Int32;
                sqlParam.ParameterName = "JOB_TYPE";
                // JOB_TYPE is bound as Int32 from param.jobFor, unlike the text job types used in
                // the scheduler tables.
                sqlParam.Value = param.jobFor;
                OracleParameter myparam7 = ldCmd.Parameters.Add(sqlParam);

                ldCmd.ExecuteNonQuery();

                return COk;
            }
            catch (Exception ex)
            {
                return CErrorMessage + ex.Message + " ";
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
                CmdDispose(ref ldCmd);
                if (oraConn != null)
                    oraConn.Dispose();
            }

        }

        /// <summary>
        /// Uploads one file from the download folder under the same name and throws when the helper
        /// reports an upload error. InsertScripMasterNSE uses it for its fixed file lists.
        /// </summary>
        private void UploadFile(string fileName)
        {
            ftpservertransfer.WebRequestput.Serverfileupload("", bllBase.getDownloadPath() + fileName, fileName, loginDBConnection);
            lcErrString = loginDBConnection.gcErrormessage;
            if (ErrorHelper.HasError(lcErrString))
                throw new Exception(lcErrString);
        }
        /// <summary>
        /// Uploads scrip-master input files and runs the SCRIPMST procedure chosen by exchange,
        /// passing a parameter set that depends on that code. It returns "Process Completed" on
        /// success, or CErrorMessage plus the message when an exception occurs.
        /// </summary>
        public string InsertScripMasterNSE(
                string filePath,
                string fileName,
                string exchangeID,
                DateTime dtTransaction,
                string outputFile,
                string exchange,
                string cBSEfile2,
                string cBSEfile3,
                string cBSEfile4)
        {
            DbCommand cmd = null;
            string insBSE_inputfile = string.Empty;
            string insBSE_inputfile1 = string.Empty;
            string insBSE_inputfile2 = string.Empty;
            try
            {
                // For CNB and CNSE the extra file cBSEfile2 is uploaded under its bare file name.
                // An upload error here is returned directly as text instead of being thrown.
                if ((exchange == "CNB" || exchange == "CNSE") && !string.IsNullOrEmpty(cBSEfile2))
                {
                    insBSE_inputfile = cBSEfile2.Remove(0, cBSEfile2.LastIndexOf(@"\") + 1);
                    ftpservertransfer.WebRequestput.Serverfileupload("", cBSEfile2, insBSE_inputfile, loginDBConnection);
                    lcErrString = loginDBConnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrString))
                        return lcErrString;
                }

                // cBSEfile3 and cBSEfile4 are used only for CNB. Their bare names become the
                // grid-info and contact-info inputs.
                if (exchange == "CNB" && !string.IsNullOrEmpty(cBSEfile3))
                {
                    insBSE_inputfile1 = cBSEfile3.Remove(0, cBSEfile3.LastIndexOf(@"\") + 1);
                    ftpservertransfer.WebRequestput.Serverfileupload("", cBSEfile3, insBSE_inputfile1, loginDBConnection);
                    lcErrString = loginDBConnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrString))
                        throw new Exception(lcErrString);
                }

                if (exchange == "CNB" && !string.IsNullOrEmpty(cBSEfile4))
                {
                    insBSE_inputfile2 = cBSEfile4.Remove(0, cBSEfile4.LastIndexOf(@"\") + 1);
                    ftpservertransfer.WebRequestput.Serverfileupload("", cBSEfile4, insBSE_inputfile2, loginDBConnection);
                    lcErrString = loginDBConnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrString))
                        throw new Exception(lcErrString);
                }


                // The main file uploads from filePath under fileName, as in the margin loaders,
                // and is skipped when fileName is empty.
                if (!string.IsNullOrEmpty(fileName))
                {
                    ftpservertransfer.WebRequestput.Serverfileupload("", filePath, fileName, loginDBConnection);
                    lcErrString = loginDBConnection.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrString))
                        throw new Exception(lcErrString);
                }


                // CNSFO uploads eleven fixed file names from the download folder, and CNBSE
                // uploads one. The same names are passed to the procedure below, so both lists
                // must change together.
                if (exchange == "CNSFO")
                {
                    UploadFile("MULTCMDATA_edpmyfyyydd_ncnnename.TXT");
                    UploadFile("MULTCMDATAn_edpmyfyyyddcnc.TXT");
                    UploadFile("MULTCMDATAl_edpmyfyyydd_mcmnttn.TXT");
                    UploadFile("MULTCMDATAf_edpmyfyyyddcnfctn.TXT");
                    UploadFile("MULTCMDATAu_pmyfyyydd_translde.TXT");
                    UploadFile("MULTCMDATA_pmyfyyydd_basemstrgp.txt");
                    UploadFile("MULTCMDATA_pmyfyyydd_fmmstrgp.txt");
                    UploadFile("MULTCMDATA_pmyfyyydd_opmstrgp.txt");
                    UploadFile("MULTCMDATA_pmyfyyddd_datren.txt");
                    UploadFile("MULTCMDATA_cc_edpmyfyyydd.txt");
                    UploadFile("MULTCMDATA_ecnavcvc_edpmyfyyydd.txt");
                }
                // Like every UploadFile call, any upload error here is thrown and comes back as a
                // CErrorMessage result.
                if (exchange == "CNBSE")
                {
                    UploadFile("MSGUPLOAD.txt");
                }

                // Each code maps to one procedure. CNBSE and BSE share BSE_SCRIPMST_FILES, and
                // CNSFO and NSE share NSE_SCRIPMST_FILES. A code missing from the list leaves sql
                // empty.
                sqlDB = DBConnection.GetDatabase(logindetails);
                string sql = string.Empty;
                if (exchange == "CNSE") sql = @"CMVL2.IEQUATE_VARMARGIN.CNSE_SCRIPMST_FILES";
                if (exchange == "CNB") sql = @"CMVL2.IEQUATE_VARMARGIN.CNB_SCRIPMST_FILES";
                if (exchange == "CNBSE") sql = "CMVL2.IEQUATE_VARMARGIN.BSE_SCRIPMST_FILES";
                if (exchange == "CNSFO") sql = @"CMVL2.IEQUATE_VARMARGIN.NSE_SCRIPMST_FILES";
                if (exchange == "NSE") sql = @"cmvl2.IEQUATE_VARMARGIN.NSE_SCRIPMST_FILES";
                if (exchange == "BSE") sql = @"CMVL2.IEQUATE_VARMARGIN.BSE_SCRIPMST_FILES";
                if (exchange == "NF") sql = @"CMVL2.IEQUATE_VARMARGIN.NSEF_SCRIPMST_FILES";
                if (exchange == "BF") sql = @"CMVL2.IEQUATE_VARMARGIN.BSEF_SCRIPMST_FILES";
                if (exchange == "EMF") sql = @"CMVL2.IEQUATE_VARMARGIN.EMF_SCRIPMST_FILES";
                if (exchange == "EQ") sql = @"CMVL2.IEQUATE_VARMARGIN.EQ_SCRIPMST_FILES";
                if (exchange == "ECF") sql = @"CMVL2.IEQUATE_VARMARGIN.ECF_SCRIPMST_FILES";
                if (exchange == "IMX") sql = @"CMVL2.IEQUATE_VARMARGIN.IMX_SCRIPMST_FILES";
                if (exchange == "EQU") sql = @"CMVL2.IEQUATE_VARMARGIN.MCD_SCRIPMST_FILES";

                // The parameters below are added in one fixed order for each code, and the
                // procedure expects them in that order.
                cmd = sqlDB.GetStoredProcCommand(sql);

                // Every code except CNSFO and CNBSE passes the caller's fileName first. Those two
                // pass their own fixed file name further down.
                if (exchange != "CNSFO"
                    && !exchange.Contains("CNBSE"))
                    sqlDB.AddInParameter(cmd, "@pi_filename", DbType.String, fileName);

                // CNB adds the bare names of its three extra files, or empty strings for files
                // that were not given.
                if (exchange == "CNB")
                {
                    sqlDB.AddInParameter(cmd, "@pi_generalinfo", DbType.String, insBSE_inputfile);
                    sqlDB.AddInParameter(cmd, "@pi_gridinfo", DbType.String, insBSE_inputfile1);
                    sqlDB.AddInParameter(cmd, "@pi_contactinfo", DbType.String, insBSE_inputfile2);
                }

                if (exchange == "CNSE")
                    sqlDB.AddInParameter(cmd, "@pi_inputfile_one", DbType.String, insBSE_inputfile);

                // CNSFO sends the exchange id "CNSE" and the eleven fixed file names, matching the
                // uploads above.
                if (exchange == "CNSFO")
                {
                    sqlDB.AddInParameter(cmd, "@pi_exchangeid", DbType.String, "CNSE");
                    sqlDB.AddInParameter(cmd, "@pi_filename", DbType.String, "MULTCMDATA_edpmyfyyydd_ncnnename.TXT");
                    sqlDB.AddInParameter(cmd, "@pi_compoder_in", DbType.String, "MULTCMDATAn_edpmyfyyyddcnc.TXT");
                    sqlDB.AddInParameter(cmd, "@pi_memberorder_in", DbType.String, "MULTCMDATAl_edpmyfyyydd_mcmnttn.TXT");
                    sqlDB.AddInParameter(cmd, "@pi_settlecode_in", DbType.String, "MULTCMDATAf_edpmyfyyyddcnfctn.TXT");
                    sqlDB.AddInParameter(cmd, "@pi_trascode_in", DbType.String, "MULTCMDATAu_pmyfyyydd_translde.TXT");
                    sqlDB.AddInParameter(cmd, "@pi_basemstrgp_in", DbType.String, "MULTCMDATA_pmyfyyydd_basemstrgp.txt");
                    sqlDB.AddInParameter(cmd, "@pi_fmmstrgp_in", DbType.String, "MULTCMDATA_pmyfyyydd_fmmstrgp.txt");
                    sqlDB.AddInParameter(cmd, "@pi_opmstrgp_in", DbType.String, "MULTCMDATA_pmyfyyydd_opmstrgp.txt");
                    sqlDB.AddInParameter(cmd, "@pi_trandate_in", DbType.String, "MULTCMDATA_pmyfyyddd_datren.txt");
                    sqlDB.AddInParameter(cmd, "@pi_cc_edpmyfy_in", DbType.String, "MULTCMDATA_cc_edpmyfyyydd.txt");
                    sqlDB.AddInParameter(cmd, "@pi_ecav_in", DbType.String, "MULTCMDATA_ecnavcvc_edpmyfyyydd.txt");
                }

                // CNBSE sends the exchange id "CNB" and its fixed upload file.
                if (exchange == "CNBSE")
                {
                    sqlDB.AddInParameter(cmd, "@pi_exchangeid", DbType.String, "CNB");
                    sqlDB.AddInParameter(cmd, "@pi_filename", DbType.String, "MSGUPLOAD.txt");
                }

                sqlDB.AddInParameter(cmd, "@pi_outputloc", DbType.String, outputFile);

                // The caller's exchangeID is added only for codes that contain none of CNSE, CNB,
                // CNSFO or CNBSE. So NSE, BF or EQU get it, while CNSE and CNB get no exchange id
                // and CNSFO and CNBSE use the fixed ids set above.
                if (!exchange.Contains("CNSE") && !exchange.Contains("CNB") && !exchange.Contains("CNSFO") && !exchange.Contains("CNBSE"))
                    sqlDB.AddInParameter(cmd, "@pi_exchangeid", DbType.String, exchangeID);
                int result = sqlDB.ExecuteNonQuery(cmd);
                // The procedure's return value is not inspected; any error it raises reaches the
                // catch block instead.
                return "Process Completed";
            }
            catch (Exception ex)
            {
                return CErrorMessage + ex.Message + " ";
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
                DBCmdDispose(ref cmd);
            }
        }
        /// <summary>
        /// Delegates to mybro.getBrokerageonlineoffline with the firm, date, branch and product
        /// filters and two empty strings. It throws when the helper reports an error. There is no
        /// catch block, so exceptions reach the caller after the finally block has released the
        /// connection and disposed mybro.
        /// </summary>
        public DataTable CalculateOnlineOfflinzalriFenage(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter)
        {
            dalvezo.rel mybro = new dalvezo.rel();
            try
            {
                // The shared helper is passed in, so its gcErrormessage carries any failure from
                // this call.
                DataTable ldtbr = mybro.getBrokerageonlineoffline(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, "", "", loginDBConnection);
                lcErrString = loginDBConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrString))
                    throw new Exception(lcErrString);
                return ldtbr;
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
                mybro.Dispose();
                mybro = null;
            }
        }
        /// <summary>
        /// Uploads the file from Path plus fileName, then runs BKOR_MTFFILEIMPORT through the
        /// helper with three value fragments. It returns the helper's result string, throws when
        /// that string is an error, and returns an upload error as text without running the
        /// procedure.
        /// </summary>
        public string InsertOnlineOfflinzalriFenage(string Path, string fileName)
        {
            OracleCommand cmd = new OracleCommand();
            OracleTransaction myTrans = null;
            try
            {
                // Path and fileName are simply joined, so Path must end with its separator.
                // "D:\in\" with "f.txt" sends "D:\in\f.txt".
                ftpservertransfer.WebRequestput.Serverfileupload("", Path + fileName, fileName, loginDBConnection);
                lcErrString = loginDBConnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrString))
                    return lcErrString;

                // The three fragments are passed to LD_ExecProcedure in this order: a
                // timestamp-and-firm expression, the file-name piece and a closing piece. Their
                // concatenation is done by that helper, so their order must stay as it is.
                ArrayList values = new ArrayList();
                values.Add("TO_CHAR(SYSDATE,'DD-MON-YYYY HH24:MI:SS AM') || '-' || LPAD(" + logindetails.FirmNumber);
                int lnVALUES = values.Add("LPAD(" + fileName);
                int lnvaluesindex = values.Add("')');");
                // A new, unconnected command and a null transaction are handed over; both are
                // released in the finally block.
                lcErrString = loginDBConnection.LD_ExecProcedure("BKOR_MTFFILEIMPORT", values, 0, cmd, myTrans, loginDBConnection);
                if (ErrorHelper.HasError(lcErrString))
                    throw new Exception(lcErrString);

                // A non-error result from the procedure call is returned as it stands.
                return lcErrString;
            }
            finally
            {
                DBConnection.Kill(loginDBConnection);
                CmdDispose(ref cmd);
                OraTranDispose(ref myTrans);
            }
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal; for example
        /// a'b becomes a''b. A null value is returned as null, so concatenating it adds nothing to
        /// the query.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
            #endregion
    }
}
