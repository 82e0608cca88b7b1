/*
 * Imports exchange market-rate and RMS files for a list of ModClMktBkpTyp records, each carrying a
 * file name, exchange, segment, operation, book type code, file type and a date range. For each
 * record the methods find the file under DbPath\ClientMasterBackup beside the application, send it
 * on through ftpservertransfer or hand it to a helper library, choose a stored procedure from the
 * operation, segment, book type and file type, and run it with the user's firm and financial year.
 * A failure in one record is caught and stored in that record's CRESPONSEMSG, and the loop moves
 * on to the next record. The same list is returned to the caller with these messages filled in.
 * The constructor must run first, because it builds currDatabase and objLDcls. Every method then
 * reads objLDcls.gcErrormessage after each external call and turns non-empty error text into an
 * exception.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using scripbookactivation;

namespace DAL
{
    public partial class dalClMktRateImp : DalDispose
    {
        /// <summary>
        /// Enterprise Library database for the current user. It runs the plain SQL in
        /// GetExchGroupCode and the stored procedures of the Feed and Import branches, except the
        /// Feed branch of ImportMarketRate, which goes through objLDcls.gcConn instead.
        /// </summary>
        Database currDatabase;
        /// <summary>
        /// Despite its name, this holds error text: either the string returned by
        /// DBConnection.Initconnection or a copy of objLDcls.gcErrormessage. Each check overwrites
        /// it, so it only ever holds the latest value.
        /// </summary>
        string lcModuleName;
        /// <summary>
        /// Connection and error holder shared by every method. Helpers write their failures into
        /// its gcErrormessage, and ImportMarketRate opens its Oracle transaction on its gcConn.
        /// </summary>
        Ldcommon.ldclasslibrary objLDcls = null;
        /// <summary>
        /// Supplies FirmNumber, FinancialYear, UserName and lcLicVal to the queries and procedure
        /// parameters below.
        /// </summary>
        Model.modUser ptModUser = null;
        string lcoutputfolloc = string.Empty;
        DbCommand objCmd = null;
        
        /// <summary>
        /// objLDcls must exist before Initconnection, because it is passed in. The string that
        /// Initconnection returns is discarded here, and the methods below read
        /// objLDcls.gcErrormessage before they query.
        /// </summary>
        public dalClMktRateImp(Model.modUser currUser)
        {
            objLDcls = new Ldcommon.ldclasslibrary();
            ptModUser = currUser; // User Detail
            currDatabase = DBHelper.GetDatabase(ptModUser);//Database Connection
            DBConnection.Initconnection(currUser, objLDcls, ""); // DataConnectivity

        }

        /// <summary>
        /// Prepares a value for use inside a quoted SQL literal. Null becomes an empty string, and
        /// each single quote is doubled, so AB'C becomes AB''C and still ends inside the quotes.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Resolves both paths to full form and throws unless the result starts with the resolved
        /// base folder, compared ignoring case. With base C:\app\DbPath\ClientMasterBackup\,
        /// "rate.csv" passes, while "..\..\x.csv" resolves to C:\app\x.csv and throws. A rooted
        /// fileName replaces the base inside Path.Combine, so it only passes when it already lies
        /// under that folder. A null or empty fileName resolves to the folder itself and passes.
        /// </summary>
        private static string PathInFolder(string baseDir, string fileName)
        {
            string root = Path.GetFullPath(baseDir);
            string full = Path.GetFullPath(Path.Combine(root, fileName ?? string.Empty));
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid file name: " + fileName);
            return full;
        }

        /// <summary>
        /// Builds the list of exchange codes as one result set with a single column, exchg_cd. The
        /// list holds every exchange group whose status is not 'C', one blank entry, a 'FOALL'
        /// entry, and one extra entry chosen by OptionCalled. The match on "Feed" is exact and
        /// case-sensitive, so "feed", null and any other value all get 'MCXTMGN_ALL' instead of
        /// 'FOALLTEMP'.
        /// </summary>
        public DataSet GetExchGroupCode(string OptionCalled)
        {
            DataSet returndataset = new DataSet();
            DbCommand cmd = null;
            StringBuilder strbdr = new StringBuilder();

            try
            {
                // UNION ALL keeps duplicate rows, so each branch contributes exactly the rows it
                // selects.
                strbdr.Append("select exchg_cd from exchangegroup where exchg_stat <>'C' ");
                strbdr.Append(" union all");
                strbdr.Append(" select '' as exchg_cd from dual");
                strbdr.Append(" union all");
                // One 'FOALL' row comes out for each frmwisereman row matching the firm. A firm
                // with no such row gets no 'FOALL', and a firm with two such rows gets it twice.
                strbdr.Append($" Select 'FOALL' as exchg_cd from frmwisereman Where frm_cd = '{SqlText(ptModUser.FirmNumber)}'");
                if (OptionCalled == "Feed")
                {
                    strbdr.Append(" union all Select 'FOALLTEMP' as exchg_cd from dual");
                }
                else
                {
                    strbdr.Append(" union all Select 'MCXTMGN_ALL' as exchg_cd from dual");
                }

                // Sorts the whole union by its only column, so the extra entries fall in
                // alphabetical place among the real exchange codes.
                strbdr.Append(" Order by 1");


                cmd = currDatabase.GetSqlStringCommand(strbdr.ToString());
                // Error text left in objLDcls by the constructor stops the call here, before any
                // query runs. The finally block below still disposes the command.
                lcModuleName = objLDcls.gcErrormessage;
                if (ErrorHelper.HasError(lcModuleName))
                    throw new Exception(lcModuleName);

                // The command is passed by ref to DBHelper.AddCursor with the name ":pCurrRecord"
                // before it is executed.
                DBHelper.AddCursor(ref cmd, ":pCurrRecord");
                returndataset = currDatabase.ExecuteDataSet(cmd);

                return returndataset;
            }
            finally
            {
                // Runs on success and on every exception. Only the command is disposed, and the
                // DataSet goes back to the caller.
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// Returns only the relative folder fragment. CopytoServer and ImportMarketRate build the
        /// same folder themselves by appending this text to the application base directory.
        /// </summary>
        public string DirPath()
        {
            return @"DbPath\ClientMasterBackup\";
        }

        /// <summary>
        /// Takes the first cell of the first row as the output directory. An empty table throws an
        /// IndexOutOfRangeException, and a DBNull cell gives an empty DirPath.
        /// </summary>
        private Model.GetDirPath OutputLocationmod(DataTable tblSysMast)
        {
            Model.GetDirPath outputloc = new Model.GetDirPath()
            {
                DirPath = tblSysMast.Rows[0][0].ToString()
            };

            return outputloc;
        }

        /// <summary>
        /// Handles each record according to lcCalledState. "Feed" sends the file and runs one
        /// procedure for DTRANDATE. "Import" sends the file and runs a procedure for every day from
        /// DTRANDATE to DENDDATE. "CopytoServer" passes the local file to scripbookactivation.
        /// "RMS" passes it to rmsfee, which fills the two out tables by ref. Any other state runs
        /// nothing, and the record gets whatever tcErrormsg holds from the previous record, which
        /// is empty for the first one. The connection is killed at the end in every case.
        /// </summary>
        public List<ModClMktBkpTyp> CopytoServer(List<ModClMktBkpTyp> ImpMktRateCl, string lcCalledState, out DataTable tblExchRmsImport, out DataTable tblRmsLevied, Model.GetDirPath tcOutputlocation)
        {
            try
            {
                string tcErrormsg = string.Empty;
                string strProcName = string.Empty;
                string tcFileName = string.Empty;
                string tcExchange = string.Empty;
                string tcToSegment = string.Empty;
                string tcOperation = string.Empty;
                string lcbooktypecode = string.Empty;
                string lcactualbooktype = string.Empty;
                // Placeholder values; every record overwrites both dates before they are used.
                DateTime lcFrmDate = DateTime.Today;
                DateTime lctoDate = DateTime.Today;
                DataTable tblExchRmsImport1 = new DataTable();
                tblExchRmsImport = new DataTable();
                tblRmsLevied = new DataTable();
                // Separate library instances handed to the RMS fee import and to Rbiratemaster,
                // apart from the shared objLDcls.
                Ldcommon.ldclasslibrary objldadon = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary objLdMaster = new Ldcommon.ldclasslibrary();
                DbCommand cmd = null;
                
                // BaseDirectory normally ends with a separator. With C:\app\ the folder becomes
                // C:\app\DbPath\ClientMasterBackup\, and every file name is resolved against it
                // through PathInFolder.
                string lcdbpath = System.AppDomain.CurrentDomain.BaseDirectory.ToString() + "DbPath\\ClientMasterBackup\\";

                #region
                // For every state except "RMS", at least one RmsDetail row with rms_cd AR or AS
                // and book_cd P or H must exist, matched on firmcd against the ptModUser's UserName.
                // With none, the whole call throws before any record gets a status.
                if (lcCalledState != "RMS")
                {
                    // Already-quoted list fragments spliced straight into the IN clauses. The
                    // error message below shows the rms_cd fragment as it stands.
                    string rms_cd = "'AR','AS'"; string book_cd = "'P','H'";

                    StringBuilder strQRms = new StringBuilder();
                    strQRms.Append("Select * from RmsDetail ");
                    // The firmcd column is matched against the user's UserName, not FirmNumber.
                    strQRms.Append($" Where firmcd = '{SqlText(ptModUser.UserName)}' ");
                    strQRms.Append($" And rms_cd in({rms_cd}) and book_cd in ({book_cd}) ");
                    DataTable dtRmsDetail = new dalLDClassLibrary(ptModUser).LD_DataTable(strQRms.ToString(), true);
                    lcModuleName = objLDcls.gcErrormessage;
                    if (ErrorHelper.HasError(lcModuleName)) throw new Exception(lcModuleName);
                    // A null table and an empty table are treated alike. This throw happens
                    // outside the per-record try, so it reaches the outer catch and the caller,
                    // and no record gets a message.
                    if (dtRmsDetail == null || dtRmsDetail.Rows.Count == 0)
                    {
                        tcErrormsg = "No Rms Detail Information available for Product Code :" + rms_cd + "";
                        throw new Exception(tcErrormsg);
                    }
                }

                #endregion

                // Each record has its own try/catch, so a failing record only sets its own
                // CRESPONSEMSG and the loop continues with the next record.
                foreach (var tempval in ImpMktRateCl)
                {
                    try
                    {
                        tcFileName = tempval.CNEWFILENAME;
                        tcExchange = tempval.CEXCHANGE;
                        // Trim and ToUpper make the segment, operation and book type
                        // case-insensitive. A null value throws a NullReferenceException, which
                        // the per-record catch stores as that record's message.
                        tcToSegment = tempval.CSEGMENTPERMITTED.Trim().ToUpper();
                        tcOperation = tempval.COPERATION.Trim().ToUpper();
                        lcFrmDate = tempval.DTRANDATE;
                        strProcName = string.Empty;
                        lctoDate = tempval.DENDDATE;
                        lcbooktypecode = tempval.CBOOKTYPECODE.Trim().ToUpper();
                        // CFILETYPE is neither trimmed nor upper-cased, so the file-type tests
                        // below need an exact match: "n" or "N " never selects
                        // nseclnfocompletedata_s.
                        lcactualbooktype = tempval.CFILETYPE;

                        // Stays 0 throughout this method and is passed to both Rbiratemaster and
                        // the RMS fee import.
                        Int32 tcPostingsno = 0;
                        // Re-initialises the shared connection for every record. The returned text
                        // is overwritten by the next check before anything reads it.
                        lcModuleName = DBConnection.Initconnection(ptModUser, objLDcls, "");

                        // Feed runs the chosen procedure once, for the record's DTRANDATE only.
                        // DENDDATE is ignored in this branch.
                        if (lcCalledState == "Feed")
                        {
                            // PathInFolder throws before the upload starts if the name resolves
                            // outside the backup folder. The upload's own errors arrive through
                            // gcErrormessage and are checked on the next line.
                            ftpservertransfer.WebRequestput.Serverfileupload("", PathInFolder(lcdbpath, tcFileName), tcFileName, objLDcls);
                            lcModuleName = objLDcls.gcErrormessage;
                            if (ErrorHelper.HasError(lcModuleName)) throw new Exception(lcModuleName);

                            // Picks the procedure from operation, segment, book type and file
                            // type. For example, DAILY with FO, book type FD and file type N gives
                            // nseclnfocompletedata_s. When no branch matches, strProcName keeps
                            // the empty value set for this record, and that empty name goes on to
                            // GetStoredProcCommand.
                            switch (tcOperation)
                            {
                                case "DAILY":
                                    if (tcToSegment == "FO")
                                    {
                                        if (lcbooktypecode == "FO" || lcbooktypecode == "FD" || lcbooktypecode == "FE" || lcbooktypecode == "FF" ||
                                            lcbooktypecode == "FG" || lcbooktypecode == "FH" || lcbooktypecode == "FI" || lcbooktypecode == "FJ")
                                        {
                                            if (lcactualbooktype == "N") { strProcName = "nseclnfocompletedata_s"; }
                                        }
                                    }
                                    else if (tcToSegment == "CM")
                                    {
                                        // Only in DAILY does CM accept HI as well as SP, and both
                                        // need file type D.
                                        if ((lcbooktypecode == "SP" || lcbooktypecode == "HI") && lcactualbooktype == "D") { strProcName = "bsecomcmratefunc"; }
                                    }
                                    break;
                                case "ALL":
                                    if (tcToSegment == "FO")
                                    {
                                        if (lcbooktypecode == "OA" || lcbooktypecode == "OC" || lcbooktypecode == "OD" || lcbooktypecode == "OE")
                                        {
                                            if (lcactualbooktype == "E") { strProcName = "nseratefunction"; }
                                            else if (lcactualbooktype == "M") { strProcName = "MCXCMfunction"; }
                                        }
                                    }
                                    else if (tcToSegment == "CM" && lcbooktypecode == "SP")
                                    {
                                        if (lcactualbooktype == "X") { strProcName = "bseforratefunc"; }
                                        else if (lcactualbooktype == "E") { strProcName = "bsecmallowance"; }
                                        else if (lcactualbooktype == "M") { strProcName = "bseforallowance"; }
                                    }
                                    break;
                                case "MCXALL":
                                    if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "X")
                                    {
                                        strProcName = "nseforratefunc";
                                    }
                                    break;
                                case "NSE":
                                    if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "D")
                                    {
                                        strProcName = "usecdsratefunc";
                                    }
                                    break;
                                case "ALLORNULL":
                                    if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "D")
                                    {
                                        strProcName = "usecdsfofunc";
                                    }
                                    break;
                                case "MW":
                                    if (tcToSegment == "FO" && (lcbooktypecode == "OA" || lcbooktypecode == "OD") && lcactualbooktype == "D")
                                    {
                                        strProcName = "bsefordspfunc";
                                    }
                                    break;
                                case "MCX":
                                    if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "D")
                                    {
                                        strProcName = "usecdsfo";
                                    }
                                    break;
                                case "RMS":
                                    // In the Feed branch the RMS case needs file type DCM. The
                                    // Import branch below maps D and DCM to two different
                                    // procedures.
                                    if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "DCM")
                                    {
                                        strProcName = "bsecmratefunc";
                                    }
                                    break;
                                case "BSE":
                                    if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "DCM")
                                    {
                                        strProcName = "bsecmwarehousefunc";
                                    }
                                    break;
                                default:
                                    break;

                            }

                            // All seven parameters are inputs. pTransDate is the record's start
                            // date and pOutputlocation is the caller's DirPath, the same for every
                            // record.
                            cmd = currDatabase.GetStoredProcCommand(strProcName);
                            currDatabase.AddInParameter(cmd, "pCOMPCD", DbType.String, ptModUser.FirmNumber);
                            currDatabase.AddInParameter(cmd, "pFINYEAR", DbType.String, ptModUser.FinancialYear);
                            currDatabase.AddInParameter(cmd, "pEXCHG", DbType.String, tcExchange);
                            currDatabase.AddInParameter(cmd, "pBOOKTYPE", DbType.String, lcbooktypecode);
                            currDatabase.AddInParameter(cmd, "pTransDate", DbType.DateTime, lcFrmDate);
                            currDatabase.AddInParameter(cmd, "pLOCATION", DbType.String, tcFileName);
                            currDatabase.AddInParameter(cmd, "pOutputlocation", DbType.String, tcOutputlocation.DirPath);
                            currDatabase.ExecuteNonQuery(cmd);

                            string lcTrantype = "5555";
                            // Logs one history entry for each record that completes in Feed state.
                            // The transaction type is passed as the integer parsed from the
                            // literal.
                            new dalLDClassLibrary(ptModUser).OptionHistory("Import Transaction", "Import Successfully", Convert.ToInt32(lcTrantype), "", "", "", 0, true, 1);
                            // Callers that test for success must compare against this exact
                            // spelling.
                            tcErrormsg = "Sucessfull";
                        }
                        else if (lcCalledState == "Import")
                        {
                            ftpservertransfer.WebRequestput.Serverfileupload("", PathInFolder(lcdbpath, tcFileName), tcFileName, objLDcls);
                            lcModuleName = objLDcls.gcErrormessage;
                            if (ErrorHelper.HasError(lcModuleName)) throw new Exception(lcModuleName);

                            // The range includes both ends, so DTRANDATE on the 1st and DENDDATE
                            // on the 3rd give three calls. If DENDDATE is earlier, the loop never
                            // runs and tcErrormsg is not set by this branch.
                            while (lcFrmDate <= lctoDate)
                            {


                                // Same routing as the Feed branch, except for four differences.
                                // ALL with CM and SP has no E mapping. ALLORNULL also maps DCM to
                                // bsecmpaybooborrowfunc. RMS maps D and DCM to different
                                // procedures. BSE needs file type D rather than DCM.
                                switch (tcOperation)
                                {
                                    case "DAILY":
                                        if (tcToSegment == "FO")
                                        {
                                            if (lcbooktypecode == "FO" || lcbooktypecode == "FD" || lcbooktypecode == "FE" || lcbooktypecode == "FF" ||
                                                lcbooktypecode == "FG" || lcbooktypecode == "FH" || lcbooktypecode == "FI" || lcbooktypecode == "FJ")
                                            {
                                                if (lcactualbooktype == "N") { strProcName = "nseclnfocompletedata_s"; }
                                            }
                                        }
                                        else if (tcToSegment == "CM")
                                        {
                                            if ((lcbooktypecode == "SP" || lcbooktypecode == "HI") && lcactualbooktype == "D") { strProcName = "bsecomcmratefunc"; }
                                        }
                                        break;
                                    case "ALL":
                                        if (tcToSegment == "FO")
                                        {
                                            if (lcbooktypecode == "OA" || lcbooktypecode == "OC" || lcbooktypecode == "OD" || lcbooktypecode == "OE")
                                            {
                                                if (lcactualbooktype == "E") { strProcName = "nseratefunction"; }
                                                else if (lcactualbooktype == "M") { strProcName = "MCXCMfunction"; }
                                            }
                                        }
                                        else if (tcToSegment == "CM" && lcbooktypecode == "SP")
                                        {
                                            if (lcactualbooktype == "X") { strProcName = "bseforratefunc"; }
                                            else if (lcactualbooktype == "M") { strProcName = "bseforallowance"; }
                                        }
                                        break;
                                    case "MCXALL":
                                        if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "X")
                                        {
                                            strProcName = "nseforratefunc";
                                        }
                                        break;
                                    case "NSE":
                                        if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "D")
                                        {
                                            strProcName = "usecdsratefunc";
                                        }
                                        break;
                                    case "ALLORNULL":
                                        if (tcToSegment == "CM" && lcbooktypecode == "SP")
                                        {
                                            if (lcactualbooktype == "D") { strProcName = "usecdsfofunc"; }
                                            else if (lcactualbooktype == "DCM") { strProcName = "bsecmpaybooborrowfunc"; }
                                        }
                                        break;
                                    case "MW":
                                        if (tcToSegment == "FO" && (lcbooktypecode == "OA" || lcbooktypecode == "OD") && lcactualbooktype == "D")
                                        {
                                            strProcName = "bsefordspfunc";
                                        }
                                        break;
                                    case "MCX":
                                        if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "D")
                                        {
                                            strProcName = "usecdsfo";
                                        }
                                        break;
                                    case "RMS":
                                        if (tcToSegment == "CM" && lcbooktypecode == "SP")
                                        {
                                            if (lcactualbooktype == "D") { strProcName = "bsecmratefunc"; }
                                            else if (lcactualbooktype == "DCM") { strProcName = "bsecmstatefitwitfunc"; }
                                        }
                                        break;
                                    case "BSE":
                                        if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "D")
                                        {
                                            strProcName = "bsecmwarehousefunc";
                                        }
                                        break;
                                    default:
                                        break;

                                }

                                // A new command is built for every day, using the same procedure
                                // name and only a different pTransDate.
                                cmd = currDatabase.GetStoredProcCommand(strProcName);
                                currDatabase.AddInParameter(cmd, "pCOMPCD", DbType.String, ptModUser.FirmNumber);
                                currDatabase.AddInParameter(cmd, "pFINYEAR", DbType.String, ptModUser.FinancialYear);
                                currDatabase.AddInParameter(cmd, "pEXCHG", DbType.String, tcExchange);
                                currDatabase.AddInParameter(cmd, "pBOOKTYPE", DbType.String, lcbooktypecode);
                                currDatabase.AddInParameter(cmd, "pTransDate", DbType.DateTime, lcFrmDate);
                                currDatabase.AddInParameter(cmd, "pLOCATION", DbType.String, tcFileName);
                                currDatabase.AddInParameter(cmd, "pOutputlocation", DbType.String, tcOutputlocation.DirPath);
                                currDatabase.ExecuteNonQuery(cmd);

                                tcErrormsg = "Sucessfull";

                                // Moves to the next day. The loop stops once the day passes
                                // DENDDATE.
                                lcFrmDate = lcFrmDate.AddDays(1);

                            }
                        }
                        else if (lcCalledState == "CopytoServer")
                        {
                            // No upload and no routing happen here. scripbookactivation reads the
                            // file from the local backup folder, using the record's settlement
                            // number, start date and operation.
                            scripbookactivation.scripbookactive objscripclo = new scripbookactivation.scripbookactive();
                            tblExchRmsImport1 = new DataTable();
                            tblExchRmsImport1 = objscripclo.Rbiratemaster(tcPostingsno, tcExchange, lcbooktypecode, tempval.NSettlement.ToString(), lcFrmDate,
                            objLDcls, PathInFolder(lcdbpath, tcFileName), new Ldcommon.ldclasslibrary(), objLdMaster, tcOperation);
                            // The helper is disposed before the error check. The check reads
                            // objLDcls, not the helper, so disposing it first does not lose the
                            // error text.
                            objscripclo.Dispose();
                            objscripclo = null;
                            lcModuleName = objLDcls.gcErrormessage;
                            if (ErrorHelper.HasError(lcModuleName)) throw new Exception(lcModuleName);

                            tcErrormsg = "Sucessfull";
                        }
                        else if (lcCalledState == "RMS")
                        {
                            // Passes both the main file and the COPTFILENAME file through
                            // PathInFolder, so either name can throw before the fee import starts.
                            // The two out tables reach the caller only through these ref
                            // arguments.
                            rmsfee.Rmsfeecalc objrms = new rmsfee.Rmsfeecalc();
                            tblExchRmsImport1 = new DataTable();
                            bool ff = objrms.ImportRmsfeeexchangemargin(objLDcls, tcExchange, lcbooktypecode, tempval.NSettlement.ToString(), tcOperation,
                            lcFrmDate, PathInFolder(lcdbpath, tcFileName), tcPostingsno, ref tblExchRmsImport, ref tblRmsLevied, objldadon, tempval.tcMainFilename, PathInFolder(lcdbpath, tempval.COPTFILENAME));

                            // The error text is copied before Dispose runs, then checked
                            // afterwards.
                            lcModuleName = objLDcls.gcErrormessage;
                            objrms.Dispose();
                            objrms = null;
                            if (ErrorHelper.HasError(lcModuleName)) throw new Exception(lcModuleName);
                            tcErrormsg = "Sucessfull";
                        }

                        // Reached only when the chosen branch finished without throwing.
                        tempval.CRESPONSEMSG = tcErrormsg;
                    }
                    catch (Exception er)
                    {
                        // Stores only the exception message on the record, without a date or
                        // procedure name, and then moves on to the next record.
                        tcErrormsg = er.Message;
                        tempval.CRESPONSEMSG = tcErrormsg;
                    }
                }
            }
            catch (Exception fr)
            {
                // Only setup failures and the RmsDetail check reach here, because record failures
                // are caught inside the loop. The new exception carries the message but not the
                // original stack trace.
                throw new Exception(fr.Message);
            }
            finally
            {
                // Runs after every call, whether it succeeded or failed, so the next call depends
                // on the per-record Initconnection to reconnect.
                DBConnection.Kill(objLDcls);
            }
            // Returns the same list instance that was passed in, with CRESPONSEMSG set on each
            // record that was handled.
            return ImpMktRateCl;
        }

        /// <summary>
        /// Handles "Feed" and "Import" records; other states only copy tcErrormsg onto the record.
        /// In Feed, NCOMMONFILEFORMAT can override the normal routing, no matching procedure is an
        /// error, and the procedure runs and commits inside its own Oracle transaction. Feed may
        /// then book settlement, havala or obligation entries and add a settlement-sum row to
        /// dtMkt. Failures are written to Mktrate.Txt, and none of them reach the caller except the
        /// first-record read before the try.
        /// </summary>
        public List<ModClMktBkpTyp> ImportMarketRate(List<ModClMktBkpTyp> ImpMktRateCl, string lcCalledState, out DataTable dtMkt,Model.GetDirPath tcOutputlocation)
        {
            DbCommand cmd = null;
            // Read before the try, so an empty list throws an ArgumentOutOfRangeException to the
            // caller and a null list throws a NullReferenceException. It also gives the outer
            // catch a date to show if setup fails.
            DateTime tcFromdate = ImpMktRateCl[0].DTRANDATE;
            string strProcName = string.Empty;
            string tcErrormsg = string.Empty;
            string lcOutputLocation = string.Empty;
            string tcFileName = string.Empty;
            string tcExchange = string.Empty;
            string tcToSegment = string.Empty;
            string tcOperation = string.Empty;
            string lcbooktypecode = string.Empty;
            string lcactualbooktype = string.Empty;
            string lcOriginalFileName = string.Empty;
            // A single space, sent as pOriginalFile by the Import branch instead of the record's
            // original file name.
            string lcBlank = " ";
            bool lblnNcommonfileFormat = false;
            dtMkt = new DataTable();
            try
            {
                // The per-record try/catch/finally lets later records run after one fails. The
                // finally disposes the command at the end of each record.
                foreach (var tempval in ImpMktRateCl)
                {
                    {
                        try
                        {
                            tcFileName = tempval.CNEWFILENAME;
                            tcExchange = tempval.CEXCHANGE;
                            // A null segment, operation or book type throws here, and the
                            // per-record catch stores the error with the record's date.
                            tcToSegment = tempval.CSEGMENTPERMITTED.Trim().ToUpper();
                            tcOperation = tempval.COPERATION.Trim().ToUpper();
                            tcFromdate = tempval.DTRANDATE;
                            var tcToDate = tempval.DENDDATE;
                            strProcName = string.Empty;
                            lcbooktypecode = tempval.CBOOKTYPECODE.Trim().ToUpper();
                            // Compared exactly as given: file types are case-sensitive and
                            // whitespace-sensitive.
                            lcactualbooktype = tempval.CFILETYPE;
                            lcOriginalFileName = tempval.CORIGINALFileName;
                            lblnNcommonfileFormat = tempval.NCOMMONFILEFORMAT;
                            lcOutputLocation = tcOutputlocation.DirPath;
                            string lcdbpath = System.AppDomain.CurrentDomain.BaseDirectory.ToString() + "DbPath\\ClientMasterBackup\\";

                            // Runs for each record before objLDcls and its connection are used
                            // below. The returned text is overwritten before it is checked.
                            lcModuleName = DBConnection.Initconnection(ptModUser, objLDcls, "");

                            if (lcCalledState == "Feed")
                            {
                                ftpservertransfer.WebRequestput.Serverfileupload("", PathInFolder(lcdbpath, tcFileName), tcFileName, objLDcls);
                                lcModuleName = objLDcls.gcErrormessage;
                                if (ErrorHelper.HasError(lcModuleName)) throw new Exception(lcModuleName);

                                // For every operation listed except DAILY/ALL being non-common and
                                // MINMARGIN, a true NCOMMONFILEFORMAT selects bseforratefuncMaj
                                // for FO and bsecmratefuncMaj for CM, taking priority over book
                                // type and file type. For example, DAILY with FO, book type FK and
                                // file type U gives isecmtendatafunc, while NSE with FO and a
                                // false flag matches nothing and throws below.
                                switch (tcOperation)
                                {
                                    case "DAILY":
                                        if (tcToSegment == "FO")
                                        {
                                            // The common-format test comes first, so a record with
                                            // the flag set never reaches the book-type checks in
                                            // this segment.
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bseforratefuncMaj";
                                            else if (lcbooktypecode == "FO" || lcbooktypecode == "FD" || lcbooktypecode == "FE" || lcbooktypecode == "FF" ||
                                                lcbooktypecode == "FG" || lcbooktypecode == "FH" || lcbooktypecode == "FI" || lcbooktypecode == "FJ" ||
                                                lcbooktypecode == "FK" || lcbooktypecode == "FL")
                                            {
                                                if (lcactualbooktype == "N")
                                                    strProcName = "nseclnfocompletedata_s";
                                                else if (lcactualbooktype == "U")
                                                    strProcName = "isecmtendatafunc";
                                            }
                                        }
                                        else if (tcToSegment == "CM")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bsecmratefuncMaj";
                                            else if ((lcbooktypecode == "SP" || lcbooktypecode == "HI") && lcactualbooktype == "D")
                                                strProcName = "bsecomcmratefunc";
                                        }
                                        break;
                                    case "ALL":
                                        if (tcToSegment == "FO")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bseforratefuncMaj";
                                            else if (lcbooktypecode == "OA" || lcbooktypecode == "OB" || lcbooktypecode == "OC" || lcbooktypecode == "OD" || lcbooktypecode == "OE")
                                            {
                                                // Only ALL with FO maps file types P, W and Q, to
                                                // settlement-master and closing procedures.
                                                if (lcactualbooktype == "E")
                                                    strProcName = "nseratefunction";
                                                else if (lcactualbooktype == "M")
                                                    strProcName = "MCXCMfunction";
                                                else if (lcactualbooktype == "P")
                                                    strProcName = "nsesettlementmasterdata_s";
                                                else if (lcactualbooktype == "W")
                                                    strProcName = "userbseclosing_s";
                                                else if (lcactualbooktype == "Q")
                                                    strProcName = "usedebtclosing_s";
                                            }
                                        }
                                        else if (tcToSegment == "CM")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bsecmratefuncMaj";
                                            else if (lcbooktypecode == "SP")
                                            {
                                                if (lcactualbooktype == "X")
                                                    strProcName = "bseforratefunc";
                                                else if (lcactualbooktype == "E")
                                                    strProcName = "bsecmallowance";
                                                else if (lcactualbooktype == "M")
                                                    strProcName = "bseforallowance";
                                            }
                                        }
                                        break;
                                    case "MCXALL":
                                        if (tcToSegment == "FO")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bseforratefuncMaj";
                                        }
                                        else if (tcToSegment == "CM")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bsecmratefuncMaj";
                                            else if (lcbooktypecode == "SP")
                                            {
                                                if (lcactualbooktype == "X")
                                                    strProcName = "nseforratefunc";
                                                else if (lcactualbooktype == "E")
                                                    strProcName = "bsecmallowance";
                                            }
                                        }
                                        break;
                                    // MINMARGIN has no FO route and no non-common route. Only a CM
                                    // record in common format finds a procedure.
                                    case "MINMARGIN":
                                        if (tcToSegment == "CM" && lblnNcommonfileFormat)
                                            strProcName = "bsecmratefuncMaj";
                                        break;
                                    case "NSE":
                                        if (tcToSegment == "FO")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bseforratefuncMaj";
                                        }
                                        else if (tcToSegment == "CM")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bsecmratefuncMaj";
                                            else if (lcbooktypecode == "SP" && lcactualbooktype == "D")
                                                strProcName = "usecdsratefunc";
                                        }
                                        break;
                                    case "ALLORNULL":
                                        if (tcToSegment == "FO")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bseforratefuncMaj";
                                        }
                                        else if (tcToSegment == "CM")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bsecmratefuncMaj";
                                            else if (lcbooktypecode == "SP" && lcactualbooktype == "D")
                                                strProcName = "usecdsfofunc";
                                        }
                                        break;
                                    case "MW":
                                        if (tcToSegment == "FO")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bseforratefuncMaj";
                                            else if ((lcbooktypecode == "OA" || lcbooktypecode == "OB" || lcbooktypecode == "OD") && lcactualbooktype == "D")
                                                strProcName = "bsefordspfunc";
                                        }
                                        else if (tcToSegment == "CM")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bsecmratefuncMaj";
                                        }
                                        break;
                                    case "MCX":
                                        if (tcToSegment == "FO")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bseforratefuncMaj";
                                        }
                                        else if (tcToSegment == "CM")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bsecmratefuncMaj";
                                            else if (lcbooktypecode == "SP" && lcactualbooktype == "D")
                                                strProcName = "usecdsfo";
                                        }
                                        break;
                                    case "RMS":
                                        if (tcToSegment == "FO")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bseforratefuncMaj";
                                        }
                                        else if (tcToSegment == "CM")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bsecmratefuncMaj";
                                            else if (lcbooktypecode == "SP")
                                            {
                                                if (lcactualbooktype == "DCM")
                                                    strProcName = "bsecmratefunc";
                                                else if (lcactualbooktype == "X")
                                                    strProcName = "bsemapmargin";
                                                else if (lcactualbooktype == "S")
                                                    strProcName = "BSECMSPANMARGIN";
                                            }
                                        }
                                        break;
                                    case "BSE":
                                        if (tcToSegment == "FO")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bseforratefuncMaj";
                                        }
                                        else if (tcToSegment == "CM")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bsecmratefuncMaj";
                                            else if (lcbooktypecode == "SP" && lcactualbooktype == "I")
                                                strProcName = "bsecmwarehousefunc";
                                        }
                                        break;
                                    // These five operations share one rule and work only in common
                                    // format. Any other combination throws below.
                                    case "MARGIN":
                                    case "DELIVERY":
                                    case "CDS":
                                    case "ADHOC":
                                    case "NCDEX":
                                        if (tcToSegment == "FO")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bseforratefuncMaj";
                                        }
                                        else if (tcToSegment == "CM")
                                        {
                                            if (lblnNcommonfileFormat)
                                                strProcName = "bsecmratefuncMaj";
                                        }
                                        break;
                                }

                                // Unlike CopytoServer, an empty name is an error here. For
                                // example, NSE with FO, SP and D without common format fails with
                                // "No Process Found for NSE - FO - SP - D".
                                if (string.IsNullOrWhiteSpace(strProcName))
                                    throw new Exception("No Process Found for " + tcOperation + " - " + tcToSegment + " - " + lcbooktypecode + " - " + lcactualbooktype);


                                // The procedure runs on objLDcls.gcConn inside an explicit
                                // transaction. Commit is reached only if ExecuteNonQuery returns
                                // without throwing.
                                OracleTransaction OraTrans = null;
                                OraTrans = objLDcls.gcConn.BeginTransaction();
                                OracleCommand OraCmd = null;
                                OraCmd = objLDcls.gcConn.CreateCommand();
                                OraCmd.CommandText = strProcName;
                                OraCmd.CommandType = CommandType.StoredProcedure;
                                OraCmd.Transaction = OraTrans;
                                OraCmd.Connection = objLDcls.gcConn;
                                OracleParameter pCOMPCD = OraCmd.Parameters.Add(new OracleParameter("pCOMPCD", OracleDbType.Varchar2, ptModUser.FirmNumber, ParameterDirection.Input));
                                OraCmd.Parameters.Add(new OracleParameter("pFINYEAR", OracleDbType.Varchar2, ptModUser.FinancialYear, ParameterDirection.Input));
                                OracleParameter pEXCHG = OraCmd.Parameters.Add(new OracleParameter("pEXCHG", OracleDbType.Varchar2, tcExchange, ParameterDirection.Input));
                                OracleParameter pBOOKTYPE = OraCmd.Parameters.Add(new OracleParameter("pBOOKTYPE", OracleDbType.Varchar2, lcbooktypecode, ParameterDirection.Input));
                                // Formatting to day-month-year and parsing back drops the time of
                                // day, so a start date carrying 14:30 is sent as midnight of the
                                // same day.
                                OracleParameter pTransDate = OraCmd.Parameters.Add(new OracleParameter("pTransDate", OracleDbType.Date, Convert.ToDateTime(tcFromdate.ToString("dd-MMM-yyyy")), ParameterDirection.Input));
                                OraCmd.Parameters.Add(new OracleParameter("pLOCATION", OracleDbType.Varchar2, tcFileName, ParameterDirection.Input));
                                // Only this Feed path sends the record's CORIGINALFileName. The
                                // Import path sends a single space instead.
                                OraCmd.Parameters.Add(new OracleParameter("pOriginalFile", OracleDbType.Varchar2, lcOriginalFileName, ParameterDirection.Input));
                                OracleParameter pOutputlocation = OraCmd.Parameters.Add(new OracleParameter("pOutputlocation", OracleDbType.Varchar2, tcOutputlocation.DirPath, ParameterDirection.Input));

                                // ODP.NET binds parameters by position unless BindByName is set,
                                // so the order of these Add calls must match each procedure's
                                // parameter list. These eleven procedures get pRmsBifur and then
                                // pFILETYPE. bsecmratefuncMaj gets pRmsBifur here and pFILETYPE in
                                // the third group. bsecmratefunc gets only pFILETYPE.
                                // isecmtendatafunc and bsefordspfunc get only the eight base
                                // parameters.
                                if (strProcName == "bseforratefunc" ||
                                    strProcName == "bseforallowance" ||
                                    strProcName == "nseforratefunc" ||
                                    strProcName == "usecdsratefunc" ||
                                    strProcName == "usecdsfofunc" ||
                                    strProcName == "usecdsfo" ||
                                    strProcName == "bsecmallowance" ||
                                    strProcName == "bsecmwarehousefunc" ||
                                    strProcName == "bsemapmargin" ||
                                    strProcName == "bsecomcmratefunc" ||
                                    strProcName == "BSECMSPANMARGIN"
                                    )
                                {
                                    // Convert.ToInt32 on a bool gives 1 for true and 0 for false.
                                    OracleParameter pRmsBifur = OraCmd.Parameters.Add(new OracleParameter("pRmsBifur", OracleDbType.Int32, Convert.ToInt32(tempval.NAddToHavala), ParameterDirection.Input));
                                    OraCmd.Parameters.Add(new OracleParameter("pFILETYPE", OracleDbType.Int32, Convert.ToInt32(tempval.NCOMMONFILEFORMAT), ParameterDirection.Input));
                                }
                                if (strProcName == "bsecmratefuncMaj")
                                {
                                    OracleParameter pRmsBifur = OraCmd.Parameters.Add(new OracleParameter("pRmsBifur", OracleDbType.Int32, Convert.ToInt32(tempval.NAddToHavala), ParameterDirection.Input));
                                }

                                if (strProcName == "bsecmratefunc" ||
                                    strProcName == "nseclnfocompletedata_s" ||
                                    strProcName == "nseratefunction" ||
                                    strProcName == "nsesettlementmasterdata_s" ||
                                    strProcName == "userbseclosing_s" ||
                                    strProcName == "usedebtclosing_s" ||
                                    strProcName == "MCXCMfunction" ||
                                    strProcName == "bseforratefuncMaj" ||
                                    strProcName == "bsecmratefuncMaj")
                                {
                                    OracleParameter pRmsBifur = OraCmd.Parameters.Add(new OracleParameter("pFILETYPE", OracleDbType.Int32, Convert.ToInt32(tempval.NCOMMONFILEFORMAT), ParameterDirection.Input));
                                }

                                var RowsAffted = OraCmd.ExecuteNonQuery();
                                // Commits before the settlement query and the booking steps, so a
                                // failure in those later steps leaves the procedure's work
                                // committed while the record reports an error.
                                OraTrans.Commit();

                                // Sums n_Sett_no over the whole securitydata table with no filter.
                                // Because dtMkt has no primary key, Merge appends this one-row
                                // result, so dtMkt gets one row per record that reaches this
                                // point.
                                var strQRy = "Select sum(n_Sett_no) as Sett_no from securitydata";
                                DataTable dtSett = new DataTable();
                                var oAdp = new OracleDataAdapter(strQRy, objLDcls.gcConn);
                                var nFills = oAdp.Fill(dtSett);
                                dtMkt.Merge(dtSett);


                                #region Booking Automatic Entry
                                DataTable dtOblig = new DataTable();
                                // Tests the raw COPERATION, not the trimmed upper-case
                                // tcOperation, so " all" or "All" never books obligations. Havala
                                // booking happens only when the chosen procedure was
                                // bsecmratefunc.
                                if ((tempval.NAddToHavala && strProcName == "bsecmratefunc") || (tempval.NAddToOblig && ((tempval.COPERATION == "ALL" || tempval.COPERATION == "MCXALL" || tempval.COPERATION == "RMS"))))
                                {
                                    // Loads the settlement master for the record's start date. Its
                                    // rows are narrowed below to pick a settlement number.
                                    var dtSettlementmaster = new dalLDClassLibrary(ptModUser).getSettlementmaster(0, 9, "", "", 0, tcFromdate, true);
                                    // With lcLicVal "SQL", rows for the NSE and MCX exchanges are
                                    // removed. CopyToDataTable throws an InvalidOperationException
                                    // when no rows remain, and the per-record catch records it.
                                    if (ptModUser.lcLicVal == "SQL" && dtSettlementmaster != null && dtSettlementmaster.Rows.Count > 0)
                                    {
                                        dtSettlementmaster = dtSettlementmaster.AsEnumerable().Where(x => x.Field<string>("Nse_MCX_Xchg").Trim() != "NSE" && x.Field<string>("Nse_MCX_Xchg").Trim() != "MCX").CopyToDataTable();
                                    }
                                    // For example, COPERATION "ALL", exchange "BSE" and book type
                                    // "SP" give the filter Trd_TYP='ALL' And Nse_MCX_Xchg='BSE'
                                    // And Sett_Var='SP'. ToTable then keeps only the matching
                                    // rows.
                                    dtSettlementmaster.DefaultView.RowFilter = "Trd_TYP='" + tempval.COPERATION + "' And Nse_MCX_Xchg='" + tcExchange + "' And Sett_Var='" + lcbooktypecode + "'";
                                    dtSettlementmaster = dtSettlementmaster.DefaultView.ToTable();

                                    // The first matching row's sett_no overwrites NSettlement on
                                    // the record itself, which the caller sees in the returned
                                    // list. With no match, the incoming value is kept and used
                                    // below.
                                    if (dtSettlementmaster != null && dtSettlementmaster.Rows.Count > 0)
                                        tempval.NSettlement = Convert.ToInt32(dtSettlementmaster.Rows[0]["sett_no"]);

                                    if (tempval.NAddToHavala && strProcName == "bsecmratefunc")
                                    {
                                        dalBasketBreakup objFrmMasDal = new dalBasketBreakup(ptModUser);

                                        // Sends the common-file-format flag as 1 or 0, together
                                        // with the settlement number just looked up.
                                        var strMsg = objFrmMasDal.GetHavalaCopy(tcOperation, tcFileName, lcactualbooktype, tcExchange, lcbooktypecode, tempval.CBOOKTYPE,
                                            tempval.NSettlement, 0, 0, lcOriginalFileName, tcFromdate, tcOutputlocation, (tempval.NCOMMONFILEFORMAT ? 1 : 0));

                                    }



                                    if (tempval.NAddToOblig && ((tempval.COPERATION == "ALL" || tempval.COPERATION == "MCXALL" || tempval.COPERATION == "RMS")))
                                    {
                                        dalImportExchange objImpExc = new dalImportExchange(ptModUser);
                                        // Runs the obligation import for the same file and output
                                        // location. The returned text is the error channel, and
                                        // dtOblig is filled through the out argument.
                                        tcErrormsg = objImpExc.ImportExchange(tcExchange, tcOperation, tempval.CBOOKTYPE, lcbooktypecode, tempval.NSettlement, tempval.CSEGMENTPERMITTED, tcFileName, lcOutputLocation, "_CMAR", 0, lcOriginalFileName,
                                            out dtOblig, tcFromdate, "", null, (tempval.NCOMMONFILEFORMAT ? 1 : 0), 0, 0, "", "", 0);


                                        // An error here marks the record as failed even though the
                                        // rate procedure has already committed.
                                        if (ErrorHelper.HasError(tcErrormsg))
                                            throw new Exception(tcErrormsg);


                                    }
                                }
                                #endregion

                                string lcTrantype = "5555";
                                // Logs one history entry for each record that completes in Feed
                                // state. The transaction type is passed as the integer parsed from
                                // the literal.
                                new dalLDClassLibrary(ptModUser).OptionHistory("Import Transaction", "Import Successfully", Convert.ToInt32(lcTrantype), "", "", "", 0, true, 1);
                                tcErrormsg = "Sucessfull";

                            }
                            else if (lcCalledState == "Import")
                            {
                                // This branch has no common-format routing and no check for an
                                // empty procedure name. It runs through currDatabase without an
                                // explicit transaction and sends a single space as pOriginalFile.
                                ftpservertransfer.WebRequestput.Serverfileupload("", PathInFolder(lcdbpath, tcFileName), tcFileName, objLDcls);
                                lcModuleName = objLDcls.gcErrormessage;
                                if (ErrorHelper.HasError(lcModuleName)) throw new Exception(lcModuleName);

                                // Advances the method-level tcFromdate. A failure on the second
                                // day of a three-day range is therefore logged with that second
                                // day's date, not the record's start date.
                                for (; tcFromdate <= tcToDate; tcFromdate = tcFromdate.AddDays(1))
                                {

                                    // The routing is narrower than Feed: DAILY with FO accepts
                                    // only file type N, RMS maps DCM to bsecmratefunc and S to
                                    // BSECMSPANMARGIN, and there are no BSE, MINMARGIN or grouped
                                    // cases. strProcName is not cleared between days, but the
                                    // inputs do not change within a record, so each day resolves
                                    // to the same name.
                                    switch (tcOperation)
                                    {
                                        case "DAILY":
                                            if (tcToSegment == "FO")
                                            {
                                                if ((lcbooktypecode == "FO" || lcbooktypecode == "FD" || lcbooktypecode == "FE" || lcbooktypecode == "FF" ||
                                                    lcbooktypecode == "FG" || lcbooktypecode == "FH" || lcbooktypecode == "FI" || lcbooktypecode == "FJ" ||
                                                    lcbooktypecode == "FK" || lcbooktypecode == "FL") && lcactualbooktype == "N")
                                                    strProcName = "nseclnfocompletedata_s";
                                            }
                                            else if (tcToSegment == "CM")
                                            {
                                                if ((lcbooktypecode == "SP" || lcbooktypecode == "HI") && lcactualbooktype == "D")
                                                    strProcName = "bsecomcmratefunc";
                                            }
                                            break;
                                        case "ALL":
                                            if (tcToSegment == "FO")
                                            {
                                                if (lcbooktypecode == "OA" || lcbooktypecode == "OB" || lcbooktypecode == "OC" || lcbooktypecode == "OD" || lcbooktypecode == "OE")
                                                {
                                                    if (lcactualbooktype == "E")
                                                        strProcName = "nseratefunction";
                                                    else if (lcactualbooktype == "M")
                                                        strProcName = "MCXCMfunction";
                                                }
                                            }
                                            else if (tcToSegment == "CM" && lcbooktypecode == "SP")
                                            {
                                                if (lcactualbooktype == "X")
                                                    strProcName = "bseforratefunc";
                                                else if (lcactualbooktype == "M")
                                                    strProcName = "bseforallowance";
                                            }
                                            break;
                                        case "MCXALL":
                                            if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "X")
                                                strProcName = "nseforratefunc";
                                            break;
                                        case "NSE":
                                            if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "D")
                                                strProcName = "usecdsratefunc";
                                            break;
                                        case "ALLORNULL":
                                            if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "D")
                                                strProcName = "usecdsfofunc";
                                            break;
                                        case "MW":
                                            if (tcToSegment == "FO" && (lcbooktypecode == "OA" || lcbooktypecode == "OB" || lcbooktypecode == "OD") && lcactualbooktype == "D")
                                                strProcName = "bsefordspfunc";
                                            break;
                                        case "MCX":
                                            if (tcToSegment == "CM" && lcbooktypecode == "SP" && lcactualbooktype == "D")
                                                strProcName = "usecdsfo";
                                            break;
                                        case "RMS":
                                            if (tcToSegment == "CM" && lcbooktypecode == "SP")
                                            {
                                                if (lcactualbooktype == "DCM")
                                                    strProcName = "bsecmratefunc";
                                                else if (lcactualbooktype == "S")
                                                    strProcName = "BSECMSPANMARGIN";
                                            }
                                            break;

                                    }


                                    cmd = currDatabase.GetStoredProcCommand(strProcName);
                                    currDatabase.AddInParameter(cmd, "pCOMPCD", DbType.String, ptModUser.FirmNumber);
                                    currDatabase.AddInParameter(cmd, "pFINYEAR", DbType.String, ptModUser.FinancialYear);
                                    currDatabase.AddInParameter(cmd, "pEXCHG", DbType.String, tcExchange);
                                    currDatabase.AddInParameter(cmd, "pBOOKTYPE", DbType.String, lcbooktypecode);
                                    currDatabase.AddInParameter(cmd, "pTransDate", DbType.DateTime, tcFromdate);
                                    currDatabase.AddInParameter(cmd, "pLOCATION", DbType.String, tcFileName);
                                    currDatabase.AddInParameter(cmd, "pOriginalFile", DbType.String, lcBlank);
                                    currDatabase.AddInParameter(cmd, "pOutputlocation", DbType.String, tcOutputlocation.DirPath);

                                    // Adds pRmsBifur and then pFILETYPE for these eleven
                                    // procedures. bsecmratefunc, nseclnfocompletedata_s,
                                    // nseratefunction and MCXCMfunction get only pFILETYPE. Every
                                    // other name gets just the eight base parameters.
                                    if (strProcName == "bseforratefunc" ||
                                        strProcName == "bseforallowance" ||
                                        strProcName == "nseforratefunc" ||
                                        strProcName == "usecdsratefunc" ||
                                        strProcName == "usecdsfofunc" ||
                                        strProcName == "usecdsfo" ||
                                        strProcName == "bsecmallowance" ||
                                        strProcName == "bsecmwarehousefunc" ||
                                        strProcName == "bsemapmargin" ||
                                        strProcName == "bsecomcmratefunc" ||
                                        strProcName == "BSECMSPANMARGIN"
                                        )
                                    {
                                        currDatabase.AddInParameter(cmd, "pRmsBifur", DbType.Int32, Convert.ToInt32(tempval.NAddToHavala));
                                        currDatabase.AddInParameter(cmd, "pFILETYPE", DbType.Int32, Convert.ToInt32(tempval.NCOMMONFILEFORMAT));
                                    }

                                    if (strProcName == "bsecmratefunc" ||
                                        strProcName == "nseclnfocompletedata_s" ||
                                        strProcName == "nseratefunction" ||
                                        strProcName == "MCXCMfunction")
                                    {
                                        currDatabase.AddInParameter(cmd, "pFILETYPE", DbType.Int32, Convert.ToInt32(tempval.NCOMMONFILEFORMAT));
                                    }

                                    var RowsAffted = currDatabase.ExecuteNonQuery(cmd);


                                    // Set after each day. If DENDDATE is earlier than DTRANDATE
                                    // the loop never runs, and the record receives the previous
                                    // value of tcErrormsg.
                                    tcErrormsg = "Sucessfull";
                                }
                            }

                            tempval.CRESPONSEMSG = tcErrormsg;

                        }
                        catch (Exception er)
                        {
                            // Prefixes the failure with "Import" and the day-month-year date
                            // currently held in tcFromdate, for both CRESPONSEMSG and the log
                            // file.
                            tcErrormsg = "Import " + tcFromdate.ToString("dd-MM-yyyy") + " " + er.Message;
                            tempval.CRESPONSEMSG = tcErrormsg;
                            // Writes the message, the procedure name that was in use and the stack
                            // trace to Mktrate.Txt through bllBase.FileWrite.
                            bllBase.FileWrite("Mktrate.Txt", tcErrormsg + Environment.NewLine + strProcName + er.StackTrace);
                        }
                        finally
                        {
                            if (cmd != null)
                                cmd.Dispose();
                        }
                    };
                }
            }
            catch (Exception er)
            {
                // Logs the failure and swallows it. The caller still receives the list, with
                // messages only on the records that were reached.
                tcErrormsg = "Import " + tcFromdate.ToString("dd-MM-yyyy") + " " + er.Message;
                bllBase.FileWrite("Mktrate.Txt", tcErrormsg + Environment.NewLine + strProcName + er.StackTrace);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            // Returns the caller's own list. Records may have CRESPONSEMSG and NSettlement
            // changed.
            return ImpMktRateCl;
        }
    }
}
