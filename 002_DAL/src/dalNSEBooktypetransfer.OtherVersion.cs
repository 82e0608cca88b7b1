/*
 * Processes uploaded exchange files for book type changes, lien marking and unmarking, auction
 * transfers, scrip creation, bank balance scans and notice updates. Each public method checks the
 * given file name with CheckDownloadFileName and joins it to the folder from
 * bllBase.getDownloadPath. It then writes an option history entry and hands the file to a service
 * object, an Oracle stored procedure or SQL text. The shared _ldclassLibrary object carries the
 * Oracle connection (gcConn) and the gcErrormessage field. Methods read that field right after
 * each service call and turn it into an exception when ErrorHelper.HasError reports an error.
 * Several methods call DBConnection.Kill on that object in a finally block, and updateNsebooktype
 * runs DBConnection.Initconnection again before its own work.
 */
using Ldcommon;
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using System.Data.Common;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using Model;
namespace DAL
{
    public class dalNSEBooktypetransfer
    {
        /// <summary>
        /// Enterprise Library database resolved from the user in the constructor; used for the
        /// stored procedure and SQL string calls that go through AddInParameter.
        /// </summary>
        Database database;
        /// <summary>
        /// Library object shared by every method: it holds the raw Oracle connection, the last
        /// error text and the data adapter, and is passed into the external services.
        /// </summary>
        Ldcommon.ldclasslibrary _ldclassLibrary = null;
        /// <summary>
        /// Current user whose firm number and financial year fill most procedure and query
        /// parameters.
        /// </summary>
        modUser _gloUser = null;
        /// <summary>
        /// The library object is created before DBConnection.Initconnection because that call
        /// receives it along with the user; the database is resolved from the same user.
        /// </summary>
        public dalNSEBooktypetransfer(Model.modUser currUser)
        {
            _ldclassLibrary = new Ldcommon.ldclasslibrary();
            _gloUser = currUser;
            database = DBHelper.GetDatabase(_gloUser);
            string errormsg = DBConnection.Initconnection(currUser, _ldclassLibrary, "");
        }

