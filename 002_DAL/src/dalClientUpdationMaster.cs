using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using Model;
namespace DAL
{
    /// <summary>
    /// Data access for customer bulk updates. The constructor opens the connection through
    /// DBConnection.Initconnection, and CopyToServer ends it with DBConnection.Kill on every path.
    /// </summary>
    public partial class dalClientUpdationMaster
    {
        #region Declarations
        Ldcommon.ldclasslibrary LdDAL = null;
        Model.modUser currUser1 = null;
        DbCommand db1singlefile = null;
        #endregion Declarations

        public dalClientUpdationMaster(Model.modUser currUser)
        {
            LdDAL = new Ldcommon.ldclasslibrary();
            currUser1 = currUser;
            DBConnection.Initconnection(currUser, LdDAL, "");
        }
        public string Dirpath()
        {
            return RENVARIX.OutPutPath;
        }
        /// <summary>
        /// Reads only the first cell of the first row. An empty table throws here.
        /// </summary>
        private GetDirPath ConvertToModel(DataTable dtResult)
        {
            GetDirPath obj = new GetDirPath();
            obj.DirPath = dtResult.Rows[0][0].ToString();
            return obj;

        }
        #region UpdateHRTflag
        /// <summary>
        /// Sets HRTflag to 'Y' for each username in lcline and writes history in one transaction.
        /// Returns "X" on success, otherwise the exception message.
        /// </summary>
        public string UpdateHRTflag(string[] lcline)
        {
            string result = string.Empty;
            string returnMsg = string.Empty;
            DataTable dtTable = new DataTable();
            OracleCommand oCmd = LdDAL.gcConn.CreateCommand();
            OracleTransaction odbTran = null;

            try
            {
                try
                {
                    List<string> lstClientid = new List<string>();
                    dalLDClassLibrary _DataAccessInstance = new dalLDClassLibrary(currUser1);
                    // The option history is written before any lookup, so it is recorded even when
                    // a later step fails.
                    _DataAccessInstance.OptionHistory("HRTFLAG_UPDATE", "CUSTOMER UPLOAD HRT FLAG UPDATE", 2550, "X", "", "", 0, true);

                    // Element 0 is never read. With one element or an empty array the loop does
                    // not run and the list stays empty.
                    for (int ln_i = 1; ln_i <= lcline.Count() - 1; ln_i++)
                    {
                        // The same table is reused on every pass. Clearing it keeps Rows[0]
                        // pointing at the current username's row.
                        dtTable.Clear();
                        string lcSQL = "select clientid from lD_client_master where username = :p_username";
                        OracleDataAdapter loAdapter = new OracleDataAdapter(lcSQL, LdDAL.gcConn);
                        // ODP.NET binds by position unless BindByName is set, and the query uses a
                        // named :p_username.
                        loAdapter.SelectCommand.BindByName = true;
                        loAdapter.SelectCommand.Parameters.Add(new OracleParameter("p_username", OracleDbType.Varchar2)).Value = lcline[ln_i];
                        LdDAL.moDataadapter = loAdapter;
                        LdDAL.moDataadapter.Fill(dtTable);

                        // A username with no row throws here, before the transaction starts, so
                        // the catch only returns the message.
                        string lcClientid = Convert.ToString(dtTable.Rows[0]["clientid"]);
                        char[] chars = { ',' };
                        // Only the text before the first comma is used as the client id.
                        string[] Account = lcClientid.Split(chars);
                        int numLength;
                        numLength = Convert.ToString(Account[0]).Length;
                        // Ids starting with "IN" lose their last character, e.g. "IN12345678"
                        // becomes "IN1234567". An id shorter than two characters makes Substring
                        // throw.
                        if (Convert.ToString(Account[0]).Substring(0, 2) == "IN")
                            lstClientid.Add(Convert.ToString(Account[0]).Substring(0, numLength - 1));
                        else
                            lstClientid.Add(Convert.ToString(Account[0]));
                    }

                    OracleParameter parameter = new OracleParameter("p_client_code_hrt", OracleDbType.Char);
                    OracleParameter parameterFirm = new OracleParameter("p_firm_number", OracleDbType.Varchar2);
                    // The firm number is repeated once per client so both bound arrays match
                    // ArrayBindCount.
                    string[] lstFirmNumber = Enumerable.Repeat(Convert.ToString(LdDAL.gcFirmnumber), lstClientid.Count).ToArray();
                    // The transaction opens only after every lookup succeeds, so a failed lookup
                    // changes no rows.
                    odbTran = LdDAL.gcConn.BeginTransaction();
                    oCmd.Transaction = odbTran;

                    // client master flag
                    oCmd.CommandText = "UPDATE lD_client_master SET HRTflag = 'Y'";
                    oCmd.CommandText += " WHERE clientid = :p_client_code_hrt";
                    oCmd.CommandText = oCmd.CommandText + " AND franchise_code = :p_firm_number";
                    oCmd.CommandText += " AND nvl(HRTflag,'X') <> 'Y'";
                    oCmd.CommandType = CommandType.Text;
                    oCmd.BindByName = true;
                    // With array binding each statement runs once per element, pairing clientid[i]
                    // with firm[i].
                    oCmd.ArrayBindCount = lstClientid.Count();
                    // The same two parameter objects are reused for every statement, so the
                    // collection is cleared first.
                    oCmd.Parameters.Clear();
                    oCmd.Parameters.Add(parameter).Value = lstClientid.ToArray();
                    oCmd.Parameters.Add(parameterFirm).Value = lstFirmNumber;
                    // The nvl test skips rows already flagged, including a NULL flag treated as
                    // 'X'.
                    int ln_cnt = oCmd.ExecuteNonQuery();

                    // contact details flag
                    oCmd.CommandText = "UPDATE lD_client_contact SET HRTflag = 'Y'";
                    oCmd.CommandText += " WHERE clientid = :p_client_code_hrt";
                    oCmd.CommandText = oCmd.CommandText + " AND franchise_code = :p_firm_number";
                    oCmd.CommandText += " AND nvl(HRTflag,'X') <> 'Y'";
                    oCmd.CommandType = CommandType.Text;
                    oCmd.BindByName = true;
                    oCmd.ArrayBindCount = lstClientid.Count();
                    oCmd.Parameters.Clear();
                    oCmd.Parameters.Add(parameter).Value = lstClientid.ToArray();
                    oCmd.Parameters.Add(parameterFirm).Value = lstFirmNumber;
                    int ln_cnt2 = oCmd.ExecuteNonQuery();

                    // flag history
                    oCmd.CommandText = "INSERT INTO lD_hrtflag_history";
                    oCmd.CommandText += " (clientid, franchise_code, HRTflag, updated_on)";
                    oCmd.CommandText = oCmd.CommandText + " SELECT clientid, franchise_code, 'Y', SYSDATE FROM lD_client_master WHERE franchise_code = :p_firm_number";
                    oCmd.CommandText += " AND clientid = :p_client_code_hrt";
                    // For each client and firm, at most one 'Y' history row is added per calendar
                    // day by this statement.
                    oCmd.CommandText += " AND NOT EXISTS (SELECT 1 FROM lD_hrtflag_history h";
                    oCmd.CommandText += " WHERE h.clientid = lD_client_master.clientid";
                    oCmd.CommandText += " AND h.franchise_code = lD_client_master.franchise_code";
                    oCmd.CommandText += " AND h.HRTflag = 'Y'";
                    oCmd.CommandText += " AND TRUNC(h.updated_on) = TRUNC(SYSDATE))";
                    oCmd.CommandText += "";
                    oCmd.CommandType = CommandType.Text;
                    oCmd.BindByName = true;
                    oCmd.ArrayBindCount = lstClientid.Count();
                    oCmd.Parameters.Clear();
                    oCmd.Parameters.Add(parameter).Value = lstClientid.ToArray();
                    oCmd.Parameters.Add(parameterFirm).Value = lstFirmNumber;
                    int ln_cnt3 = oCmd.ExecuteNonQuery();

                    // pending list
                    oCmd.CommandText = "DELETE FROM lD_hrtflag_pending";
                    oCmd.CommandText += " WHERE clientid = :p_client_code_hrt";
                    oCmd.CommandText = oCmd.CommandText + " AND franchise_code = :p_firm_number";
                    oCmd.CommandText += " AND nvl(HRTflag,'X') <> 'Y'";
                    oCmd.CommandType = CommandType.Text;
                    oCmd.BindByName = true;
                    oCmd.ArrayBindCount = lstClientid.Count();
                    oCmd.Parameters.Clear();
                    oCmd.Parameters.Add(parameter).Value = lstClientid.ToArray();
                    oCmd.Parameters.Add(parameterFirm).Value = lstFirmNumber;
                    int ln_cnt4 = oCmd.ExecuteNonQuery();

                    // The two flag updates, the history insert and the pending delete all commit
                    // or roll back together.
                    odbTran.Commit();
                    oCmd.Dispose();
                    returnMsg = "X";
                }
                catch (Exception ex)
                {
                    returnMsg = ex.Message;
                    if (odbTran != null)
                        odbTran.Rollback();
                }
            }
            finally
            {
                if (db1singlefile != null) db1singlefile.Dispose();
            }
            return returnMsg;
        }
        #endregion
        #region CopyToServer


