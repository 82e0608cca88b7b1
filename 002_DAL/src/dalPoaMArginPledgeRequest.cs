/*
 * Runs margin pledge operations for one user against an Oracle connection held in the shared
 * ldclasslibrary object, which the constructor prepares through DBConnection.Initconnection. Each
 * public method picks a branch from an option string, hands s_Ldcommon to an external helper or
 * runs a stored procedure itself, then reads s_Ldcommon.gcErrormessage and throws through
 * ErrorHelper when it reports an error. Every public method calls DBConnection.Kill on s_Ldcommon
 * in a finally block, so the connection is released after each call whether it succeeds or throws.
 * Errors travel as text in gcErrormessage rather than as exceptions from the helpers.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using dradebex;
using Ldcommon;
using genericfunctions;
using Model;
using ftpservertransfer;
using globalmarginreporting;


namespace DAL
{
    public partial class dalPoaMArginPledgeRequest : DalDispose
    {
        #region Private Declare
        #endregion 
        #region Private Variables
        /// <summary>
        /// Holds the last message read from s_Ldcommon.gcErrormessage; UpdatePoatoMarginPledge
        /// declares a local of the same name, so that method never touches this field.
        /// </summary>
        private string  errormesssage;
        private Database oDB;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser m_CurrentUser;        
        /// <summary>
        /// Shared carrier passed into every helper; its gcConn supplies the Oracle connection and
        /// its gcErrormessage reports helper failures back to this class.
        /// </summary>
        ldclasslibrary s_Ldcommon = null;     
        #endregion 

        #region Constructor

        public dalPoaMArginPledgeRequest(modUser currUser)
        {
            _CurrentUser = currUser;

            s_Ldcommon = new Ldcommon.ldclasslibrary();

            // Initconnection gets the current user and s_Ldcommon; its returned string is kept
            // only in this local.
            string sCheckError = DBConnection.Initconnection(_CurrentUser, s_Ldcommon, "");
        }
        #endregion

        #region properties
        /// <summary>
        ///  Property for retreiving and setting  value from the usercontext
        /// </summary>
        private modUser _CurrentUser
        {
            get { return m_CurrentUser; }
            set { m_CurrentUser = value; }
        }
        #endregion


        /// <summary>
        /// Delegates to genfunction.getPledgeExecutiondt and returns its string; the finally block
        /// releases the connection even when the error check throws.
        /// </summary>
        public string getPledgeExecutiondt()
        {
            string tcOutput = string.Empty;
            try
            {
                genericfunctions.genfunction o_Class = new genericfunctions.genfunction();
                tcOutput = o_Class.getPledgeExecutiondt(s_Ldcommon);
                errormesssage = s_Ldcommon.gcErrormessage;
                // The out overload replaces errormesssage with the text HasError produces, and
                // that text becomes the exception message.
                if (ErrorHelper.HasError(errormesssage, out errormesssage)) throw new System.Exception(errormesssage);
            }
            finally
            {
                DBConnection.Kill(s_Ldcommon);
            }
            return tcOutput;
        }
        /// <summary>
        /// Branches on tcOptiontype: "MALPHO" exports through Malphodoexport, "UPD_PLG" or
        /// "UPD_NLGE" either processes an uploaded file or fetches pledge data, "UPD_IGPLEDGE"
        /// converts import files, and any other value logs a history entry and calls
        /// PoatoMarginPledge. Several parameters carry different meanings per branch, such as the
        /// filter strings that serve as file names for "UPD_IGPLEDGE".
        /// </summary>
        public DataTable getPoatoMarginPledge(DateTime tdPoadate, string tcScripfilter, string tcClientfilter, DateTime tdMarketdate,
           string tcPledgeedpcode, string tcPledgeedpid, int tnAngleselection, string tcXmlfile, string tcOptiontype, GetDirPath tcOutputlocation,DateTime tdFromdte,DateTime tdTodate)
        {
            DataSet ds = null;
            DataTable copyData = new DataTable();
            try
            {
                if (tcOptiontype == "MALPHO")
                {
                    Transactiontransfer o_general = new Transactiontransfer();
                    copyData = o_general.Malphodoexport(s_Ldcommon, tcXmlfile, bllBase.getDownloadPath());
                }
                else if (tcOptiontype == "UPD_PLG" || tcOptiontype == "UPD_NLGE")
                {
                    string argument = "";
                    if (tcOptiontype == "UPD_PLG")
                    {
                        argument = "UPD_PLG  TO Excute ";
                        if (!string.IsNullOrWhiteSpace(tcScripfilter)) argument += " Script Filtered  " + tcScripfilter;
                        if (!string.IsNullOrWhiteSpace(tcClientfilter)) argument += " Client Filtered  " + tcClientfilter;
                    }
                    else
                    {
                        argument = "UPD_NLGE TO Excute ";
                        if (!string.IsNullOrWhiteSpace(tcScripfilter)) argument += " Script Filtered  " + tcScripfilter;
                        if (!string.IsNullOrWhiteSpace(tcClientfilter)) argument += " Client Filtered  " + tcClientfilter;
                    }

                    // A non-blank file name sends control down the file path, which returns from
                    // inside this block, so getClientmarginpledgerepledge runs only when tcXmlfile
                    // is blank.
                    if (!string.IsNullOrWhiteSpace(tcXmlfile))
                    {
                        DataTable copydata = new DataTable();
                        string returnvalue = string.Empty;
                        try
                        {
                            OracleParameter ls_prm = new OracleParameter();
                            string errFilename = string.Empty;
                            int Deletedcount = 0;
                            string CompletedFilename = string.Empty;
                            string paramName = string.Empty;
                            string paramMsgName = string.Empty;
                            string paramTransferName = string.Empty;
                            string paramDeleteName = string.Empty;
                            copydata = new DataTable();
                            string FTPdownloadpath = string.Empty;
                            DbCommand lRefcur = null;
                            string filepath= bllBase.getDownloadPath();
                            // The file is read from the download folder (folder plus name) while
                            // the bare name is passed separately; any failure is reported through
                            // gcErrormessage, not an exception.
                            WebRequestput.Serverfileupload("", filepath + tcXmlfile, tcXmlfile, s_Ldcommon);
                            errormesssage = s_Ldcommon.gcErrormessage;
                            // This overload has no out argument, so the raw gcErrormessage text is
                            // thrown.
                            if (ErrorHelper.HasError(errormesssage)) throw new System.Exception(errormesssage);
                            FTPdownloadpath = tcOutputlocation.DirPath;
                            OracleCommand cmd = s_Ldcommon.gcConn.CreateCommand();
                            OracleTransaction oramanagerTran = null;
                            // The command is bound to this transaction, and the commit comes only
                            // after Fill has read the ref cursor, so a failing Fill skips the
                            // commit.
                            oramanagerTran = s_Ldcommon.gcConn.BeginTransaction();
                            paramName = "BO_AF_LOGFILE";
                            cmd.CommandText = "*";
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Transaction = oramanagerTran;
                            // Sends the firm number, the uploaded file name and the output folder
                            // path, each as Varchar2 of size 100.
                            cmd.Parameters.Add(new OracleParameter("AF_I_PARTYCODE", OracleDbType.Varchar2, 100)).Value = _CurrentUser.FirmNumber;
                            OracleParameter lsFilename = new OracleParameter("AF_I_FILENAME", OracleDbType.Varchar2, 100);
                            cmd.Parameters.Add(lsFilename).Value =tcXmlfile;
                            OracleParameter lsLogFilePath = new OracleParameter("AF_I_LOGPATH", OracleDbType.Varchar2, 100);
                            cmd.Parameters.Add(lsLogFilePath).Value = tcOutputlocation.DirPath;
                           
                            // The output ref cursor is what OracleDataAdapter turns into the
                            // DataSet's first table.
                            ls_prm = new OracleParameter(paramName, OracleDbType.RefCursor);
                            ls_prm.Direction = ParameterDirection.Output;
                            OracleParameter Mainparameter = cmd.Parameters.Add(ls_prm);
                            DataSet dObj = new DataSet();
                            OracleDataAdapter dAdp = new OracleDataAdapter(cmd);
                            dAdp.Fill(dObj);
                            oramanagerTran.Commit();
                            // Only the first returned table is kept; with no table, copydata stays
                            // the empty DataTable created above.
                            if (dObj != null && dObj.Tables.Count > 0 && dObj.Tables[0] != null) copydata = dObj.Tables[0];
                            if (!string.IsNullOrWhiteSpace(errFilename))
                            {   
                                WebRequestput.Serverfiledownload("", errFilename, "", bllBase.getDownloadPath() + errFilename, s_Ldcommon);
                                errormesssage = s_Ldcommon.gcErrormessage;
                                // A download message starting with "BO" leads to downloading
                                // CompletedFilename as well; any other outcome clears errFilename.
                                if (!string.IsNullOrWhiteSpace(errormesssage) && errormesssage.Substring(0, 2) == "BO")
                                { 
                                    WebRequestput.Serverfiledownload("", CompletedFilename, "", bllBase.getDownloadPath() + CompletedFilename, s_Ldcommon);
                                    errormesssage = s_Ldcommon.gcErrormessage;
                                    if (ErrorHelper.HasError(errormesssage)) throw new System.Exception(errormesssage);
                                }
                                else errFilename = string.Empty;//Download failed..
                            }
                            // Builds a pipe-separated summary; with the initial values it reads
                            // "SUCESSOLD:|0|".
                            returnvalue = "SUCESSOLD:" + errFilename + "|" + Deletedcount.ToString() + "|" + CompletedFilename;
                            return copydata;
                        }
                        catch (Exception e)
                        {
                            // The exception is rethrown with HasError's text only when HasError
                            // returns true; otherwise it is swallowed and control reaches the
                            // return of copydata below.
                            if (ErrorHelper.HasError(e.Message, out returnvalue))
                            {
                                throw new Exception(returnvalue);
                            }
                        }
                        finally
                        {
                            // Runs before the outer finally, so for the file path Kill is called
                            // twice.
                            DBConnection.Kill(s_Ldcommon);
                        }
                        return copydata;
                    }
                    // Without a file, pledge data is fetched for the given dates, filters, pledgee
                    // DP code and id, and angle selection.
                    copyData = getClientmarginpledgerepledge(tdPoadate, tcScripfilter, tcClientfilter, s_Ldcommon, tdMarketdate, tcPledgeedpcode, tcPledgeedpid, tnAngleselection, tdFromdte, tdTodate);
                }
                else if (tcOptiontype == "UPD_IGPLEDGE")
                {
                    string Folder = bllBase.getDownloadPath();
                    // The client filter and the two pledgee parameters are treated as file names
                    // inside the download folder; tcClientfilter "a.csv" becomes the download path
                    // followed by "a.csv".
                    copyData = FileconversionforClientImport(s_Ldcommon, tcScripfilter, Folder + tcClientfilter, Folder + tcPledgeedpcode, Folder + tcPledgeedpid, Folder);
                }
                else
                {
                    string eventType = "GET CLIENT PLEDGED QUANTITY TO Excute ";
                    if (!string.IsNullOrWhiteSpace(tcScripfilter)) eventType += " Script Filtered  " + tcScripfilter;
                    if (!string.IsNullOrWhiteSpace(tcClientfilter)) eventType += " Client Filtered  " + tcClientfilter;
                    dalLDClassLibrary o_LDDAl = new dalLDClassLibrary(_CurrentUser);
                    // Writes a "Start Process" history entry with the filter description before
                    // the pledged quantities are fetched.
                    o_LDDAl.OptionHistory("Start Process", eventType + " For - ", 2883, "From Uploadclient pledge", "", "", 0, true, 1);
                    Poatoobligation.poainstructions o_General = new Poatoobligation.poainstructions();
                    copyData = o_General.PoatoMarginPledge(tdPoadate, tcScripfilter, tcClientfilter, s_Ldcommon, tdMarketdate, tcPledgeedpcode, tcPledgeedpid, tnAngleselection, tcXmlfile);
                }
                errormesssage = s_Ldcommon.gcErrormessage;
                if (ErrorHelper.HasError(errormesssage))
                {
                    // An error containing "NO ROWS SELECTED" is tolerated, so an empty result
                    // returns copyData instead of throwing.
                    if (!errormesssage.Contains("NO ROWS SELECTED"))
                    {
                        throw new System.Exception(errormesssage);
                    }
                }
                return copyData;
            }
            finally
            {
                DBConnection.Kill(s_Ldcommon);
            }           
        }
        /// <summary>
        /// Branches on tcPledgeeDpid: "12026900" runs Btstcalccloseout and turns its bool into a
        /// status message, "UPD_PLG" or "UPD_NLGE" runs UpdatePledgeAddModify, and anything else
        /// goes to poainstructions.UpdatePoatoMarginPledge. The returned string is a status or
        /// error message.
        /// </summary>
        public String UpdatePoatoMarginPledge(string tcPledgeeDpcode, string tcPledgeeDpid, string tcMarginreqfile,
                                            string tcMachinIP, string tcEntryDoneAt, DateTime tdExecutiondate, int tnProductcode)
        {
            String strReturnError = string.Empty;
            string errormesssage = string.Empty;
            try
            {
                if (tcPledgeeDpid == "12026900")
                {
                    globalmargin o_Global = new globalmargin();
                    bool Sucess = o_Global.Btstcalccloseout(tcMarginreqfile, s_Ldcommon , tdExecutiondate);
                    if (Sucess) strReturnError = "Valid request file and Record updated";
                    else strReturnError = "UPD_PLEDGE: - Update pledge req is not successfull";
                    
                }
                else if (tcPledgeeDpid == "UPD_PLG" || tcPledgeeDpid == "UPD_NLGE")
                {
                    short tnProcesstype = 0;
                    // The process type comes from tcEntryDoneAt, not tcPledgeeDpid: tcEntryDoneAt
                    // "UPD_PLG" gives 1 and any other value gives 2, even when tcPledgeeDpid is
                    // "UPD_PLG".
                    if (tcEntryDoneAt == "UPD_PLG") tnProcesstype = 1;
                    else tnProcesstype = 2;
                    strReturnError = UpdatePledgeAddModify(s_Ldcommon, tnProcesstype, tcMarginreqfile, tcMachinIP);                    
                }
                else
                {
                    Poatoobligation.poainstructions o_General = new Poatoobligation.poainstructions();
                    strReturnError = o_General.UpdatePoatoMarginPledge(s_Ldcommon, tcPledgeeDpcode, tcPledgeeDpid, tcMarginreqfile,
                                  tcMachinIP, tcEntryDoneAt, false, tdExecutiondate,tnProductcode);  
                }
                errormesssage = s_Ldcommon.gcErrormessage;
                // An error reported in gcErrormessage throws here, so the status message built by
                // a branch is discarded in that case.
                if (ErrorHelper.HasError(errormesssage, out errormesssage)) throw new System.Exception(errormesssage);
            }
            finally
            {
                DBConnection.Kill(s_Ldcommon);
            }
            return strReturnError;
        }

    }
}