        /// <summary>
        /// Rejects file names that could reach outside the download folder, since callers append
        /// the name directly to that folder path. For example, "..\x.txt" and "a/../b.txt" contain
        /// a ".." segment and throw, and a rooted path such as "\x.txt" throws, while
        /// "sub/file.txt" passes.
        /// </summary>
        private static void CheckDownloadFileName(string tcFilename)
        {
            // A null or empty name passes without error, so callers that append it end up with the
            // bare download folder path.
            if (string.IsNullOrEmpty(tcFilename)) return;
            // Both slash kinds are split on, and each segment is trimmed before the comparison, so
            // " .. " between separators is also caught.
            if (Path.IsPathRooted(tcFilename) || tcFilename.Split('\\', '/').Any(part => part.Trim() == ".."))
                throw new System.Exception("Invalid file name : " + tcFilename);
        }
        #region NSE/BSE Book Transfer
        /// <summary>
        /// Uploads the named file through the FTP helper, then runs one of six routes chosen by
        /// OptionName. An unmatched OptionName does nothing after the upload and returns an empty
        /// string. tbltempExscrip receives the table filled only by the first route; every other
        /// route leaves it as a new empty table.
        /// </summary>
        public string updateNsebooktype(string tcFilename, string tcExch, string tcExchOperation, int tnCorporateaction, string OptionName, string tcBooktype, DateTime dtTrans, out DataTable tbltempExscrip, Model.GetDirPath tcOutputlocation)
        {
            string lcError = string.Empty;
            // Created before the try so the out parameter always has a table, even when the route
            // chosen never fills it.
            DataTable tempExscrip = new DataTable();
            try
            {
                string lcDirpath = string.Empty;
                DbCommand cmd = null;
                string lcUploadpath, sql, errmsg;
                scripbookactivation.scripbookactive wbookScrip;
                // The download folder is both the local source for the FTP upload and the prefix
                // of the path handed to the scrip book service.
                lcUploadpath = bllBase.getDownloadPath();
                CheckDownloadFileName(tcFilename);


                // Sets up the connection again on the shared library object, because other methods
                // of this class end with DBConnection.Kill on that same object.
                sql = DBConnection.Initconnection(_gloUser, _ldclassLibrary, "");
                //Upload using FTP --------------------------------------------------------------

                ftpservertransfer.WebRequestput.Serverfileupload("", lcUploadpath + tcFilename, tcFilename, _ldclassLibrary);
                // The upload reports failure only through gcErrormessage, so the text is read
                // right after the call; the exception skips every processing route.
                errmsg = _ldclassLibrary.gcErrormessage;

                if (ErrorHelper.HasError(errmsg))
                {
                    throw new System.Exception(errmsg);
                }

                lcDirpath = tcOutputlocation.DirPath;
                //Upload using FTP Code ends --------------------------------------------------------------

                if (OptionName == "UPDATE BOOKTYPE OF SCRIP")
                {
                    // The sql variable is reused here to hold the history message.
                    sql = "Updating Book type";

                    // Each route writes its own option history entry, with a distinct numeric code
                    // and category, before any processing.
                    new dalLDClassLibrary(_gloUser).OptionHistory("LICENSE", sql, 1135, "FULLLOGS", tcExch.ToUpper(), "", 0, true);
                    // The caller's tcExchOperation is replaced by the code looked up for this
                    // exchange. On a failed query getExchOperation returns the exception message,
                    // and that text is passed on to the service in place of a code.
                    tcExchOperation = getExchOperation(tcExch);
                    wbookScrip = new scripbookactivation.scripbookactive();

                    // The service reads the uploaded file from the full download path and fills
                    // tempExscrip by reference; its string result becomes the status.
                    lcError = wbookScrip.exbooktypeforscrips(lcUploadpath + tcFilename, tcExch, tcExchOperation, tnCorporateaction, _ldclassLibrary, ref tempExscrip);
                    errmsg = _ldclassLibrary.gcErrormessage;

                    if (ErrorHelper.HasError(errmsg))
                    {
                        throw new System.Exception(errmsg);
                    }

                    // A blank service result becomes an exception carrying the completion text, so
                    // it travels through the catch block and ErrorHelper.HasError instead of
                    // returning directly.
                    if (string.IsNullOrWhiteSpace(lcError))
                        throw new System.Exception(" File Transfered and processed");
                }

                else if (OptionName == "UPDATE SCRIP TO BOOKTYPE M")
                {
                    new dalLDClassLibrary(_gloUser).OptionHistory("Update Scrip type", "Updating", 2778, "SCRIPNAME", tcExch.ToUpper(), "", 0, true);
                    // Runs with firm, financial year, file name and output directory; the status
                    // is then set to the fixed completion message whatever the row count.
                    cmd = database.GetStoredProcCommand("nsebooktypeMTransfer1");
                    database.AddInParameter(cmd, "pc_firmnumber", DbType.String, _gloUser.FirmNumber);
                    database.AddInParameter(cmd, "pc_finyear", DbType.String, _gloUser.FinancialYear);
                    database.AddInParameter(cmd, "pc_uploadfname", DbType.String, tcFilename);
                    database.AddInParameter(cmd, "pc_dirpath", DbType.String, tcOutputlocation.DirPath);
                    int response = database.ExecuteNonQuery(cmd);
                    lcError = "File Transfered and processed";
                }
                else if (OptionName == "UPDATE BOOKTYPE OF SC.HELD-IN £ F")
                {
                    new dalLDClassLibrary(_gloUser).OptionHistory("Update booktype through datausdInBTExch", "Updating Process", 2736, "FULLLOGS", "", "", 0, true);

                    #region UPDATE BOOKTYPE OF SC.HELD-IN £ F
                    // This route uses the raw Oracle connection held by the library object and an
                    // explicit transaction, unlike the Enterprise Library calls in the other
                    // routes.
                    OracleCommand oCmd = _ldclassLibrary.gcConn.CreateCommand();
                    OracleTransaction tr = null;
                    tr = _ldclassLibrary.gcConn.BeginTransaction();
                    // The procedure is chosen by the exchange operation code passed in: "55" runs
                    // PRO_BOOKTYPE_NSE_COR and "16" runs PRO_BOOKTYPE_BSE_COR. Any other code runs
                    // nothing, commits the empty transaction and leaves the status blank.
                    if (tcExchOperation == "55")
                    {
                        oCmd.CommandText = "PRO_BOOKTYPE_NSE_COR";
                        oCmd.CommandType = CommandType.StoredProcedure;
                        oCmd.Transaction = tr;
                        // Fixed-length Char parameters: 100 characters for the file name and
                        // directory, 4 for the exchange code sent as pc_can.
                        OracleParameter pfname = new OracleParameter("pc_uploadfname", OracleDbType.Char, 100);
                        pfname.Value = tcFilename;
                        OracleParameter pcpath = new OracleParameter("pc_dirpath", OracleDbType.Char, 100);
                        pcpath.Value = tcOutputlocation.DirPath;
                        OracleParameter pexch = new OracleParameter("pc_can", OracleDbType.Char, 4);
                        pexch.Value = tcExch;
                        oCmd.Parameters.Add(pfname);
                        oCmd.Parameters.Add(pcpath);
                        oCmd.Parameters.Add(pexch);
                        int res = oCmd.ExecuteNonQuery();
                        lcError = "File Transfered and processed";

                    }
                    else if (tcExchOperation == "16")
                    {
                        // Same three parameters as the "55" branch, sent to the BSE procedure
                        // instead.
                        oCmd.CommandText = "PRO_BOOKTYPE_BSE_COR";
                        oCmd.CommandType = CommandType.StoredProcedure;
                        oCmd.Transaction = tr;
                        OracleParameter pfname = new OracleParameter("pc_uploadfname", OracleDbType.Char, 100);
                        pfname.Value = tcFilename;
                        OracleParameter pcpath = new OracleParameter("pc_dirpath", OracleDbType.Char, 100);
                        pcpath.Value = tcOutputlocation.DirPath;
                        OracleParameter pexch = new OracleParameter("pc_can", OracleDbType.Char, 4);
                        pexch.Value = tcExch;
                        oCmd.Parameters.Add(pfname);
                        oCmd.Parameters.Add(pcpath);
                        oCmd.Parameters.Add(pexch);
                        int res = oCmd.ExecuteNonQuery();
                        lcError = "File Transfered and processed";

                    }
                    // Commits whichever of the two procedures ran on this transaction.
                    tr.Commit();
                    #endregion
                }
                else if (OptionName == "IMMEDIATE BOOK TYPE CHANGE")
                {
                    new dalLDClassLibrary(_gloUser).OptionHistory("UPDATE SCRIP TO BOOKTYPE Z", "Updating Scrip to bookype Process", 2877, "SCRIPNAME", tcExch.ToUpper(), "", 0, true);
                    // Passes today's date rather than dtTrans as the transaction date, and the
                    // same file name as both the source and the target file.
                    cmd = database.GetStoredProcCommand("nsebooktypeZTransfer1");
                    database.AddInParameter(cmd, "pc_firmnumber", DbType.String, _gloUser.FirmNumber);
                    database.AddInParameter(cmd, "pc_exchangecode", DbType.String, tcExch);
                    database.AddInParameter(cmd, "pd_trandate", DbType.Date, System.DateTime.Today);
                    database.AddInParameter(cmd, "pc_cfilename", DbType.String, tcFilename);
                    database.AddInParameter(cmd, "pc_targetfile", DbType.String, tcFilename);
                    database.AddInParameter(cmd, "pc_dirpath", DbType.String, tcOutputlocation.DirPath);
                    int response = database.ExecuteNonQuery(cmd);
                    lcError = "File Transfered and processed";
                }

                else if (OptionName == "UPDATE INTERNAL BOOKTYPE CHANGE")
                {
                    new dalLDClassLibrary(_gloUser).OptionHistory("UPDATE SCRIP TO BOOKTYPE Z ", "Updating Scrip to bookype Process", 2878, "SCRIPNAME", tcExch.ToUpper(), "", 0, true);

                    // "X" runs nsebooktypeZTransfer and "S" runs nsebooktypeaZTransfer, both with
                    // the same eight parameters, including tcBooktype and the date part of
                    // dtTrans; any other code leaves the status blank.
                    if (tcExchOperation == "X")
                    {
                        cmd = database.GetStoredProcCommand("nsebooktypeZTransfer");
                        database.AddInParameter(cmd, "pc_cfilename", DbType.String, tcFilename);
                        database.AddInParameter(cmd, "pc_targetfile", DbType.String, tcFilename);
                        database.AddInParameter(cmd, "pc_dirpath", DbType.String, tcOutputlocation.DirPath);
                        database.AddInParameter(cmd, "pc_firmnumber", DbType.String, _gloUser.FirmNumber);
                        database.AddInParameter(cmd, "pc_finyear", DbType.String, _gloUser.FinancialYear);
                        database.AddInParameter(cmd, "pc_exchangecode", DbType.String, tcExch);
                        database.AddInParameter(cmd, "pc_booktypecode", DbType.String, tcBooktype);
                        database.AddInParameter(cmd, "pd_trandate", DbType.Date, dtTrans.Date);
                        int response = database.ExecuteNonQuery(cmd);
                        lcError = "File Transfered and processed";
                    }
                    else if (tcExchOperation == "S")
                    {
                        cmd = database.GetStoredProcCommand("nsebooktypeaZTransfer");
                        database.AddInParameter(cmd, "pc_cfilename", DbType.String, tcFilename);
                        database.AddInParameter(cmd, "pc_targetfile", DbType.String, tcFilename);
                        database.AddInParameter(cmd, "pc_dirpath", DbType.String, tcOutputlocation.DirPath);
                        database.AddInParameter(cmd, "pc_firmnumber", DbType.String, _gloUser.FirmNumber);
                        database.AddInParameter(cmd, "pc_finyear", DbType.String, _gloUser.FinancialYear);
                        database.AddInParameter(cmd, "pc_exchangecode", DbType.String, tcExch);
                        database.AddInParameter(cmd, "pc_booktypecode", DbType.String, tcBooktype);
                        database.AddInParameter(cmd, "pd_trandate", DbType.Date, dtTrans.Date);
                        int response = database.ExecuteNonQuery(cmd);
                        lcError = "File Transfered and processed";

                    }
                }
                else if (OptionName == "NSE DEMAT FILE CREATION")
                {
                    new dalLDClassLibrary(_gloUser).OptionHistory("UPDATE BOOKTYPE OF SCRIP", "Updating Selected Booktype Process", 2438, "FULLLOGS", tcExch.ToUpper(), "", 0, true);

                    // Builds the demat file from the firm, financial year, exchange code, file
                    // name and output directory.
                    cmd = database.GetStoredProcCommand("nsedemattransfer");
                    database.AddInParameter(cmd, "pc_firmnumber", DbType.String, _gloUser.FirmNumber);
                    database.AddInParameter(cmd, "pc_finyear", DbType.String, _gloUser.FinancialYear);
                    database.AddInParameter(cmd, "pc_exchangecode", DbType.String, tcExch);
                    database.AddInParameter(cmd, "pc_cfilename", DbType.String, tcFilename);
                    database.AddInParameter(cmd, "pc_dirpath", DbType.String, tcOutputlocation.DirPath);
                    int response = database.ExecuteNonQuery(cmd);
                    lcError = "File Transfered and processed";
                }




            }
            catch (System.Exception ex)
            {
                // Every exception, including the one raised for a blank service result, goes to
                // ErrorHelper.HasError, which supplies the text placed in lcError. A new exception
                // is thrown only when it reports an error; otherwise the method falls through and
                // returns lcError.
                if (ErrorHelper.HasError(ex.Message, out lcError))
                {
                    throw new System.Exception(lcError);
                }
            }
            finally
            {
                // Runs on every exit, including after the rethrow.
                DBConnection.Kill(_ldclassLibrary);
            }

            // Assigned after the try, so the out value is the table the first route filled, or the
            // empty table created at the start.
            tbltempExscrip = tempExscrip;

            return lcError;
        }