        /// <summary>
        /// Uploads the file, runs the procedure mapped to tcBulkUpdateOption and returns the
        /// output-file row from VU_GETTABLEVALUE5. On failure it returns null, and cResult holds
        /// the message after a run of dots. On success cResult stays "X".
        /// </summary>
        public DataTable CopyToServer(string tcFileName, string tcBulkUpdateOption, GetDirPath tcOutputlocation, out string cResult, string tcSourcefile = "")
        {
            string lcHostSystem = string.Empty;
            cResult = "X";

            DataTable dtTable = new DataTable();
            string lcErrormessage = string.Empty;
            string lcStoreProcedure = string.Empty;


            Oracle.ManagedDataAccess.Client.OracleTransaction odbTran = null;
            try
            {

                dalLDClassLibrary _DataAccessInstance = new dalLDClassLibrary(currUser1);
                _DataAccessInstance.OptionHistory(tcFileName, "CUSTOMER UPLOAD" + tcBulkUpdateOption + "", 1690, "X", "", "", 0, true);
                odbTran = LdDAL.gcConn.BeginTransaction();
                // An empty or whitespace source folder falls back to the download path.
                if (string.IsNullOrWhiteSpace(tcSourcefile))
                    tcSourcefile = bllBase.getDownloadPath();

                ftpservertransfer.WebRequestput.Serverfileupload("", tcSourcefile + tcFileName, tcFileName, LdDAL);


                // The upload reports failure through gcErrormessage rather than throwing, so it is
                // turned into an exception here.
                lcErrormessage = LdDAL.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                lcHostSystem = tcOutputlocation.DirPath;

                switch (tcBulkUpdateOption)
                {
                    case "New Client Creation":
                        lcStoreProcedure = "usp_update_newclientmaster";
                        break;
                    case "HRT Customer Creation":
                        lcStoreProcedure = "usp_update_newclienthrtmaster";
                        break;
                    case "Bank Details Updation":
                        lcStoreProcedure = "usp_update_clientbankdetails";
                        break;
                    case "Nominee Details Updation":
                        lcStoreProcedure = "usp_update_clientnomineedetails";
                        break;
                    case "Client Master Updation":
                        lcStoreProcedure = "usp_update_clientmaster";
                        break;
                    case "CSC-CDSL ActivityAutomation":
                        lcStoreProcedure = "usp_update_cscautomation";
                        break;
                    case "CSC MFSS Email Triggering":
                        lcStoreProcedure = "usp_update_cscmfsstrigger";
                        break;
                    case "CSC MFSS Email Resend":
                        lcStoreProcedure = "usp_update_cscmfssresend";
                        break;
                    case "MFSS Resend email":
                        lcStoreProcedure = "usp_update_mfssresend";
                        break;
                    case "MFSS Trigger":
                        lcStoreProcedure = "usp_update_mfsstrigger";
                        break;
                    case "Verify PRI Account On CDSL HOST":
                        lcStoreProcedure = "usp_update_verifypriaccconhost";
                        break;
                    case "CSC Verification":
                        lcStoreProcedure = "usp_update_cscverification";
                        break;
                    case "New Registration":
                        lcStoreProcedure = "usp_update_newregistration";
                        break;
                    case "HRT/ODIN Update CDSL":
                        lcStoreProcedure = "usp_update_hrt_odincdsl";
                        break;
                    case "HRT/ODIN Update SLBSE":
                        lcStoreProcedure = "usp_update_hrt_odinslbse";
                        break;
                    case "eMail/Mobile/PANDetails":
                        lcStoreProcedure = "upd_update_padddetails_slbse";
                        break;
                    case "Update Financial Information":
                        lcStoreProcedure = "usp_update_financialinfo";
                        break;
                    // Shares the procedure with "Update Financial Information". Only nParam
                    // differs between the two.
                    case "Row Update Details":
                        lcStoreProcedure = "usp_update_financialinfo";
                        break;
                    case "CSC Verification Update":
                        lcStoreProcedure = "usp_update_cscverificationtrigger";
                        break;
                }




                OracleCommand lODbCommand = LdDAL.gcConn.CreateCommand();
                lODbCommand.CommandText = lcStoreProcedure;
                lODbCommand.CommandType = CommandType.StoredProcedure;
                lODbCommand.Transaction = odbTran;
                lODbCommand.Connection = LdDAL.gcConn;

                // 0 for "Update Financial Information" and 1 for every other option. It is bound
                // only when the procedure is usp_update_financialinfo.
                int nParam = tcBulkUpdateOption == "Update Financial Information" ? 0 : 1;


                //Variable Declaration For Storeprocedure
                OracleParameter parameter = new OracleParameter("p_franchsied_code", OracleDbType.Char, 10);
                lODbCommand.Parameters.Add(parameter).Value = currUser1.FirmNumber;

                OracleParameter parameter1 = new OracleParameter("p_financial_year", OracleDbType.Char, 9);
                lODbCommand.Parameters.Add(parameter1).Value = currUser1.FinancialYear;

                OracleParameter parameter2 = new OracleParameter("p_filename", OracleDbType.Char, 100);
                lODbCommand.Parameters.Add(parameter2).Value = tcFileName;

                OracleParameter parameter3 = new OracleParameter("p_outputlocation", OracleDbType.Char, 100);
                lODbCommand.Parameters.Add(parameter3).Value = tcOutputlocation.DirPath;

                OracleParameter parameter4 = new OracleParameter("p_mess_out", OracleDbType.NChar);
                OracleParameter parameter5 = new OracleParameter("p_rolltype", OracleDbType.Char);

                // Only the bank-details procedure gets a fifth p_rolltype argument, and only the
                // financial-info procedure gets p_mess_out. All other procedures receive exactly
                // four arguments.
                if (lcStoreProcedure == "usp_update_clientbankdetails")
                {
                    lODbCommand.Parameters.Add(parameter5).Value = string.Empty;
                }
                else if (lcStoreProcedure == "usp_update_financialinfo")
                {
                    lODbCommand.Parameters.Add(parameter4).Value = nParam;
                }
                lODbCommand.ExecuteNonQuery();
                // The commit comes before the view is read, so the select sees the procedure's
                // committed output.
                odbTran.Commit();

                lcErrormessage = string.Empty;
                StringBuilder lcsql = new StringBuilder();
                // Only tn_fran_id and tv_tv_name come from the view. The other columns are the
                // constant 'X'.
                lcsql.Append("SELECT 'X' AS tv_name,");
                lcsql.Append(" NVL (TV_FRAN, '0')  AS tn_fran_id,");
                lcsql.Append(" txt_outputfile AS tv_tv_name,");
                lcsql.Append(" 'X' AS tv_term,");
                lcsql.Append(" 'X' AS tv_acco");
                lcsql.Append(" FROM VU_GETTABLEVALUE5");
                LdDAL.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcsql.ToString(), LdDAL.gcConn);
                LdDAL.moDataadapter.Fill(dtTable);
                lcErrormessage = LdDAL.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);

                return dtTable;
            }
            catch (Exception e1)
            {
                // Connection is null once the transaction has ended, so a failure after Commit
                // does not attempt a rollback.
                if (odbTran != null && odbTran.Connection != null)
                    odbTran.Rollback();

                cResult = ".........." + e1.Message;
                // The message is also appended to a log file in the download folder.
                File.AppendAllText(bllBase.getDownloadPath() + "/BACKGROUND_FILE_UPLOADING.txt", e1.Message);


                return null;

            }

            finally
            {
                // Runs on success and failure alike, so the connection opened by the constructor
                // does not outlive this call.
                DBConnection.Kill(LdDAL);

            }
        #endregion


        }
    }

}
