/*
 * Loads uploaded margin, pledge, holding, scrip and transfer files into an Oracle database through
 * stored procedures and array-bound inserts, returning a DataTable or a status string. Methods
 * that take a file name first check it with EnsureInsideFolder, upload it with WebRequestput, and
 * read every helper failure from the shared loLDCommon.gcErrormessage. They then run a procedure
 * and sometimes download the files it produced. CopytoServer is the dispatcher: one switch on the
 * option name picks the procedure, log folders and log number, and a second switch binds that
 * procedure's parameters. importstatecity and RtgsNeftImport parse local files themselves and
 * report problems through gcErrormessage with a null result rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Data.SqlTypes;


namespace DAL
{
    public class dalImportMarginStatement : DalDispose
    {

        /// <summary>
        /// Enterprise Library database for the current user; runs the stored procedures and scalar
        /// query in CopytoServer and ImportPTSTInfo.
        /// </summary>
        private Database moDb;
        /// <summary>
        /// Shared connection and error holder. Helpers write gcErrormessage here, gcConn carries
        /// transactions and adapters, and gcFirmnumber and gcYear supply values bound in
        /// CopytoServer.
        /// </summary>
        private ldclasslibrary loLDCommon = null;
        /// <summary>
        /// User whose FirmNumber and FinancialYear are bound in several calls; it is also passed to
        /// Initconnection and the option-history logger.
        /// </summary>
        private modUser mUser = null;


        public dalImportMarginStatement(modUser currUser)
        {
            loLDCommon = new Ldcommon.ldclasslibrary();
            mUser = currUser;
            moDb = DBHelper.GetDatabase(mUser);
            // Initialises the shared connection once; methods that end with DBConnection.Kill call
            // Initconnection again before their next database work.
            DBConnection.Initconnection(currUser, loLDCommon);
        }

        /// <summary>
        /// Local download folder; the same value is the prefix for every upload source and download
        /// target in this class.
        /// </summary>
        public string DirPath()
        {
            return bllBase.getDownloadPath();
        }

        /// <summary>
        /// Builds './&lt;generated name&gt;UPLOAD.txt' and lets the scrip-book helper rewrite the
        /// path by reference. The result is only its file-name part; for example, an unchanged path
        /// gives '&lt;generated name&gt;UPLOAD.txt'. The finally block kills the connection and
        /// disposes the helper even when an error is thrown to the caller.
        /// </summary>
        public string Bloombergcode()
        {
            string lcPath = "./" + bllBase.getFileName() + "UPLOAD.txt";
            scripbookactivation.scripbookactive lo = new scripbookactivation.scripbookactive();
            try
            {
                lo.Bloombergcode(loLDCommon, ref lcPath, bllBase.getDownloadPath());
                string lcResult = this.loLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcResult))
                {
                    throw new Exception(lcResult);
                }
            }
            finally
            {
                DBConnection.Kill(loLDCommon);
                lo.Dispose();
                lo = null;
            }
            return System.IO.Path.GetFileName(lcPath);
        }

        private GetDirPath GetDirPath(DataTable dtOutput)
        {
            return new GetDirPath { DirPath = dtOutput.Rows[0][0].ToString() };
        }

        /// <summary>
        /// Logs the option, checks and uploads the scrip master file, and has Mcxscripmaster read
        /// the local copy. It returns the rows, or null on any failure, including a rejected file
        /// name.
        /// </summary>
        public DataTable GetMCXContract(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcScripmasterfile, GetDirPath tcOutputlocation)
        {
            string lcResult = null;
            DataTable dtOutput = new DataTable();
            string lcDirpath = string.Empty;
            try
            {
                string lcPath = "./SCRIPBOOK";
                dalLDClassLibrary lodall = new dalLDClassLibrary(mUser);
                lodall.OptionHistory("Trade", lcPath, 1428, "File download and database update start time", "", "", 0, true);
                string bloomdownloadPath = bllBase.getDownloadPath();
                // Re-initialises the connection because earlier calls on this instance may have
                // killed it in their finally blocks.
                string lcIncrlogfile = DBConnection.Initconnection(mUser, loLDCommon);
                lcDirpath = tcOutputlocation.DirPath;
                // Runs inside the try block, so a name that escapes the download folder, such as
                // '..\x.csv', is caught and yields null rather than an exception.
                EnsureInsideFolder(bloomdownloadPath, tcScripmasterfile);
                ftpservertransfer.WebRequestput.Serverfileupload("", bloomdownloadPath + tcScripmasterfile, tcScripmasterfile, loLDCommon);
                lcIncrlogfile = this.loLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcIncrlogfile))
                {
                    throw new Exception(lcIncrlogfile);
                }

                scripbookactivation.scripbookactive lo = new scripbookactivation.scripbookactive();
                // Reads the file from the same local path it was uploaded from; the two new
                // ldclasslibrary instances are empty, and errors are still read from loLDCommon.
                dtOutput = lo.Mcxscripmaster(0, tcExchangecode, tcBooktypecode, tnSettlement, loLDCommon, bloomdownloadPath + tcScripmasterfile, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary());
                lo.Dispose();
                lo = null;
                lcIncrlogfile = this.loLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcIncrlogfile)) throw new Exception(lcIncrlogfile);
                return dtOutput;
            }
            catch (Exception e)
            {
                // The message stays in a local variable only; the caller sees just the null
                // returned below.
                lcResult = e.Message;
            }
            finally
            {
                DBConnection.Kill(loLDCommon);
            }
            return null;
        }

        /// <summary>
        /// Returns the exception message on any failure. On success it returns an empty string,
        /// except for DeductEncashMark, which returns a 'PathIs|…|NoOfRows|…|PosttoPath|…' string.
        /// The option name decides the procedure, which files move, and which parameters are bound.
        /// </summary>
        public string CopytoServer(string tcFilename, string tcOptionName, DateTime tdTransactionDate, List<GetMarRiskMonitor> lstMarginMasterOptions, string tcBenDPID, string tcSegment, string tcExchange, int tnIsMutual, GetDirPath tcOutputlocation, string lcmainfilename = "")
        {
            DbCommand dbCommand = null;

            try
            {
                string lcResult = string.Empty;
                string tcStored = string.Empty;
                string lcDirpath = string.Empty;
                int lnNoofRows = 0;
                // Defaults to 1 and is bound only as TNCURRENTFILENO for the Pledge procedure; the
                // Holdings branch below reassigns it.
                long lnReadingNo = 1;
                string lcIncFilename = string.Empty;
                string lcBFileName = string.Empty;
                string lcMainPath = "./FTP_UPOLADDOWNLOAD/MRP";
                string lcfile = "./FTP_UPOLADDOWNLOAD/MRP";
                int lnLogno = 0;
                string lcDownloadPath = bllBase.getDownloadPath();
                // The name as passed in is checked before any option rewrites it; Pledge checks
                // its two rewritten names again further down.
                EnsureInsideFolder(lcDownloadPath, tcFilename);

                string lcIncrlogfile = DBConnection.Initconnection(mUser, loLDCommon);
                lcDirpath = tcOutputlocation.DirPath;
                // The option name is trimmed here and in the parameter switch. An unlisted option
                // keeps the default log folders, a log number of 0 and an empty procedure name.
                switch (tcOptionName.Trim())
                {
                    case "TurnOverPayOut":
                        tcStored = "TRACE.SP_IMP_MRP_RTO";
                        lcfile = "./FTP_UPOLADDOWNLOAD/MRP";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/MRP";
                        lnLogno = 1851;
                        break;
                    case "Pledge":
                        lcfile = "./FTP_UPOLADDOWNLOAD/PLEDGEDETAILS";
                        tcStored = "TRACE.SP_IMP_MRP_PLEDGE";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/MRP";
                        lnLogno = 2340;
                        break;
                    case "Holdings":
                        tcStored = "TRACE.SP_IMP_MRP_BOHOLDING";
                        lcfile = "./FTP_UPOLADDOWNLOAD/MRP";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/MRP";
                        lnLogno = 2183;
                        break;
                    case "PosttoPTI":
                        // Output name for the PTI procedure, for example './EXPORTPATH/BINARYPATH'
                        // followed by the date as MMddyyyy and '.txt'.
                        lcIncFilename = "./EXPORTPATH/BINARYPATH" + DateTime.Today.ToString("MMddyyyy") + ".txt";
                        lcfile = "./FTP_UPOLADDOWNLOAD/MRP";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/PTI";
                        tcStored = "TRACE.SP_IMP_MRP_PTI";
                        lnLogno = 22006;
                        break;
                    case "PosttoPTS":
                        lcfile = "./FTP_UPOLADDOWNLOAD/MRP";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/PTI";
                        tcStored = "TRACE.SP_IMP_MRP_PTS";
                        lnLogno = 21873;
                        break;
                    case "PayInStatement":
                        tcStored = "TRACE.SP_IMP_MRP_PAYINSTATEMENT";
                        lcfile = "./FTP_UPOLADDOWNLOAD/PAYINPAYOUT";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/PAYINPAYOUT";
                        lnLogno = 22014;
                        break;
                    case "PosttoExternal":
                        lcfile = "./FTP_UPOLADDOWNLOAD/MRP";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/PTI";
                        tcStored = "TRACE.SP_IMP_MRP_POOLPOSTOTHERACC";
                        lnLogno = 22002;
                        break;
                    case "PosttoMTF":
                        lcfile = "./FTP_UPOLADDOWNLOAD/MRP";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/PTI";
                        tcStored = "TRACE.SP_IMP_MRP_POSTTOMTFACCT";
                        lnLogno = 21947;
                        break;
                    case "AgeingPool":
                        // For NSE the file label stays MRP; any other exchange uses the ageing
                        // folder. The procedure name depends on both exchange and the mutual flag.
                        lcfile = tcExchange == "NSE" ? "./FTP_UPOLADDOWNLOAD/MRP" : "./FTP_UPOLADDOWNLOAD/AGEING";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/AGEING";
                        tcStored = fnAgeingPoolstorename(tcExchange, tnIsMutual);
                        lnLogno = 21907;
                        break;
                    case "PTIDeactivate":
                        lcfile = "./FTP_UPOLADDOWNLOAD/POSTTO";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/PTICOMPLETION";
                        tcStored = "TRACE.SP_IMP_MRP_PTIDEACTIVATE";
                        lnLogno = 21754;
                        break;
                    case "NetBalanceProcess":
                        tcStored = "TRACE.SP_IMP_MRP_NETBAL";
                        lcfile = "./FTP_UPOLADDOWNLOAD/POSTTO";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/PTICOMPLETION";
                        lnLogno = 21815;
                        break;
                    case "AgeingPoolRefresh":
                        tcStored = "trace.sp_imp_positionagainstrialmargin";
                        lcfile = "./FTP_UPOLADDOWNLOAD/POSTTO";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/PTICOMPLETION";
                        lnLogno = 21757;
                        break;
                    case "DeductEncashMark":
                        tcStored = "TRACE.SP_IMP_MRP_DEDUCTENCSHMARK";
                        lcfile = "./FTP_UPOLADDOWNLOAD/DEDUCTENCASHMARK";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/DEDUCTENCASHMARK";
                        lnLogno = 2422;
                        break;
                    case "SecurityTransfer":
                        tcStored = "TRACE.SP_IMP_MRP_SECTRANSFER";
                        lcfile = "./FTP_UPOLADDOWNLOAD/SECURITYTRANSFER";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/SECURITYTRANSFER";
                        lnLogno = 2425;
                        break;
                    case "ScripMaster":
                        tcStored = "TRACE.SP_IMP_MRP_SCRIPMASTER";
                        lcfile = "./FTP_UPOLADDOWNLOAD/SCRIPMASTER";
                        lcMainPath = "./FTP_UPOLADDOWNLOAD/SCRIPMASTER";
                        lnLogno = 22507;
                        break;
                }
                // Logged after the switch so the entry carries the folders and number selected for
                // this option.
                new dalLDClassLibrary(mUser).OptionHistory(lcMainPath, lcfile, lnLogno, "File download and database update start time", "", "", 0, true);
                // The uploaded file is first rewritten by riskinfo.RtgsNeftImport into a new file,
                // whose name replaces tcFilename for the upload and the procedure. Initconnection
                // then runs again, so the procedure call below starts from an initialised
                // connection.
                if (tcOptionName == "SecurityTransfer")
                {
                    riskdetails.riskinfo loRiskinfo = new riskdetails.riskinfo();
                    DataTable My_Excel_table = loRiskinfo.RtgsNeftImport(0, loLDCommon, lcDownloadPath + tcFilename, lcDownloadPath, out lcBFileName);
                    lcIncrlogfile = this.loLDCommon.gcErrormessage;
                    loRiskinfo.Dispose();
                    loRiskinfo = null;
                    if (ErrorHelper.HasError(lcIncrlogfile)) throw new Exception(lcIncrlogfile);
                    tcFilename = System.IO.Path.GetFileName(lcBFileName);
                    lcIncrlogfile = DBConnection.Initconnection(mUser, loLDCommon);
                }
                // Pledge sends two files built from the same base name. For example, 'abc' becomes
                // './FTP_UPOLADDOWNLOAD/MRP/abc.txt' and
                // 'FTP_UPOLADDOWNLOAD/PLEDGEDETAILS/abc.txt', and both are checked against the
                // download folder.
                if (tcOptionName == "Pledge")
                {
                    lcBFileName = "./FTP_UPOLADDOWNLOAD/MRP/" + tcFilename + ".txt";
                    tcFilename = "FTP_UPOLADDOWNLOAD/PLEDGEDETAILS/" + tcFilename + ".txt";
                    EnsureInsideFolder(lcDownloadPath, lcBFileName);
                    EnsureInsideFolder(lcDownloadPath, tcFilename);
                }
                // The main upload uses tcFilename as already rewritten for SecurityTransfer or
                // Pledge.
                ftpservertransfer.WebRequestput.Serverfileupload("", lcDownloadPath + tcFilename, tcFilename, loLDCommon);
                lcIncrlogfile = this.loLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcIncrlogfile)) throw new Exception(lcIncrlogfile);
                if (tcOptionName == "Pledge")
                {
                    ftpservertransfer.WebRequestput.Serverfileupload("", lcDownloadPath + lcBFileName, lcBFileName, loLDCommon);
                    lcIncrlogfile = this.loLDCommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcIncrlogfile)) throw new Exception(lcIncrlogfile);
                }
                // A holdings file must start with a line holding the count of the lines after it.
                // Four lines starting with '3' pass. A first line of '5' gives 'File not uploaded
                // completely', a non-number gives 'Invalid File', and an empty file gives 'No Data
                // in the file'.
                if (tcOptionName.Trim() == "Holdings")
                {
                    lnNoofRows = File.ReadAllLines(lcDownloadPath + tcFilename).Count();
                    if (!(lnNoofRows > 0))
                    {
                        throw new Exception("No Data in the file");
                    }

                    IEnumerable<string> lcvalues = File.ReadLines(lcDownloadPath + tcFilename).Take(1);
                    string lcratingscsv = lcvalues.First();
                    int myNumber = 0;
                    if (!int.TryParse(lcratingscsv, out myNumber))
                    {
                        throw new Exception("Invalid File");
                    }

                    if (myNumber != (lnNoofRows - 1))
                    {
                        throw new Exception("File not uploaded completely");
                    }

                    // Takes FTR_NO from the first row in descending order. Oracle sorts nulls
                    // first under DESC, so a null FTR_NO yields 1 through NVL.
                    dbCommand = moDb.GetSqlStringCommand("SELECT NVL(FTR_NO,1) FROM TRACE.HISTORY_MRP_BOHOLDING ORDER BY FTR_NO DESC FETCH FIRST 1 ROWS ONLY");
                    dbCommand.CommandType = CommandType.Text;

                    if (lnNoofRows > 0)
                    {
                        lnReadingNo = 0;
                        // ExecuteScalar returns null when the history table is empty, and
                        // Convert.ToInt32 turns that into 0.
                        lnReadingNo = Convert.ToInt32(moDb.ExecuteScalar(dbCommand));
                        for (int i = 0; i < (lnNoofRows - 2); i++)
                        {
                            moDb.ExecuteScalar(dbCommand);
                        }
                    }
                }
                // Each case binds the parameters of the procedure chosen above. The names must
                // match that procedure's parameters, and options without a case fall to the
                // default list.
                dbCommand = moDb.GetStoredProcCommand(tcStored);
                switch (tcOptionName.Trim())
                {
                    case "TurnOverPayOut":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFYEAR", DbType.String, loLDCommon.gcYear);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        if (tcOptionName.Trim() == "ScripMaster") moDb.AddInParameter(dbCommand, "TDSTARTDATE", DbType.String, lcmainfilename);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        break;
                    case "Pledge":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFYEAR", DbType.String, loLDCommon.gcYear);
                        moDb.AddInParameter(dbCommand, "TNCURRENTFILENO", DbType.Int32, lnReadingNo);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        moDb.AddInParameter(dbCommand, "TNLOGNO", DbType.Int32, lnLogno);
                        // Flags taken from the selected options: TCPDFFILE is 1 when any option is
                        // PLEDGE or REVOKE, and TCCSVFILE is 1 when any is SAHIPLAY. For example,
                        // options PLEDGE and DALELONG give 1, 0 and 'D' for TCSAHIPLAYORDALE.
                        moDb.AddInParameter(dbCommand, "TCPDFFILE", DbType.Int32, (lstMarginMasterOptions.Any(x => x.ValueMem == "PLEDGE" || x.ValueMem == "REVOKE")) ? 1 : 0);
                        moDb.AddInParameter(dbCommand, "TCCSVFILE", DbType.Int32, (lstMarginMasterOptions.Any(x => x.ValueMem == "SAHIPLAY")) ? 1 : 0);
                        moDb.AddInParameter(dbCommand, "TNINVOKEACTION", DbType.Int32, 0);
                        moDb.AddInParameter(dbCommand, "TCERRORNO", DbType.String, String.Empty);
                        moDb.AddInParameter(dbCommand, "TCSAHIPLAYORDALE", DbType.String, (lstMarginMasterOptions.Any(x => x.ValueMem == "DALELONG")) ? "D" : string.Empty);
                        break;
                    case "Holdings":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        moDb.AddInParameter(dbCommand, "TCSEGMENT", DbType.String, tcSegment);
                        break;
                    case "PosttoPTI":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFYEAR", DbType.String, loLDCommon.gcYear);
                        // Taking the date part removes the time of day before the value is bound.
                        moDb.AddInParameter(dbCommand, "TDTRANDATE", DbType.DateTime, tdTransactionDate.Date);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCOUTPUTFILENAME", DbType.String, lcIncFilename);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        break;
                    case "PosttoPTS":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TDTRANDATE", DbType.DateTime, tdTransactionDate.Date);
                        moDb.AddInParameter(dbCommand, "TCDPID", DbType.String, tcBenDPID);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        break;
                    case "PayInStatement":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFYEAR", DbType.String, loLDCommon.gcYear);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        // The parameter named TDTRANDATE receives tcSegment as a string for this
                        // procedure.
                        moDb.AddInParameter(dbCommand, "TDTRANDATE", DbType.String, tcSegment);
                        break;
                    case "PosttoExternal":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        break;
                    case "PosttoMTF":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFYEAR", DbType.String, loLDCommon.gcYear);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        break;
                    case "AgeingPool":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        moDb.AddInParameter(dbCommand, "TCSEGMENT", DbType.String, tcSegment);
                        // TCISMUTUAL is bound only for NSE, whose procedure name is also the only
                        // one here chosen by both exchange and mutual flag.
                        if (tcExchange == "NSE") moDb.AddInParameter(dbCommand, "TCISMUTUAL", DbType.String, tnIsMutual);
                        break;
                    case "PTIDeactivate":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TDTRANDATE", DbType.DateTime, tdTransactionDate.Date);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        break;
                    case "NetBalanceProcess":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        break;
                    case "AgeingPoolRefresh":
                        moDb.AddInParameter(dbCommand, "tcfirmno", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "tdtrandate", DbType.DateTime, tdTransactionDate.Date);
                        moDb.AddInParameter(dbCommand, "tcfilename", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "tcpath", DbType.String, lcDirpath);
                        break;
                    case "DeductEncashMark":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        // Three output parameters come back from this procedure and are read after
                        // execution: two file paths and a row count.
                        moDb.AddOutParameter(dbCommand, "TCBINARYHOLDINGPATH", DbType.AnsiString, 2000);
                        moDb.AddOutParameter(dbCommand, "TNNOOFROWS", DbType.Int32, 500);
                        moDb.AddOutParameter(dbCommand, "TCBINARYHOLDINGONEPATH", DbType.AnsiString, 2000);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        break;
                    case "SecurityTransfer":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        moDb.AddInParameter(dbCommand, "TCEXCHANGE", DbType.String, tcExchange);
                        break;
                    case "DebarredEntityArchiveRecord":
                        // A fresh GUID string is passed as a unique value on each call.
                        string guid = string.Format("{0}", Guid.NewGuid());
                        moDb.AddInParameter(dbCommand, "TCFLNMRTMPR1", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCFLNMRTMPR2", DbType.String, lcBFileName);
                        moDb.AddInParameter(dbCommand, "TCUNIQUEVALUE", DbType.String, guid);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        break;
                    case "ScripMaster":
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCINCRSCRIPFILE", DbType.String, lcBFileName);
                        moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                        break;
                    default:
                        moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                        moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, loLDCommon.gcFirmnumber);
                        moDb.AddInParameter(dbCommand, "TCFYEAR", DbType.String, loLDCommon.gcYear);
                        moDb.AddInParameter(dbCommand, "TDTRANDATE", DbType.DateTime, tdTransactionDate.Date);
                        // The default list adds an output status parameter of up to 500
                        // characters; its value is not read afterwards.
                        moDb.AddOutParameter(dbCommand, "TCOPTIONSTATUS", DbType.AnsiString, 500);
                        break;
                }

                // The procedure runs through the Enterprise Library database; errors are still
                // collected from loLDCommon.gcErrormessage.
                int lnRowAffected = moDb.ExecuteNonQuery(dbCommand);
                lcIncrlogfile = this.loLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcIncrlogfile)) throw new Exception(lcIncrlogfile);
                lcResult = string.Empty;

                if (tcStored == "TRACE.SP_IMP_MRP_DEDUCTENCSHMARK")
                {
                    string lcoutputFile1path = Convert.ToString(moDb.GetParameterValue(dbCommand, "TCBINARYHOLDINGPATH"));
                    int lnOutputRows = Convert.ToInt32(moDb.GetParameterValue(dbCommand, "TNNOOFROWS"));
                    string lcoutputFile2path = Convert.ToString(moDb.GetParameterValue(dbCommand, "TCBINARYHOLDINGONEPATH"));

                    // The first output file is downloaded only when the procedure returned a path.
                    // The second is fetched only when gcErrormessage then begins with 'GU';
                    // otherwise the first path is blanked, so the caller gets an empty PathIs
                    // value.
                    if (!string.IsNullOrWhiteSpace(lcoutputFile1path))
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcoutputFile1path, "", bllBase.getDownloadPath() + lcoutputFile1path, loLDCommon);

                        lcResult = this.loLDCommon.gcErrormessage;
                        if (!string.IsNullOrWhiteSpace(lcResult) && lcResult.Substring(0, 2) == "GU")
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcoutputFile2path, "", bllBase.getDownloadPath() + lcoutputFile2path, loLDCommon);
                            lcResult = this.loLDCommon.gcErrormessage;
                            if (ErrorHelper.HasError(lcResult)) throw new Exception(lcResult);
                        }
                        else lcoutputFile1path = "";
                    }
                    // For example, paths 'a.txt' and 'b.txt' and 12 rows give
                    // 'PathIs|a.txt|NoOfRows|12|PosttoPath|b.txt'.
                    return "PathIs|" + lcoutputFile1path + "|NoOfRows|" + lnOutputRows + "|PosttoPath|" + lcoutputFile2path;
                }
                else if (tcOptionName.Trim() == "ScripMaster")
                {
                    string lcDownscripfile = bllBase.getDownloadPath();
                    ftpservertransfer.WebRequestput.Serverfiledownload("", tcFilename, "", lcDownscripfile + tcFilename, loLDCommon);
                    lcIncrlogfile = this.loLDCommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcIncrlogfile)) throw new Exception(lcIncrlogfile);
                }

                if (ErrorHelper.HasError(lcIncrlogfile))
                {
                    throw new Exception(lcIncrlogfile);
                }

                return lcResult;
            }
            catch (Exception e)
            {
                // Errors come back as text, so callers tell success by an empty string, or by the
                // PathIs prefix for DeductEncashMark.
                return e.Message;
            }
            finally
            {
                // Kills the shared connection and disposes the command on every path; the next
                // call must initialise the connection again.
                DBConnection.Kill(loLDCommon);
                if (dbCommand != null) dbCommand.Dispose();
            }
        }



        /// <summary>
        /// Uploads the file, runs the debarred-entity procedure in a transaction, reads
        /// TRACE.LDCLNTADD_HOLD in full and commits. On success cResult stays empty; on failure it
        /// is 'An error occurred.' plus the message, with a null table.
        /// </summary>
        public DataTable InsertDebarredEntity(string tcFilename, string tcOptionName, out string cResult, GetDirPath tcOutputlocation)
        {
            cResult = "";
            string lcstorename = String.Empty;
            string lcDirpath = string.Empty;
            DataTable dtVal = new DataTable();
            OracleTransaction loTrns = null;
            try
            {
                // The transaction is opened before the upload and name check, so the catch block
                // rolls back whatever the procedure did when a later step fails.
                loTrns = loLDCommon.gcConn.BeginTransaction();
                string lcFile_Path = bllBase.getDownloadPath();
                EnsureInsideFolder(lcFile_Path, tcFilename);
                ftpservertransfer.WebRequestput.Serverfileupload("", lcFile_Path + tcFilename, tcFilename, loLDCommon);
                string lcErrormesagge = this.loLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormesagge))
                {
                    throw new Exception(lcErrormesagge);
                }

                lcDirpath = tcOutputlocation.DirPath;
                switch (tcOptionName)
                {
                    // Only this option name maps to a procedure; any other value leaves the
                    // command text empty.
                    case "DebarredEntityArchiveRecord":
                        lcstorename = "TRACE.SP_IMP_MRP_DEBARREDENTITY";
                        break;
                }

                OracleCommand loCmd = loLDCommon.gcConn.CreateCommand();
                loCmd.CommandText = lcstorename;
                loCmd.CommandType = CommandType.StoredProcedure;
                loCmd.Transaction = loTrns;
                loCmd.Connection = loLDCommon.gcConn;
                // ODP.NET binds by position unless BindByName is set, so these parameters must
                // follow the procedure's declared order.
                OracleParameter loparameter1 = loCmd.Parameters.Add(new OracleParameter("TCFIRMNO", OracleDbType.Char, mUser.FirmNumber, ParameterDirection.Input));
                loCmd.Parameters.Add(new OracleParameter("TCFILENAME", OracleDbType.Varchar2, tcFilename, ParameterDirection.Input));
                OracleParameter loparameter4 = loCmd.Parameters.Add(new OracleParameter("TCPATH", OracleDbType.Char, lcDirpath, ParameterDirection.Input));
                int lnRowAffected = loCmd.ExecuteNonQuery();

                lcErrormesagge = string.Empty;
                StringBuilder lcFromQuery = new StringBuilder();
                // The query runs on the same connection before Commit, so within the session it
                // sees the procedure's uncommitted rows.
                lcFromQuery.Append(@"select * from TRACE.LDCLNTADD_HOLD");
                loLDCommon.moDataadapter = new OracleDataAdapter(lcFromQuery.ToString(), loLDCommon.gcConn);
                int lcRowsaffected = loLDCommon.moDataadapter.Fill(dtVal);
                loTrns.Commit();
                lcErrormesagge = this.loLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormesagge)) throw new Exception(lcErrormesagge);
                return dtVal;
            }
            catch (Exception e)
            {
                // Rolls back only when a transaction was begun and is still attached to a
                // connection.
                if (loTrns != null && loTrns.Connection != null) loTrns.Rollback();
                cResult = "An error occurred." + e.Message;
                return null;
            }
            finally
            {
                DBConnection.Kill(loLDCommon);
            }
        }

        /// <summary>
        /// Resolves base plus name to a full path and requires it to start with the resolved base,
        /// ignoring case. For example, base 'C:\dl\' with '..\x.txt' resolves to 'C:\x.txt' and is
        /// rejected with 'Invalid file name.'. An empty or null base falls back to the current
        /// directory.
        /// </summary>
        private static void EnsureInsideFolder(string tcBasePath, string tcFilename)
        {
            string lcBase = string.IsNullOrEmpty(tcBasePath) ? Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar : Path.GetFullPath(tcBasePath);
            string lcFull = Path.GetFullPath((tcBasePath ?? string.Empty) + tcFilename);
            if (!lcFull.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("Invalid file name.");
            }
        }

        /// <summary>
        /// Maps an exchange name, trimmed, to its ageing-pool procedure. NSE picks the mutual-fund
        /// procedure when tnIsMutual is 1. DSE has a name only when tnIsMutual is 1, and unknown
        /// exchanges return an empty string.
        /// </summary>
        private string fnAgeingPoolstorename(string tcExchange, int tnIsMutual)
        {
            string lcstore = string.Empty;
            switch (tcExchange.Trim())
            {
                case "NSE":
                    lcstore = tnIsMutual == 1 ? "TRACE.SP_IMP_MRP_AGEINGPOOLMUTUALFUND" : "TRACE.SP_IMP_MRP_AGEINGPOOL";
                    break;
                case "BSE":
                    lcstore = "TRACE.BSE_IMP_MRP_AGEINGPOOL";
                    break;
                case "NCDEX":
                    lcstore = "TRACE.SP_IMP_MRP_NCDEXAGEINGPOOL";
                    break;
                case "MSEI":
                    lcstore = "TRACE.SP_IMP_MRP_MSCAGEINGPOOL";
                    break;
                case "MCX":
                    lcstore = "TRACE.SP_IMP_MRP_MCXAGEINGPOOL";
                    break;
                case "DSE":
                    if (tnIsMutual == 1)
                    {
                        lcstore = "TRACE.SP_IMP_MRP_DSEAGEINGPOOLMUTUAL";
                    }
                    break;
            }
            return lcstore;
        }
        /// <summary>
        /// Uploads the file, runs the DP transfer export procedure, and downloads the file it
        /// writes. It returns an empty string on success and the exception message otherwise.
        /// </summary>
        public string ImportPTSTInfo(string tcFilename, DateTime tdTransactionDate, List<GetMarRiskMonitor> lstMarginMasterOptions, GetDirPath tcOutputlocation)
        {
            DbCommand dbCommand = null;

            try
            {
                string lcResult = string.Empty;
                string tcStored = string.Empty;
                string lcDirpath = string.Empty;
                string lcOutputFilename = string.Empty;
                string lcFile = "./BINARYPATH";
                dalLDClassLibrary lodall = new dalLDClassLibrary(mUser);
                lodall.OptionHistory("Trade", lcFile, 2340, "File download and database update start time", "", "", 0, true);
                string Bloombergdownloadpath = bllBase.getDownloadPath();
                string lcIncrlogfile = DBConnection.Initconnection(mUser, loLDCommon);
                lcDirpath = tcOutputlocation.DirPath;
                EnsureInsideFolder(Bloombergdownloadpath, tcFilename);
                ftpservertransfer.WebRequestput.Serverfileupload("", Bloombergdownloadpath + tcFilename, tcFilename, loLDCommon);
                lcIncrlogfile = this.loLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcIncrlogfile)) throw new Exception(lcIncrlogfile);
                // The export file name changes each day, for example './EXPORTPATH/BINARYPATH'
                // followed by MMddyyyy and '.txt'; it is both the procedure's output name and the
                // download source.
                lcOutputFilename = "./EXPORTPATH/BINARYPATH" + DateTime.Today.ToString("MMddyyyy") + ".txt";
                tcStored = "TRACE.SP_IMP_MRP_DPTRANSFERINFOEXPORT";
                dbCommand = moDb.GetStoredProcCommand(tcStored);
                moDb.AddInParameter(dbCommand, "TCFIRMNO", DbType.String, mUser.FirmNumber);
                moDb.AddInParameter(dbCommand, "TCFYEAR", DbType.String, mUser.FinancialYear);
                moDb.AddInParameter(dbCommand, "TDTRANDATE", DbType.DateTime, tdTransactionDate.Date);
                moDb.AddInParameter(dbCommand, "TCFILENAME", DbType.String, tcFilename);
                moDb.AddInParameter(dbCommand, "TCOUTPUTFILENAME", DbType.String, lcOutputFilename);
                moDb.AddInParameter(dbCommand, "TCPATH", DbType.String, lcDirpath);
                moDb.ExecuteNonQuery(dbCommand);
                lcResult = string.Empty;
                string Dprecorddownloadpath = bllBase.getDownloadPath();
                // The download target is the local download path plus the same relative name the
                // procedure wrote.
                ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputFilename, "", Dprecorddownloadpath + lcOutputFilename, loLDCommon);
                lcIncrlogfile = this.loLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcIncrlogfile)) throw new Exception(lcIncrlogfile);

                return lcResult;
            }
            catch (Exception e)
            {
                return e.Message;
            }
            finally
            {
                DBConnection.Kill(loLDCommon);
                if (dbCommand != null) dbCommand.Dispose();
            }
        }
        /// <summary>
        /// Reads a pipe-separated file of code and name pairs and inserts them into
        /// CITYMASTERIMPORT in one array-bound statement. It returns an empty string on success. A
        /// blank or missing file name sets gcErrormessage, closes the connection and returns null.
        /// Exceptions here are not caught and reach the caller.
        /// </summary>
        public string importstatecity(string tcFileName)
        {
            string lcResult = string.Empty;
            string lcQuery1 = string.Empty;
            OracleTransaction loTrns = null;
            StreamReader objReader = null;

            DataTable dt = new DataTable();
            if (string.IsNullOrWhiteSpace(tcFileName))
            {
                loLDCommon.gcErrormessage = "Invalid file name.";
                if (loLDCommon.gcConn.State == ConnectionState.Open)
                {
                    loLDCommon.gcConn.Close();
                }
                return null;
            }
            else if (!System.IO.File.Exists(tcFileName))
            {
                loLDCommon.gcErrormessage = "Specified file [" + tcFileName + "] does not exists.";
                if (loLDCommon.gcConn.State == ConnectionState.Open)
                {
                    loLDCommon.gcConn.Close();
                }
                return null;
            }
            List<string> lstStateCode = new List<string>();
            List<string> lstCityCode = new List<string>();

            lcQuery1 = "SELECT CITYCODE,CITYNAME FROM CITYMASTERIMPORT";
            // 'WHERE 1=2' returns no rows, so Fill only gives dt the table's column layout for the
            // rows built below.
            lcQuery1 = lcQuery1 + " WHERE 1=2";
            loLDCommon.moDataadapter = new OracleDataAdapter(lcQuery1, loLDCommon.gcConn);
            int lcRowsAffected = loLDCommon.moDataadapter.Fill(dt);

            objReader = System.IO.File.OpenText(tcFileName);
            // The first line is read and discarded; only lines after it become rows, so a file
            // with just one line inserts nothing.
            string lcFile = objReader.ReadLine();
            while (!objReader.EndOfStream)
            {
                lcQuery1 = string.Empty;
                // Each line must have at least two fields. For example, 'C01|Name' gives code
                // 'C01' and name 'Name', while a line without '|' throws an index exception.
                string[] lcDataRow = objReader.ReadLine().Split('|');
                System.Data.DataRow dr = dt.NewRow();

                dr["CITYCODE"] = lcDataRow[0];
                dr["CITYNAME"] = lcDataRow[1];

                dt.Rows.Add(dr);

            }
            objReader.Close();


            for (int p = 0; p <= dt.Rows.Count - 1; p++)
            {
                lstStateCode.Add(Convert.ToString(dt.Rows[p]["CITYCODE"]));
                lstCityCode.Add(Convert.ToString(dt.Rows[p]["CITYNAME"]));
            }

            OracleCommand loCmd = loLDCommon.gcConn.CreateCommand();
            if (dt.Rows.Count > 0)
            {
                loTrns = loLDCommon.gcConn.BeginTransaction();
                loCmd.Transaction = loTrns;

                lcQuery1 = string.Empty;
                lcQuery1 = lcQuery1 + " Insert into CITYMASTERIMPORT(CITYCODE,CITYNAME) ";
                lcQuery1 = lcQuery1 + " values (:CITYCODE,:CITYNAME) ";
                loCmd.CommandText = lcQuery1;
                loCmd.CommandType = CommandType.Text;
                loCmd.BindByName = true;

                // Convert.ToInt16 caps the batch at 32767 rows; a larger file throws an overflow
                // exception before the insert.
                loCmd.ArrayBindCount = Convert.ToInt16(lstStateCode.Count());

                loCmd.Parameters.Clear();
                OracleParameter parameter1 = new OracleParameter("CITYCODE", OracleDbType.Char);
                OracleParameter parameter2 = new OracleParameter("CITYNAME", OracleDbType.Char);

                parameter1.Value = lstStateCode.ToArray();
                parameter2.Value = lstCityCode.ToArray();

                OracleParameter loParameter1 = loCmd.Parameters.Add(parameter1);
                OracleParameter loParameter2 = loCmd.Parameters.Add(parameter2);

                // One ExecuteNonQuery inserts every parsed row, inside a transaction committed
                // immediately afterwards.
                int lnRowAffected = loCmd.ExecuteNonQuery();
                loLDCommon.gcErrormessage = string.Empty;
                loTrns.Commit();
            }

            if (loLDCommon.gcConn.State == ConnectionState.Open)
            {
                loLDCommon.gcConn.Close();
            }
            return lcResult = string.Empty;
        }
        /// <summary>
        /// Logs the print date, then inserts one FIRM_PRINTING row per comma-separated client code
        /// in a single array-bound statement. It returns 'Successfully Updated Records', or the
        /// exception message after rolling back.
        /// </summary>
        public string InsertPrintingCharges(string tcClientCode, string tcReportCode, DateTime tdDateofPrint, int tnNoofCopies)
        {
            dalLDClassLibrary dalldbll = new dalLDClassLibrary(mUser);
            dalldbll.OptionHistory("Printcharges", "Date of Print is " + tdDateofPrint.ToShortDateString(), 2111, "File download and database update start time", "", "", 0, true);
            // Split always returns at least one element, so an empty tcClientCode still inserts
            // one row with an empty code. For example, 'A1,B2' inserts two rows.
            string[] strClientCodeStringToList = tcClientCode.Split(',');
            string lcmaxFTRNO = string.Empty; DbCommand dbCommand = null;
            string lcResult = string.Empty; string lcQuery = string.Empty;
            OracleTransaction loTrns = null;
            OracleCommand loCmd = loLDCommon.gcConn.CreateCommand();

            List<string> strClientCodeStringList = new List<string>();

            // Begun outside the try block, so a failure to start the transaction propagates to the
            // caller.
            loTrns = loLDCommon.gcConn.BeginTransaction();

            loCmd.CommandType = CommandType.Text;
            try
            {
                for (int k = 0; k <= (strClientCodeStringToList.Count() - 1); k++)
                {
                    strClientCodeStringList.Add(strClientCodeStringToList[k]);
                }

                if (strClientCodeStringList.Count > 0)
                {
                    OracleParameter loparameter1 = new OracleParameter("CLIENT_CODE", OracleDbType.Char, 10, ParameterDirection.Input);

                    lcQuery = "INSERT INTO FIRM_PRINTING ";
                    lcQuery = lcQuery + " ( CLIENT_CODE, FIRMNO, REP_CODE, DOP, UPD_BY, UPD_DT, NOOFCOPIES_PRINT, YEARCODE) ";
                    lcQuery = lcQuery + " VALUES( ";
                    lcQuery = lcQuery + " :CLIENT_CODE, :FIRMNO,";
                    // The report code and the updating user are stored in upper case.
                    lcQuery = lcQuery + " UPPER(:REP_CODE),";
                    lcQuery = lcQuery + " :DOP,";
                    lcQuery = lcQuery + " UPPER(:UPD_BY), :UPD_DT,";
                    lcQuery = lcQuery + " :NOOFCOPIES ,:YEARCODE)";
                    loCmd.CommandText = lcQuery;
                    loCmd.CommandType = CommandType.Text;
                    loCmd.Transaction = loTrns;
                    loCmd.BindByName = true;
                    int lnCount = Convert.ToInt32(strClientCodeStringList.Count());
                    loCmd.ArrayBindCount = lnCount;
                    loparameter1.Value = strClientCodeStringList.ToArray();
                    loCmd.Parameters.Clear();
                    loCmd.Parameters.Add(loparameter1);
                    // Each constant column is repeated once per client code, because array binding
                    // needs an equal-length array for every parameter.
                    loCmd.Parameters.Add(new OracleParameter("FIRMNO", OracleDbType.Varchar2) { Value = Enumerable.Repeat(Convert.ToString(mUser.FirmNumber), lnCount).ToArray() });
                    loCmd.Parameters.Add(new OracleParameter("REP_CODE", OracleDbType.Varchar2) { Value = Enumerable.Repeat(tcReportCode, lnCount).ToArray() });
                    loCmd.Parameters.Add(new OracleParameter("DOP", OracleDbType.Date) { Value = Enumerable.Repeat(tdDateofPrint.Date, lnCount).ToArray() });
                    loCmd.Parameters.Add(new OracleParameter("UPD_BY", OracleDbType.Varchar2) { Value = Enumerable.Repeat(Convert.ToString(loLDCommon.gcUserid), lnCount).ToArray() });
                    // DateTime.Now is read once and repeated, so every row of the batch carries
                    // the same update timestamp.
                    loCmd.Parameters.Add(new OracleParameter("UPD_DT", OracleDbType.Date) { Value = Enumerable.Repeat(DateTime.Now, lnCount).ToArray() });
                    loCmd.Parameters.Add(new OracleParameter("NOOFCOPIES", OracleDbType.Int32) { Value = Enumerable.Repeat(tnNoofCopies, lnCount).ToArray() });
                    loCmd.Parameters.Add(new OracleParameter("YEARCODE", OracleDbType.Varchar2) { Value = Enumerable.Repeat(Convert.ToString(mUser.FinancialYear), lnCount).ToArray() });

                    loCmd.ExecuteNonQuery();

                    lcResult = "Successfully Updated Records";

                }
                loTrns.Commit();
            }
            catch (Exception ex)
            {
                lcResult = ex.Message.ToString();
                if (loTrns != null) loTrns.Rollback();
            }
            finally
            {
                if (dbCommand != null) dbCommand.Dispose();
            }

            return lcResult;
        }

        /// <summary>
        /// Converts a tab-separated transfer file into a cleaned copy and a DataTable. Only lines
        /// with exactly ten fields are kept. On success tcFiletoimport holds the new file's path
        /// and gcErrormessage holds the row count as text. On every failure it returns null and
        /// leaves a message in gcErrormessage.
        /// </summary>
        public DataTable RtgsNeftImport(int tnDatasessionid, Ldcommon.ldclasslibrary loLdcommon, string tcRtgsNeftfile, string tcFilepath, out string tcFiletoimport)
        {
            tcFiletoimport = null;
            // Refuses to run when a 32-bit process runs on a 64-bit system, closing the connection
            // first.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loLdcommon.gcErrormessage = "Operation not allowed. The instance of the application is running in 32-bit on a x64 machine";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
            // Needs the caller's connection already open; the later Fill uses it directly.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Connection opening failure. Please contact administrator";
                return null;
            }
            DataTable dtstring = new DataTable();

            StreamWriter objWriter = null;
            StreamReader objReader = null;
            string lcQuery1 = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(tcRtgsNeftfile))
                {
                    loLdcommon.gcErrormessage = "Invalid file name.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                else
                {
                    if (!System.IO.File.Exists(tcRtgsNeftfile))
                    {
                        loLdcommon.gcErrormessage = "Specified file [" + tcRtgsNeftfile + "] does not exists.";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }


                string tcFilePath = string.Empty;
                // An empty output folder falls back to the system temp path, and a missing folder
                // is created through Createdirectory.
                if (tcFilepath.Trim() == "")
                {
                    tcFilePath = System.IO.Path.GetTempPath();
                }
                else
                {
                    tcFilePath = tcFilepath.Trim();
                }
                if (!System.IO.Directory.Exists(tcFilePath))
                {
                    bool lcresult = loLdcommon.Createdirectory(tcFilePath);
                    if (!lcresult)
                    {
                        return null;
                    }
                }

                lcQuery1 = string.Empty;
                lcQuery1 = @"Select DTR_ID,utr_number,tran_by,amount,tran_dt,sender_bkname,bank_name,branch_name,paymode,payment_mode,request_ref_no,remark";
                // 'where 1=2' fetches no rows, so Fill only gives dtstring its twelve columns.
                // DTR_ID and remark stay empty in every parsed row.
                lcQuery1 = lcQuery1 + @" from TRACE.TEMP_RTGSREPORT where 1=2";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery1, loLdcommon.gcConn);
                int lcRowsaffected = loLdcommon.moDataadapter.Fill(dtstring);

                // Output name is '<folder>\UNZIP\<user id>_RTGSNEFT_<yyyyMMddhhmmss>.TXT', placed
                // in an UNZIP subfolder of the chosen folder.
                string tcoutputfile = tcFilePath + @"\UNZIP\" + loLdcommon.gcUserid.Trim() + "_RTGSNEFT_" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".TXT";
                objWriter = new StreamWriter(tcoutputfile);
                bool FoundData = false;
                char Delimiter = Convert.ToChar(9);

                objReader = System.IO.File.OpenText(tcRtgsNeftfile);
                while (objReader.Peek() != -1)
                {
                    string[] lcDataRow = objReader.ReadLine().Split(Delimiter);
                    // Lines without exactly ten tab-separated fields are skipped silently. For
                    // example, a line with nine tabs is kept, while a blank line or one with an
                    // extra field is not.
                    if (lcDataRow.Length == 10)
                    {
                        DataRow dr = dtstring.NewRow();
                        dr["utr_number"] = lcDataRow[0];
                        dr["tran_by"] = lcDataRow[1];
                        dr["amount"] = lcDataRow[2];
                        dr["tran_dt"] = lcDataRow[3];
                        dr["sender_bkname"] = lcDataRow[4];
                        dr["bank_name"] = lcDataRow[5];
                        dr["branch_name"] = lcDataRow[6];
                        dr["paymode"] = lcDataRow[7];
                        dr["payment_mode"] = lcDataRow[8];
                        dr["request_ref_no"] = lcDataRow[9];
                        dtstring.Rows.Add(dr);
                        FoundData = true;
                    }
                }
                // A file with no ten-field line yields 'Invalid File' and null, after both streams
                // and the connection are closed.
                if (!FoundData)
                {
                    loLdcommon.gcErrormessage = "Invalid File";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    objWriter.Close();
                    objReader.Close();
                    return null;
                }
                for (int p = 0; p <= dtstring.Rows.Count - 1; p++)
                {
                    // Writes the ten fields back in their input order, each followed by a tab, so
                    // every output line ends with a tab.
                    objWriter.WriteLine(Convert.ToString(dtstring.Rows[p]["utr_number"]) + Convert.ToChar(9) + Convert.ToString(dtstring.Rows[p]["tran_by"]) + Convert.ToChar(9) + Convert.ToString(dtstring.Rows[p]["amount"]) + Convert.ToChar(9) + Convert.ToString(dtstring.Rows[p]["tran_dt"]) + Convert.ToChar(9) + Convert.ToString(dtstring.Rows[p]["sender_bkname"]) + Convert.ToChar(9) + Convert.ToString(dtstring.Rows[p]["bank_name"]) + Convert.ToChar(9) + Convert.ToString(dtstring.Rows[p]["branch_name"]) + Convert.ToChar(9) + Convert.ToString(dtstring.Rows[p]["paymode"]) + Convert.ToChar(9) + Convert.ToString(dtstring.Rows[p]["payment_mode"]) + Convert.ToChar(9) + Convert.ToString(dtstring.Rows[p]["request_ref_no"]) + Convert.ToChar(9));
                }
                objWriter.WriteLine("");
                if (objWriter != null)
                {
                    objWriter.Close();
                }
                if (objReader != null)
                {
                    objReader.Close();
                }
                tcFiletoimport = tcoutputfile;
                // On success gcErrormessage carries the row count, for example '25', rather than
                // an error text.
                loLdcommon.gcErrormessage = "" + dtstring.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return dtstring;
            }
            catch (Exception e)
            {
                int getLineNumber = 0;
                // Takes the number after 'line ' in the stack trace when one is present past its
                // start; otherwise the reported number stays 0.
                if (Regex.IsMatch(e.StackTrace, @"line\s\d+"))
                {
                    if (Regex.Match(e.StackTrace, @"line\s\d+").Index > 0)
                    {
                        getLineNumber = Convert.ToInt32(Regex.Match(e.StackTrace, @"line\s(\d+)").Groups[1].Value);
                    }
                }

                loLdcommon.gcErrormessage = "An error occurred." + e.Message + Environment.NewLine + "Function: " +
                                   MethodBase.GetCurrentMethod().Name + " Line No. " + getLineNumber.ToString();

                // Logs the method name, stack trace, composed message, firm, user and last query
                // text before the streams and connection are closed.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcQuery1);
                if (objWriter != null)
                {
                    objWriter.Close();
                }
                if (objReader != null)
                {
                    objReader.Close();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                tcFiletoimport = null;
                return null;
            }

        }

    }
}