        /// <summary>
        /// Looks up the operation code for an exchange in operativenew, for the user's firm and a
        /// fixed finyear value, using named bind parameters. When no row matches, ExecuteScalar
        /// gives null and Convert.ToString turns it into an empty string. A failure returns the
        /// exception message instead, so the caller receives text in every case.
        /// </summary>
        public string getExchOperation(string tcExch)
        {
            string returnValue = String.Empty;
            DbCommand cmd = null;
            try
            {
                //Get the Exchange Operation Code
                string lcSql = "Select exchopertncode from operativenew where operativecode = :pc_exch and firmnumber = :pc_firm and finyear = 'URL'";
                cmd = database.GetSqlStringCommand(lcSql);
                database.AddInParameter(cmd, "pc_exch", DbType.String, tcExch);
                database.AddInParameter(cmd, "pc_firm", DbType.String, _gloUser.FirmNumber);
                // A DBNull column value also converts to an empty string here.
                returnValue = Convert.ToString(database.ExecuteScalar(cmd));
            }
            catch (System.Exception ex)
            {
                returnValue = ex.Message.ToString();
            }
            finally
            {
                // The command is disposed whether or not the query failed.
                if (cmd != null) cmd.Dispose();
            }
            return returnValue;
        }
        #endregion

        #region Lien marking/Unmarking for citibank

        /// <summary>
        /// PAYOUT returns the stored lien return rows. Other options load the uploaded file through
        /// LDB2.LDB2_Liensave and then read back fixed-width content lines built in SQL. The load
        /// and the read share one Oracle transaction on the shared connection; it is committed only
        /// after the read succeeds and rolled back in the outer catch.
        /// </summary>
        public DataTable GetCitiBankLienDetails(string tcFilename, string OptionName, Model.GetDirPath tcOutputlocation)
        {
            string errormsg = string.Empty;
            string sql = string.Empty;
            OracleTransaction otr = null;
            otr = _ldclassLibrary.gcConn.BeginTransaction();
            DataTable cityliendetails = new DataTable();
            Exception something;
            if (OptionName == "PAYOUT")
            {
                // This branch returns before the try, so the upload, the option history and
                // DBConnection.Kill are all skipped.
                return getCitiLienFiles();
            }
            else
            {
                string lcProc = string.Empty;
                string reason;

                // Only SELECTED SCRIP(S) and TRADE HOLDING write option history; any other
                // non-PAYOUT name goes straight to the upload with no history entry.
                if (OptionName == "SELECTED SCRIP(S)")
                {
                    reason = "LIENMARKING";
                    new dalLDClassLibrary(_gloUser).OptionHistory("LICENSE", reason, 1507, "CANCEL", "", "", 0, true);
                }
                else if (OptionName == "TRADE HOLDING")
                {
                    reason = "LIENUNMARKING";
                    new dalLDClassLibrary(_gloUser).OptionHistory("LICENSE", reason, 2503, "FULLLOGS", "", "", 0, true);
                }
                string lcLocation = tcOutputlocation.DirPath;
                string lcUploadpath = bllBase.getDownloadPath();
                try
                {
                    // Checked inside the try, so a rejected name is logged and rolled back like
                    // any other failure.
                    CheckDownloadFileName(tcFilename);
                    OracleCommand cmd = new OracleCommand();
                    OracleParameter porg = new OracleParameter("porg", OracleDbType.Char, 10);
                    OracleParameter pdownfile = new OracleParameter("pdownfile", OracleDbType.Char);
                    OracleParameter pfilepath = new OracleParameter("pfilepath", OracleDbType.Char);
                    OracleParameter pfyear = new OracleParameter("pfyear", OracleDbType.Char);
                    // The file is uploaded before the command is bound, and an upload error stops
                    // the method before the procedure runs.
                    ftpservertransfer.WebRequestput.Serverfileupload("", lcUploadpath + tcFilename, tcFilename, _ldclassLibrary);
                    errormsg = _ldclassLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(errormsg))
                    {
                        throw new System.Exception(errormsg);
                    }
                    cmd.Parameters.Clear();
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // The command is tied to the shared connection and the transaction opened at
                    // the start, so the procedure's load can be undone by the rollback below.
                    cmd.Connection = _ldclassLibrary.gcConn;
                    cmd.Transaction = otr;
                    if (OptionName == "SELECTED SCRIP(S)")
                    {
                        lcProc = "LDB2.LDB2_Liensave";
                    }
                    else
                    {
                        lcProc = "LDB2.LDB2_Liensave";
                    }
                    // BindByName is not set, so ODP.NET binds these four parameters by position;
                    // their order here must match the procedure's parameter order.
                    cmd.Parameters.Add(porg).Value = _gloUser.FirmNumber;
                    cmd.Parameters.Add(pfyear).Value = _ldclassLibrary.gcFinancialyear;
                    cmd.Parameters.Add(pdownfile).Value = tcFilename;
                    cmd.Parameters.Add(pfilepath).Value = lcLocation;
                    cmd.CommandText = lcProc;
                    cmd.ExecuteNonQuery();
                    sql = string.Empty;
                    try
                    {
                        // One fixed-width line per row: the DP id left padded with X to 16, then 8
                        // of symbol, 12 of ISIN, 15 of con, the quantity in a ten-zero format, 30
                        // of remarks, the last 4 characters of the ledger account code, an
                        // 80-character name and the face value with two decimals. For example, a
                        // DP id "1234" becomes "XXXXXXXXXXXX1234". The filetype column maps NS004
                        // to LIEN, BH to BH_TR_HOLD and anything else to XX.
                        if (OptionName == "SELECTED SCRIP(S)")
                        {
                            sql = "Select Decode(a.filetype,'NS004','LIEN','BH','BH_TR_HOLD','XX') As filetype,";
                            sql += " lpad(a.dpslectd,16,'X')||Rpad(substr(lic.symbol,1,8),8)||rpad(substr(lic.isin,1,12),12)||Rpad(a.con,15)||";
                            sql += " To_char(nvl(a.qty,0),'0000000000')||Rpad(substr(lic.remarks,1,30),30)||substr(lm.ledgeraccountcode,-4,4)||";
                            sql += " Rpad(Nvl(ltrim(rtrim(lic.ecmscripname)),ltrim(rtrim(lic.scripname))),80)||To_char(nvl(lic.faceval,0),'0000000000.00') content_data";
                            sql += " From lienletterscript a,lienletterclient lic,ledgeraccount lm,cmbdpmaster dm";
                            sql += " Where rtrim(ltrim(upper(a.custid))) = rtrim(ltrim(upper(lic.custid))) And rtrim(ltrim(upper(a.dpslectd))) = rtrim(ltrim(upper(lic.dpslectd)))";
                            sql += " And lm.partycode = a.dpslectd And dm.cltdpno = a.dpslectd And dm.firmnumber = a.firmnumber";
                        }
                        else
                        {
                            // Reads only open controller rows (STATUS 'O'). Each line holds the
                            // client number in 8, the scrip name in 8, the face value in 10,
                            // AMARKED minus LIEN in 10, remarks in 30 and the client scrip name in
                            // 80, plus filetype LIEN, the ledger code and the registered email.
                            // AMARKED 500 with LIEN 200 gives 300 left padded to 10.
                            sql = "Select LPAD(SCID.dpcltno,8)||RPAD(LTRIM(RTRIM(NVL(SCID.SCRIPNAME,''))),8)||LPAD(NVL(LIC.FACEVAL,0),10)||LPAD((NVL(SCID.AMARKED,'0')-NVL(SCID.LIEN,'0')),10)||RPAD(NVL(SCID.REMARKS,''),30)||LPAD(LTRIM(RTRIM(NVL(LIC.SCRIPNAME,''))),80) as content_data,'LIEN' as filetype,SA.LEDGERACCOUNTCODE,SCADROW.REGEMAIL AS EMAIL";
                            sql += " From LDB2.LIENCONTROLLER SCID,LDB2.LIENLETTERCLIENT LIC,LDB2.scrip LM,LDB2.ledgeraccount SA,LDB2.dpclientmaster SCADROW";
                            sql += " Where SCID.STATUS = 'O' And SCID.CUSTCD = LIC.CUSTID And SCID.SCRIPCD = LIC.SCRIPCD And SCID.DPCLTNO = LIC.DPCLTNO And RTRIM(LTRIM(SCID.CUSTCD)) = RTRIM(LTRIM(SCADROW.ACCOUNTCD)) And SCID.FIRMNUMBER = SCADROW.FIRMNUMBER And SCID.CUSTCD = SA.PARTYCODE And SCID.FIRMNUMBER = SA.FIRMNUMBER And SCID.SCRIPCD = LM.SCRIPCD";
                        }
                        // The adapter is stored on the shared library object. An empty result
                        // still commits and returns an empty table.
                        _ldclassLibrary.moDataadapter = new OracleDataAdapter(sql, _ldclassLibrary.gcConn);
                        int numRows = _ldclassLibrary.moDataadapter.Fill(cityliendetails);
                        errormsg = _ldclassLibrary.gcErrormessage;

                        if (ErrorHelper.HasError(errormsg))
                            throw new System.Exception(errormsg);
                    }
                    catch (Exception ex)
                    {
                        // Only the message is rethrown, so the stack trace seen by the outer catch
                        // starts at this throw rather than at the original failure.
                        something = ex;
                        throw new System.Exception(something.Message);
                    }
                    // Commits the procedure's load only after the content query has filled the
                    // table.
                    otr.Commit();
                    return cityliendetails;

                }
                catch (Exception ex111)
                {
                    something = ex111;
                    int errorLocation = 0;
                    if (Regex.IsMatch(something.StackTrace, "line [0-9]+"))
                    {
                        Match match = Regex.Match(something.StackTrace, "line [0-9]+");
                        if (match.Index > 0)
                        {
                            errorLocation = Convert.ToInt32(match.Value.Substring(5));
                        }
                    }
                    // The stored message is logged together with the SQL text being run, which is
                    // still empty when the failure happened before the query was built.
                    _ldclassLibrary.gcErrormessage = "Error Message : " + something.Message + Environment.NewLine + "Method Name : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "Error Location " + errorLocation;
                    _ldclassLibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, something.StackTrace, "", _ldclassLibrary.gcErrormessage, _ldclassLibrary.gcFirmnumber, sql);
                    // Rolls back so the procedure's load does not survive a failed upload,
                    // procedure call or read.
                    if (otr != null)
                    {
                        otr.Rollback();
                    }
                    throw new System.Exception(something.Message);
                }
                finally
                {
                    DBConnection.Kill(_ldclassLibrary);

                }
            }
        }

        /// <summary>
        /// Reads all lien return rows for the user's firm through one bind parameter, and removes a
        /// fixed suffix from scrip names with REPLACE. It neither opens nor kills the connection;
        /// it uses gcConn in whatever state it has when called.
        /// </summary>
        private DataTable getCitiLienFiles()
        {
            DataTable cityliendetails = new DataTable();
            string errormsg = string.Empty;
            string sql = string.Empty;
            sql = "Select   DPCLTNO,NAME,EMAIL,SCRIPCD,REPLACE(SCRIPNAME,', NSCBAN])','') SCRIPNAME,";
            sql += "FACEVAL,QTYTYPE,AMARKED,LIEN,FREEQTY,REMARKS,REASON,LOGTIME,FBDTUPLOAD from LDB2.LIENMARKRETURN";
            sql += " WHERE FIRMNUMBER = :pc_firmnumber";
            OracleDataAdapter adapter = new OracleDataAdapter(sql, _ldclassLibrary.gcConn);
            // The firm number goes in as a bind value rather than as part of the SQL text.
            adapter.SelectCommand.Parameters.Add("pc_firmnumber", OracleDbType.Varchar2).Value = _gloUser.FirmNumber;
            _ldclassLibrary.moDataadapter = adapter;
            _ldclassLibrary.moDataadapter.Fill(cityliendetails);
            errormsg = _ldclassLibrary.gcErrormessage;
            if (ErrorHelper.HasError(errormsg)) throw new System.Exception(errormsg);

            return cityliendetails;
        }

        #endregion end for citibank option

        #region Auto strikemodification
        /// <summary>
        /// Hands the adjusted position file, as a path under the download folder, to the
        /// tranposplus service together with a second, new library object, and returns the table
        /// the service fills by reference. Any failure is rethrown as a new exception carrying only
        /// the message.
        /// </summary>
        public DataTable GetAutoStrikemodification(DateTime tdTransactiondate, string tcExistingpositionfile, string tcAdjustedpositionfile, string tcSymbol, string tcExchangecode, string tcBooktypecode, int tnSettlement)
        {
            string errormsg = string.Empty;

            try
            {
                // The transaction date is written into the history text in MM/dd/yyyy form, inside
                // single quotes.
                string history = "Autostrikemodification for the trandate '" + tdTransactiondate.ToString("MM/dd/yyyy") + "' Process";

                new dalLDClassLibrary(_gloUser).OptionHistory("LICENSE", history, 21783, "FULLLOGS", "", "", 0, true); string sql = string.Empty;

                Ldcommon.ldclasslibrary wldclassLibrary = new Ldcommon.ldclasslibrary();

                DataTable wAutostrikemodification = new DataTable();

                bool llretvalue = false;

                string lcDirpath = bllBase.getDownloadPath();

                CheckDownloadFileName(tcAdjustedpositionfile);

                tranpluspos.tranposplus wsstranpluspos = new tranpluspos.tranposplus();

                // The boolean result is not what decides success; only gcErrormessage on the
                // shared library object is checked.
                llretvalue = wsstranpluspos.AutoStrikemodification(_ldclassLibrary, tdTransactiondate, lcDirpath + tcAdjustedpositionfile, wldclassLibrary, tcSymbol, tcExchangecode, tcBooktypecode, tnSettlement, ref wAutostrikemodification);
                errormsg = _ldclassLibrary.gcErrormessage;

                if (ErrorHelper.HasError(errormsg))
                    throw new System.Exception(errormsg);

                return wAutostrikemodification;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(_ldclassLibrary);
            }
        }

        #endregion

        #region NSE/BSE Auction file Transfer
        /// <summary>
        /// Checks the auction, report and FOBG file names, prefixes each non-blank one with the
        /// download folder, and passes them to the DematInsert conversion service. Autobreakup is
        /// fixed at 0 and the upload file name list is empty. The two tables from the service are
        /// returned together in one DataSet, and tcFilename is set by the service.
        /// </summary>
        public DataSet NseAuctionFileTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcAuctionfile, string tcReportfile, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, double tnPenaltyamount, int tnCsvfile, int tnFtpfileselection, double tnSttcharges, out string tcFilename, int tnAddDollar, string tcFobgfile)
        {
            try
            {
                string lcErrormsg = string.Empty;

                string lcFilename = string.Empty;

                DataSet ds = new DataSet();

                DataTable wspartyexcessshort = new DataTable();

                DataTable wsspartyexcessshort = new DataTable();

                Ldcommon.ldclasslibrary wldclassLibrary = new Ldcommon.ldclasslibrary();

                int tnAutobreakup = 0;

                string history = "NSE Auction File Transfer for the Trandate '" + tdTransactiondate.ToString("MM/dd/yyyy") + "' Process";
                new dalLDClassLibrary(_gloUser).OptionHistory("LICENSE", history, 21783, "FULLLOGS", "", "", 0, true);

                string lcDirpath = bllBase.getDownloadPath();

                string lcUploadfilenames = string.Empty;

                string lcUploadpath = bllBase.getDownloadPath();

                DematInsertion.DematInsert wservice;

                CheckDownloadFileName(tcAuctionfile);
                CheckDownloadFileName(tcReportfile);
                CheckDownloadFileName(tcFobgfile);

                // Whitespace-only names are left as they are rather than being turned into the
                // bare download folder path.
                if (!string.IsNullOrWhiteSpace(tcAuctionfile)) tcAuctionfile = bllBase.getDownloadPath() + tcAuctionfile;
                if (!string.IsNullOrWhiteSpace(tcReportfile)) tcReportfile = bllBase.getDownloadPath() + tcReportfile;
                if (!string.IsNullOrWhiteSpace(tcFobgfile)) tcFobgfile = bllBase.getDownloadPath() + tcFobgfile;

                wservice = new DematInsertion.DematInsert();
                // The service returns the main table and sets the shortage table and the file name
                // through out parameters, all using the shared library object for data access.
                wspartyexcessshort = wservice.NseAuctionFileconversion(tnAutobreakup, tcExchangecode, tcBooktypecode, tnSettlement, _ldclassLibrary, tcAuctionfile, tcReportfile, tdTransactiondate,
                                                                        lcDirpath, lcUploadfilenames, tcBooktype, tcExchangeOperation, wldclassLibrary, tnCreditcloseout, tnPenaltyamount, tnCsvfile,
                                                                        tnFtpfileselection, tnSttcharges, out wsspartyexcessshort, out tcFilename, tnAddDollar, tcFobgfile);



                lcErrormsg = _ldclassLibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormsg)) throw new System.Exception(lcErrormsg);

                // The names tell the service's main table apart from the shortage table within the
                // returned DataSet.
                wspartyexcessshort.TableName = "DEMATINSERT";

                wsspartyexcessshort.TableName = "TempEXShortage";

                ds.Tables.Add(wspartyexcessshort);

                ds.Tables.Add(wsspartyexcessshort);

                return ds;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(_ldclassLibrary);
            }
        }


        /// <summary>
        /// Follows the NSE pattern for a single BSE auction file, with corporate action fixed at 0
        /// and the download folder passed as the working directory. Unlike the NSE method, the path
        /// is always prefixed, so an empty name becomes the bare folder path.
        /// </summary>
        public DataTable BseAuctionFileTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcAuctionfile, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, int tnSelfAuction, int tnAutobreakup, int tnChargeServicetax, int tnAspermarkup, int tnAddDollar, out string tcFilename)
        {
            try
            {
                string lcErrormsg = string.Empty;

                DataTable wspartyexcessshort = new DataTable();

                Ldcommon.ldclasslibrary wldclassLibrary = new Ldcommon.ldclasslibrary();

                int tnCorporateaction = 0;

                string lcDirpath = string.Empty;

                lcDirpath = bllBase.getDownloadPath();

                CheckDownloadFileName(tcAuctionfile);

                string history = "BSE Auction File Transfer for the Trandate '" + tdTransactiondate.ToString("MM/dd/yyyy") + "' Process";
                new dalLDClassLibrary(_gloUser).OptionHistory("LICENSE", history, 1139, "FULLLOGS", "", "", 0, true);

                DematInsertion.DematInsert wservice = new DematInsertion.DematInsert();

                // Receives the autobreakup, service tax, markup and dollar flags straight from the
                // caller; tcFilename is set by the service.
                wspartyexcessshort = wservice.BseAuctionFileconversion(tnCorporateaction, tcExchangecode, tcBooktypecode, tnSettlement, _ldclassLibrary, lcDirpath + tcAuctionfile, tdTransactiondate,
                                                                        lcDirpath, string.Empty, tcBooktype, tcExchangeOperation, wldclassLibrary, tnCreditcloseout, tnSelfAuction, tnAutobreakup, tnChargeServicetax, tnAspermarkup, out tcFilename, tnAddDollar);


                lcErrormsg = _ldclassLibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormsg)) throw new System.Exception(lcErrormsg);

                return wspartyexcessshort;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(_ldclassLibrary);
            }
        }
        #endregion

        #region NSEBSEScripcreation
        /// <summary>
        /// Sends both file paths under the download folder to the scrip creation service and
        /// returns its table. An error in gcErrormessage becomes an exception, so no table is
        /// returned in that case.
        /// </summary>
        public DataTable BseNseScripcreation(string tcBseFilename, string tcNseFilename)
        {
            DataTable wsproc = new DataTable();

            try
            {
                string lcErrormsg = string.Empty;
                string lcDirpath = string.Empty;

                new dalLDClassLibrary(_gloUser).OptionHistory("LICENSE", "Autoscrip creation ", 22611, "FULLLOGS", "", "", 0, true);


                lcDirpath = bllBase.getDownloadPath();

                CheckDownloadFileName(tcBseFilename);
                CheckDownloadFileName(tcNseFilename);

                scripbookactivation.scripbookactive wsproc1 = new scripbookactivation.scripbookactive();

                // Both paths are built even when a name is empty, which then yields the bare
                // download folder.
                wsproc = wsproc1.BseNseScripcreation(lcDirpath + tcBseFilename, lcDirpath + tcNseFilename, _ldclassLibrary);

                lcErrormsg = _ldclassLibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormsg)) throw new System.Exception(lcErrormsg);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(_ldclassLibrary);
            }
            return wsproc;
        }
        #endregion
        #region sebi bank bal
        /// <summary>
        /// Stores the bytes of the named file as a single BLOB row in ueffiles. Existing rows are
        /// deleted first, so after a successful run the table holds only this file. The delete goes
        /// through the Enterprise Library database, while the count and insert use other
        /// connections.
        /// </summary>
        public string AddLicenseAct(string lcFileName)
        {
            string lcMsg = string.Empty;
            string lcsql = string.Empty;
            string result = string.Empty;
            string lcfile = string.Empty;
            // Created before the try so the catch block can close it even when opening fails.
            OracleConnection objConn = new OracleConnection();
            try
            {
                new dalLDClassLibrary(_gloUser).OptionHistory("UPDATE DATAUSD", "Create Demat Instruction Process", 2608, "FULLLOGS", "", "", 0, true);

                string from = DBHelper.GetMyconn(_gloUser);

                // A separate connection is built from the string returned by DBHelper.GetMyconn
                // and opened just for the insert.
                objConn = new OracleConnection(from);
                objConn.Open();
                OracleCommand command = new OracleCommand();
                command.Connection = objConn;
                OracleParameter pexcelsheet = null;
                byte[] data = null;
               
                CheckDownloadFileName(lcFileName);
                lcfile = bllBase.getDownloadPath() + lcFileName;
                // The whole file is read into memory before any table change, so a missing or
                // unreadable file fails before any rows are deleted.
                data = File.ReadAllBytes(lcfile);
                lcsql = "SELECT * FROM ueffiles";
                DataTable dt = new dalLDClassLibrary(_gloUser).LD_DataTable(lcsql, true);
                // The delete runs only when the select over every row returns something; a null
                // table also skips it.
                if (dt != null && dt.Rows.Count > 0)
                {
                    DbCommand cmd = null;
                    lcsql = "Delete From ueffiles";
                    cmd = database.GetSqlStringCommand(lcsql);
                    int r = database.ExecuteNonQuery(cmd);
                }
                lcsql = "";
                lcsql += " Insert into ueffiles (filecontent)";
                lcsql += " values (:PEXCELSHEET) ";
                OracleCommand cmd2 = new OracleCommand(lcsql, objConn);
                pexcelsheet = new OracleParameter();
                // The bytes are bound as a BLOB parameter rather than placed in the SQL text.
                pexcelsheet.OracleDbType = OracleDbType.Blob;
                pexcelsheet.ParameterName = "PEXCELSHEET";
                pexcelsheet.Value = data;
                OracleParameter dd = cmd2.Parameters.Add(pexcelsheet);
                int PnotesCount = cmd2.ExecuteNonQuery();
                objConn.Close();

                  result = "File Transfered and processed" + lcMsg;
            }
            catch (Exception Ex)
            {
                // On failure the message is built with the full stack trace, the connection is
                // closed and the error is logged. The text is rethrown when ErrorHelper.HasError
                // recognises it; otherwise it is returned as the result.
                _ldclassLibrary.gcErrormessage = "Error Message : " + Ex.Message + Environment.NewLine + "Method Name : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "Error Location " + Ex.StackTrace;

                objConn.Close();

                _ldclassLibrary.WriteToErrorLog(_ldclassLibrary.gcErrormessage, "", "Create Demat Instruction Process", _ldclassLibrary.gcFirmnumber, _ldclassLibrary.gcUserid, "");
                result = _ldclassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(result)) throw new System.Exception(result);
            }
            return result;
        }

        /// <summary>
        /// Uploads the file, takes the directory from GetDirPathSC and runs sebibankbalscan. Errors
        /// are not thrown: the exception message comes back in place of "File Transfered", so
        /// callers must inspect the returned text.
        /// </summary>
        public string ExcSebibankbal(string tcFile)
        {
            string lcResult = null;

            DbCommand cmd = null;

            try
            {

                string lcmessage = "Scanning Bank bal";

                new dalLDClassLibrary(_gloUser).OptionHistory("LICENSE", lcmessage, 2641, "FULLLOGS", "", "", 0, true);

                CheckDownloadFileName(tcFile);

                // The upload goes through dalLDClassLibrary with the full local path rather than
                // through the FTP helper used by the other methods.
                new dalLDClassLibrary(_gloUser).Serverfileupload(bllBase.getDownloadPath() + tcFile);

                string lcLocation = new dalLDClassLibrary(_gloUser).GetDirPathSC();


                // Gets the firm, financial year, bare file name and the directory from
                // GetDirPathSC.
                cmd = database.GetStoredProcCommand("sebibankbalscan");
                database.AddInParameter(cmd, "pc_firmnumber", DbType.String, _gloUser.FirmNumber);
                database.AddInParameter(cmd, "pc_finyear", DbType.String, _gloUser.FinancialYear);
                database.AddInParameter(cmd, "pc_cfilename", DbType.String, tcFile);
                database.AddInParameter(cmd, "pc_dirpath", DbType.String, lcLocation);
                int response = database.ExecuteNonQuery(cmd);
                lcResult = "File Transfered";
                return lcResult;
            }


            catch (System.Exception ex)
            {
                // Any failure, including a rejected file name, becomes the return value.
                lcResult = ex.Message;
            }

            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            return lcResult;
        }
        #endregion
        #region UpdateNoticeIssued
        /// <summary>
        /// Sets NEWBOOKTYPE to 1 and stamps UPLOADPROCTIME on NSECOR rows for each ISIN and
        /// application symbol pair in the list, in one array-bound execution. The WHERE clause
        /// limits rows to corporate code 90, a fixed settlement number and type, CAN NPTY, the
        /// user's firm and rows still at NEWBOOKTYPE 0, so running the same list again changes no
        /// further rows.
        /// </summary>
        public string UpdateNoticeIssued(List<BookTypeTransfer> lstScripUpdate, string tcFilename)
        {
            OracleTransaction oTrans = null;

            OracleCommand oCmd = new OracleCommand();

            oCmd.Connection = _ldclassLibrary.gcConn;

            string retMessage = string.Empty;

            //To store the Scripnames in list
            List<string> updISIN = new List<string>();

            List<string> updAppliSymbol = new List<string>();

            // The two lists are filled in step, so position i of each holds the same item's ISIN
            // and symbol; a null list throws here, before the try.
            foreach (BookTypeTransfer bItem in lstScripUpdate)
            {
                updISIN.Add(bItem.cSecISIN);

                updAppliSymbol.Add(bItem.cSecAppliSymbol);
            }
            try
            {
                // An empty list executes and logs nothing and returns an empty string, though the
                // connection still goes to DBConnection.Kill.
                if (updISIN.Count > 0)
                {
                    oTrans = _ldclassLibrary.gcConn.BeginTransaction();

                    oCmd.Transaction = oTrans;
                    oCmd.CommandText = "UPDATE NSECOR SET NEWBOOKTYPE = 1,UPLOADPROCTIME = SYSDATE WHERE";

                    oCmd.CommandText += " ISIN=:ISIN AND APPLISTKSYMBOL=:APPLISTKSYMBOL AND CORPCODE=90 ";

                    oCmd.CommandText += " AND SETTLEMENTNO='2009001' AND SETTLEMENTTYPE='N' AND CAN='NPTY' AND FIRMNO = :FIRMNO";

                    oCmd.CommandText += " AND NEWBOOKTYPE=0";

                    oCmd.CommandType = CommandType.Text;

                    // With named binding and array binding, ArrayBindCount sets how many times the
                    // statement runs, and each parameter value is an array of that length. With 3
                    // items the update runs 3 times, the i-th run using the i-th ISIN, symbol and
                    // firm number.
                    oCmd.BindByName = true;

                    oCmd.ArrayBindCount = Convert.ToInt32(updISIN.Count);

                    // The name is checked before its size is read for the import status record. If
                    // the file is missing under the download folder, FileInfo.Length throws and
                    // the transaction opened above is rolled back.
                    CheckDownloadFileName(tcFilename);

                    new dalLDClassLibrary(_gloUser).setFileimpexpstat(DateTime.Now, "NSEIMPORT", bllBase.getDownloadPath() + tcFilename, "", "", 0, 0, 0, new FileInfo(bllBase.getDownloadPath() + tcFilename).Length, DateTime.Now);
                    #region buildparameter
                    OracleParameter pISIN = new OracleParameter("ISIN", OracleDbType.Char);

                    OracleParameter pAppliSymbol = new OracleParameter("APPLISTKSYMBOL", OracleDbType.Char);

                    OracleParameter pFirmNo = new OracleParameter("FIRMNO", OracleDbType.Varchar2);

                    pISIN.Value = updISIN.ToArray();

                    pAppliSymbol.Value = updAppliSymbol.ToArray();

                    // The firm number is repeated once per item because every array-bound
                    // parameter needs a value for each execution.
                    pFirmNo.Value = Enumerable.Repeat(_gloUser.FirmNumber, updISIN.Count).ToArray();

                    oCmd.Parameters.Clear();

                    OracleParameter fName = oCmd.Parameters.Add(pISIN);

                    OracleParameter fCode = oCmd.Parameters.Add(pAppliSymbol);

                    oCmd.Parameters.Add(pFirmNo);
                    #endregion
                    // Runs all array rows in one call, inside the transaction opened above.
                    int i = oCmd.ExecuteNonQuery();

                    oTrans.Commit();

                    retMessage = "Scrips successfully updated as Note Issued";
                }
            }
            catch (Exception Ex)
            {
                // Errors come back as the message text instead of being thrown, after the open
                // transaction is rolled back.
                retMessage = Ex.Message;

                if (oTrans != null)
                {
                    oTrans.Rollback();
                }
            }
            finally
            {
                DBConnection.Kill(_ldclassLibrary);
            }
            return retMessage;
        }

        #endregion
    }
}
