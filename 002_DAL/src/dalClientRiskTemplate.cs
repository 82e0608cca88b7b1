using System;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Model;
using DAL;
using System.Collections.Generic;

namespace DAL
{
    /// <summary>
    /// Data access for client risk templates and their client assignments. Writes and the two grid
    /// queries use loCommon.gcConn, while the simple reads use the Enterprise Library
    /// currentDatabase.
    /// </summary>
    public partial class dalClientRiskTemplate
    {
        private ldclasslibrary loCommon = null;
        private modUser loUser = null;
        public Database currentDatabase;

        /// <summary>
        /// The user passed in supplies the firm number for every write. It is also used to pick the
        /// Enterprise Library database.
        /// </summary>
        public dalClientRiskTemplate(modUser currUser)
        {
            loCommon = new ldclasslibrary();
            this.loUser = currUser;
            currentDatabase = DBHelper.GetDatabase(loUser);
            string lmMessage = DBConnection.Initconnection(currUser, loCommon, "");

        }

        #region client risk template setup - browse
        //GetClientRiskTemplatedal
        public DataSet GetClientRiskTemplatedal(int? RecordNum, bool AllRecords, out int Count, out string mResult)
        {
            // Returns every template header row. NULL limit columns are shown as '-'.
            DataSet loDs = new DataSet();
            DbCommand loDbCommand = null;
            Count = 0;
            // mResult stays "User Messages" on success. On failure it starts with "Error:" and the
            // returned DataSet is empty.
            mResult = "User Messages";

            string lcSql = string.Empty;
            try
            {
                lcSql = "SELECT SURROGATE_ID, RISK_TEMPLATE_CODE, ";
                lcSql = lcSql + "CLIENT_RISK_STATUS, NVL(OPEN_POSITIONS,'-') OPEN_POSITIONS, ";
                lcSql = lcSql + "NVL(ONLINE_EXPOSURE,'-') ONLINE_EXPOSURE, ";
                lcSql = lcSql + "NVL(MTM_LOSS,'-') MTM_LOSS, ";
                lcSql = lcSql + "NVL(MTM_PROFIT,'-') MTM_PROFIT, ";
                lcSql = lcSql + "NVL(MARGIN_PCNT,'-') MARGIN_PCNT, ";
                lcSql = lcSql + "NVL(MARKET_TYPE,'-') MARKET_TYPE, ";
                lcSql = lcSql + "NVL(execution_top,'-') EXECUTION_TOP, ";
                lcSql = lcSql + "NVL(BELOW_RATE_QTY,'-') BELOW_RATE_QTY, ";
                lcSql = lcSql + "NVL(ABOVE_RATE_QTY,'-') ABOVE_RATE_QTY ";
                lcSql = lcSql + "FROM rakdaddon.aptclientrisktemplate ";

                loDbCommand = currentDatabase.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref loDbCommand);
                loDs = currentDatabase.ExecuteDataSet(loDbCommand);
            }
            catch (Exception ex)
            {
                mResult = "Error:" + ex.Message + " " + "Exception From GetClientRiskTemplate \n";
            }
            finally
            {
                if (loDbCommand != null)
                {
                    loDbCommand.Dispose();
                }
            }
            return loDs;
        }
        #endregion

        #region Market Type
        //getMarginType
        public DataSet getMarginType()
        {
            // This is a fixed lookup with KeyField as the code and DispField as the label. The "-"
            // row matches the '-' that GetClientRiskTemplatedal puts in place of a NULL
            // MARKET_TYPE.
            DataTable ldt = new DataTable();

            ldt.Columns.Add("KeyField", typeof(string));
            ldt.Columns.Add("DispField", typeof(string));

            DataRow ldr = ldt.Rows.Add
            ("IC", "Intraday Currency");
            ldr = ldt.Rows.Add("SC", "Settlement Currency");
            ldr = ldt.Rows.Add("SG", "Scrip Wise");
            ldr = ldt.Rows.Add("-", "-");

            DataSet _lDsClients = new DataSet();
            _lDsClients.Tables.Add(ldt);
            return _lDsClients;
        }
        #endregion

        #region set - Client ReskTemplate
        //SetClientRiskTemplate
        public string SetClientRiskTemplate(int RiskTemplateID, string Risktemplatecode, string RiskTemplateDetails, string UserAction)
        {
            var _with49 = this;

            string lcMessage = null;
            string lcSelect = string.Empty;
            OracleTransaction loOraTran = null;

            // The transaction starts before the try, so a failure to begin it throws to the caller
            // instead of being returned as a message.
            loOraTran = _with49.loCommon.gcConn.BeginTransaction();

            try
            {
                // The three audit calls in this class all use the same option number.
                int lnUsrOption = 2182;

                // This builds the audit description. For example, id 5, code "RT1" and action
                // "Add" give "RiskTemplateID:5:RiskTemplateCode:RT1:Details:Add".
                string lcDescription = "RiskTemplateID:" + RiskTemplateID + ":RiskTemplateCode:" +
                Risktemplatecode + ":Details:" + UserAction;


                dalLDClassLibrary _lDal = new dalLDClassLibrary(this.loUser);
                // The audit entry is requested before the delete and the insert.
                _lDal.OptionHistory("Client Risk Template Setup - Save", lcDescription, lnUsrOption, "A", "", "", 0, true);

                OracleCommand loOraCmd = null;
                OracleParameter loFirmNumberPara, loRiskTemplateID, loRiskCode, loAction, loParenIDCollect;
                loOraCmd = _with49.loCommon.gcConn.CreateCommand();
                loOraCmd.Transaction = loOraTran;

                loOraCmd.Connection = _with49.loCommon.gcConn;

                loFirmNumberPara = new OracleParameter(":pnFirmNumber", OracleDbType.Char);
                loRiskTemplateID = new OracleParameter(":pnRiskTemplateID", OracleDbType.NChar);
                loRiskCode = new OracleParameter(":psRiskCode", OracleDbType.Char);
                loAction = new OracleParameter(":psAction", OracleDbType.Char);
                loParenIDCollect = new OracleParameter(":pnRisktempldetId", OracleDbType.Char);

                // A null RiskTemplateDetails throws here. The catch then rolls back the
                // transaction and returns the message.
                string[] RecordID = RiskTemplateDetails.Split(';');

                if (RecordID.Length > 0)
                {
                    loOraCmd.CommandType = CommandType.Text;
                    lcSelect = "Delete From rakdaddon.aptclientrisktemplatedet Where risk_template_det_id in (:pnRisktempldetId) And FIRM_NUMBER=:pnFirmNumber";
                    loOraCmd.CommandText = lcSelect;
                    // ArrayBindCount makes the delete run once per bound value. Only the first
                    // Length - 1 elements are bound, so the text after the last ';' is never sent.
                    // For example, "11;12;" splits to {"11","12",""} and binds 2 values.
                    loOraCmd.ArrayBindCount = Convert.ToInt32(RecordID.Length - 1);
                    loParenIDCollect.Value = RecordID;
                    loOraCmd.Parameters.Add(loParenIDCollect);
                    int lnROwsAffected = loOraCmd.ExecuteNonQuery();

                }

                // A fresh parameter replaces the one that carried the string array for the delete.
                // This keeps the array-bound value out of the procedure call.
                loParenIDCollect = new OracleParameter(":pnRisktempldetId", OracleDbType.Char);
                loOraCmd.Parameters.Clear();
                loOraCmd.CommandType = CommandType.StoredProcedure;
                // Resetting ArrayBindCount to 0 makes the procedure run once with scalar values.
                // Otherwise it would still expect an array for each parameter from the delete
                // above.
                loOraCmd.ArrayBindCount = 0;
                loOraCmd.CommandText = "APT_CLIENTRISKTEMPLATE_UPDT_INST";

                // OracleCommand binds by position unless BindByName is set, so the order of these
                // Add calls is what the procedure sees. The parameter names do not decide the
                // match.
                loOraCmd.Parameters.Add(loFirmNumberPara).Value = loUser.FirmNumber;
                loOraCmd.Parameters.Add(loRiskTemplateID).Value = 0;
                loOraCmd.Parameters.Add(loRiskCode).Value = Risktemplatecode;
                // An empty string reaches Oracle as NULL.
                loOraCmd.Parameters.Add(loParenIDCollect).Value = "";
                // Only the first character of UserAction is sent, so "Add" becomes "A". A null or
                // empty UserAction throws here, after the delete has run. The catch then rolls
                // that delete back and returns the message.
                loOraCmd.Parameters.Add(loAction).Value = UserAction.ToString().Substring(0, 1);

                int _loCount = loOraCmd.ExecuteNonQuery();
                loOraTran.Commit();
            }
            catch (Exception ex)
            {
                // The method returns null on success. On failure it returns the exception text,
                // with every statement issued inside the transaction rolled back.
                lcMessage = ex.Message;

                if (loOraTran != null)
                    loOraTran.Rollback();
            }
            finally
            {
                loOraTran = null;
            }
            return lcMessage;
        }
        #endregion

        #region Risk template ID
        //GetRiskID
        public DataSet GetRiskID(out string mResult)
        {
            DataSet loDs = new DataSet();
            DbCommand loDbCommand = null;
            string lcSql = string.Empty;
            mResult = "User Messages";
            try
            {
                // The REC_ID and RECORDDETS aliases give the same column names as GetClientDetails
                // returns.
                lcSql = "SELECT aptclientrisktemplate.RISK_TEMPLATE_ID REC_ID, ";
                lcSql = lcSql + "aptclientrisktemplate.RISK_TEMPLATE_CODE RECORDDETS ";
                lcSql = lcSql + "FROM rakdaddon.aptclientrisktemplate  ";

                loDbCommand = currentDatabase.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref loDbCommand);
                loDs = currentDatabase.ExecuteDataSet(loDbCommand);
            }
            catch (Exception ex)
            {
                mResult = "Error:" + ex.Message + " " + "Exception From GetRiskID \n";
            }
            finally
            {
                if (loDbCommand != null)
                {
                    loDbCommand.Dispose();
                }
            }
            return loDs;
        }
        #endregion

        #region get - risk template code
        //GetRiskTemplateCd
        public DataSet GetRiskTemplateCd(out string mResult)
        {
            DataSet loDs = new DataSet();
            DbCommand loDbCommand = null;
            string lcSql = string.Empty;
            mResult = "User Messages";
            try
            {
                lcSql = "SELECT aptclientrisktemplate.RISK_TEMPLATE_CODE ";
                lcSql = lcSql + "FROM rakdaddon.aptclientrisktemplate ";

                loDbCommand = currentDatabase.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref loDbCommand);
                loDs = currentDatabase.ExecuteDataSet(loDbCommand);
            }
            catch (Exception ex)
            {
                // Unlike the other reads, the error text here has no method name after the
                // message.
                mResult = "Error:" + ex.Message + " " + "";
            }
            finally
            {
                if (loDbCommand != null)
                {
                    loDbCommand.Dispose();
                }
            }

            return loDs;
        }
        #endregion

        #region get - risk template details
        //GetRiskTemplateDetail
        public DataSet GetRiskTemplateDetail(out string mResult)
        {
            DataSet loDs = new DataSet();
            string lcSql = string.Empty;
            DbCommand loDbCommand = null;
            mResult = "User Messages";
            try
            {
                lcSql = "SELECT aptctd.RISK_TEMPLATE_DET_ID, ";
                lcSql = lcSql + "aptctd.RISK_TEMPLATE_ID, ";
                lcSql = lcSql + "aptctd.CLIENT_RISK_STATUS ";
                lcSql = lcSql + ", aptctd.Execution_top, ";
                lcSql = lcSql + "aptctd.MARGIN_TYPE , aptctd.MARKET_TYPES, ";
                lcSql = lcSql + "aptctd.MARGIN_PERCENT_FROM, ";
                lcSql = lcSql + "aptctd.MARGIN_PERCENT_TO, ";
                lcSql = lcSql + "aptctd.MTM_PROFIT,  ";
                lcSql = lcSql + "aptctd.MTM_LOSS, aptctd.BELOW_RATE_QTY, ";
                lcSql = lcSql + "aptctd.ABOVE_RATE_QTY,";
                lcSql = lcSql + "aptctd.OPEN_POSITIONS, aptctd.ONLINE_EXPOSURE ";
                lcSql = lcSql + "FROM rakdaddon.aptclientrisktemplate aptct ";
                lcSql = lcSql + "INNER JOIN rakdaddon.aptclientrisktemplatedet aptctd ";
                lcSql = lcSql + "ON aptct.RISK_TEMPLATE_ID=:npRiskTempID ";
                lcSql = lcSql + "AND aptctd.RISK_TEMPLATE_ID=:npRiskTemp2ID ";
                lcSql = lcSql + "And aptct.FIRM_NUMBER=:pnFirmnumber ";

                loDbCommand = currentDatabase.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref loDbCommand);
                loDs = currentDatabase.ExecuteDataSet(loDbCommand);
            }
            catch (Exception ex)
            {
                mResult = "Error:" + ex.Message + " " + "";
            }
            finally
            {
                if (loDbCommand != null)
                {
                    loDbCommand.Dispose();
                }
            }

            return loDs;
        }
        #endregion
        #region Set ClientRisk Details
        //SetClientRiskDetails
        public string SetClientRiskDetails(string ClientCode, string Risktemplatecode,
            string RiskTemplateDetails, string UserAction, string tcBranchfilter,
            string tcFamilyfilter, string tcRegionfilter, string tcZonalfilter,
            string tcDealerfilter, string tcSubfamilyfilter, string tcIntroducerfilter,
            string tcRelatioshipfilter, string tcTeamleaderfilter, string SaveFlag,
            int tnIgnoreswprovider, List<GetClientRiskTemplate> _lstSaveRecClient)
        {

            var _with54 = this;

            string lcMessage = null;
            string lcSelect = string.Empty;
            DbCommand loDbCommand = null;
            DataSet loDs = new DataSet();

            OracleTransaction loOraTran = null;
            loOraTran = _with54.loCommon.gcConn.BeginTransaction();
            try
            {
                int lnUsrOption = 2182;

                // This builds the audit description. For example, client "C1" with action "Add"
                // gives "Client Id:C1:Details:Add". A multi-client value keeps its ';' separators
                // here.
                string lcDescription = "Client Id:" + ClientCode + ":Details:" + UserAction;


                dalLDClassLibrary _lDal = new dalLDClassLibrary(this.loUser);
                _lDal.OptionHistory("Client Risk Template Setup - Save", lcDescription, lnUsrOption, "A", "", "", 0, true);

                // Each filter turns ';' separators into ',', so "B01;B02" becomes "B01,B02". Null
                // or whitespace-only input becomes "", which Oracle receives as NULL.
                string lcClientCode = (!string.IsNullOrWhiteSpace(ClientCode)) ? "" + ClientCode.Replace(";", ",") + "" : "";
                string lcBranchfilter = (!string.IsNullOrWhiteSpace(tcBranchfilter)) ? "" + tcBranchfilter.Replace(";", ",") + "" : "";
                string lcFamilyfilter = (!string.IsNullOrWhiteSpace(tcFamilyfilter)) ? "" + tcFamilyfilter.Replace(";", ",") + "" : "";
                string lcRegionfilter = (!string.IsNullOrWhiteSpace(tcRegionfilter)) ? "" + tcRegionfilter.Replace(";", ",") + "" : "";
                string lcZonalfilter = (!string.IsNullOrWhiteSpace(tcZonalfilter)) ? "" + tcZonalfilter.Replace(";", ",") + "" : "";
                string lcDealerfilter = (!string.IsNullOrWhiteSpace(tcDealerfilter)) ? "" + tcDealerfilter.Replace(";", ",") + "" : "";
                string lcSubfamilyfilter = (!string.IsNullOrWhiteSpace(tcSubfamilyfilter)) ? "" + tcSubfamilyfilter.Replace(";", ",") + "" : "";
                string lcIntroducerfilter = (!string.IsNullOrWhiteSpace(tcIntroducerfilter)) ? "" + tcIntroducerfilter.Replace(";", ",") + "" : "";
                string lcRelatioshipfilter = (!string.IsNullOrWhiteSpace(tcRelatioshipfilter)) ? "" + tcRelatioshipfilter.Replace(";", ",") + "" : "";
                string lcTeamleaderfilter = (!string.IsNullOrWhiteSpace(tcTeamleaderfilter)) ? "" + tcTeamleaderfilter.Replace(";", ",") + "" : "";

                OracleCommand loOraCmd = null;
                loOraCmd = _with54.loCommon.gcConn.CreateCommand();
                loOraCmd.Transaction = loOraTran;

                loOraCmd.Connection = _with54.loCommon.gcConn;

                OracleParameter loFirmNumberPara, loIsClient, loIsClientreqId, loRiskCode, loAction, lcIsRisktmplatedetId;
                OracleParameter pnBranchCodes, pnFamCode, pnDbCode, pnRmCode, pnSManCode, pnRelMrgCode, pnIntroCode, pnTeamLeadCode, psAddRecord;

                OracleParameter pnIgnorePrvdr;

                loFirmNumberPara = new OracleParameter(":pnFirmNumber", OracleDbType.Char);
                loIsClientreqId = new OracleParameter(":pnIsClient", OracleDbType.Char);
                loIsClient = new OracleParameter(":pnRisktempldetId", OracleDbType.Char);
                loRiskCode = new OracleParameter(":psRiskCode", OracleDbType.Char);
                loAction = new OracleParameter(":psAction", OracleDbType.Char);
                pnBranchCodes = new OracleParameter(":pnBranchCodes", OracleDbType.Char);
                pnFamCode = new OracleParameter(":pnFamCode", OracleDbType.Char);
                pnDbCode = new OracleParameter(":pnDbCode", OracleDbType.Char);
                pnRmCode = new OracleParameter(":pnRmCode", OracleDbType.Char);
                pnSManCode = new OracleParameter(":pnSManCode", OracleDbType.Char);
                pnRelMrgCode = new OracleParameter(":pnRelMrgCode", OracleDbType.Char);
                pnIntroCode = new OracleParameter(":pnIntroCode", OracleDbType.Char);
                pnTeamLeadCode = new OracleParameter(":pnTeamLeadCode", OracleDbType.Char);
                psAddRecord = new OracleParameter(":psAddRecord", OracleDbType.Char);

                pnIgnorePrvdr = new OracleParameter(":pnIgnorePrvdr", OracleDbType.Int32);
                lcIsRisktmplatedetId = new OracleParameter(":psSaveFlag", OracleDbType.Char);

                // SaveFlag "S" deletes by the collected client list. Any other value deletes
                // detail rows listed in RiskTemplateDetails. Both paths then call the same insert
                // procedure with the same values, and SaveFlag itself is passed through as well.
                if (SaveFlag == "S")
                {
                    string lcRecSave = ""; int lnRecsave = 0;
                    // Joins the ClientCode of every item with commas, with no trailing comma. An
                    // empty list leaves lcRecSave as "", which still splits into one empty value.
                    // A null list throws and the save is rolled back.
                    for (lnRecsave = 0; lnRecsave < _lstSaveRecClient.Count; lnRecsave++)
                    {
                        if (lnRecsave != _lstSaveRecClient.Count - 1)
                            lcRecSave = lcRecSave + _lstSaveRecClient[lnRecsave].ClientCode + ",";
                        else
                            lcRecSave = lcRecSave + _lstSaveRecClient[lnRecsave].ClientCode + "";
                    }

                    string[] RecordID1 = lcRecSave.Split(',');

                    if (RecordID1.Length > 0)
                    {
                        loOraCmd.CommandType = CommandType.Text;
                        lcSelect = "Delete From rakdaddon.aptclientrisktemplatereq Where risk_template_req_id in (:pnIsClient) And FIRM_NUMBER=:pnFirmNumber";
                        loOraCmd.CommandText = lcSelect;
                        // This binds every element, not Length - 1, because lcRecSave is built
                        // with no trailing comma. For example, three clients give "C1,C2,C3",
                        // which splits to three values and binds 3.
                        loOraCmd.ArrayBindCount = Convert.ToInt32(RecordID1.Length);
                        loIsClientreqId.Value = RecordID1;
                        loOraCmd.Parameters.Add(loIsClientreqId);
                        int lnROwsAffected = loOraCmd.ExecuteNonQuery();
                    }

                    loOraCmd.Parameters.Clear();
                    loOraCmd.CommandType = CommandType.StoredProcedure;
                    loOraCmd.ArrayBindCount = 0;
                    loOraCmd.CommandText = "APT_CLIENTRISKTEMPLATE_REQ_INST";

                    // Parameters bind by position here, as BindByName is not set. The stored
                    // procedure receives values in exactly this Add order, whatever the parameter
                    // names say.
                    loOraCmd.Parameters.Add(loFirmNumberPara).Value = loUser.FirmNumber;
                    loOraCmd.Parameters.Add(loIsClientreqId).Value = lcClientCode;
                    loOraCmd.Parameters.Add(loRiskCode).Value = Risktemplatecode;
                    // An empty string reaches Oracle as NULL.
                    loOraCmd.Parameters.Add(loIsClient).Value = "";
                    // Only the first character of UserAction is sent. A null or empty value throws
                    // after the delete above, and the catch rolls the delete back.
                    loOraCmd.Parameters.Add(loAction).Value = UserAction.ToString().Substring(0, 1);

                    loOraCmd.Parameters.Add(pnBranchCodes).Value = lcBranchfilter;
                    loOraCmd.Parameters.Add(pnFamCode).Value = lcZonalfilter;
                    loOraCmd.Parameters.Add(pnRmCode).Value = lcRegionfilter;
                    loOraCmd.Parameters.Add(pnSManCode).Value = lcFamilyfilter;
                    loOraCmd.Parameters.Add(pnDbCode).Value = lcSubfamilyfilter;
                    loOraCmd.Parameters.Add(pnRelMrgCode).Value = lcDealerfilter;
                    loOraCmd.Parameters.Add(pnIntroCode).Value = lcIntroducerfilter;
                    loOraCmd.Parameters.Add(pnTeamLeadCode).Value = lcRelatioshipfilter;
                    loOraCmd.Parameters.Add(psAddRecord).Value = lcTeamleaderfilter;
                    loOraCmd.Parameters.Add(lcIsRisktmplatedetId).Value = SaveFlag;
                    loOraCmd.Parameters.Add(pnIgnorePrvdr).Value = tnIgnoreswprovider;

                    int lnROwsAffecteddd = loOraCmd.ExecuteNonQuery();
                }
                else
                {
                    // This path removes detail rows named in the ';'-separated RiskTemplateDetails
                    // before the insert. It binds Length - 1 values, as in SetClientRiskTemplate.
                    string[] RecordID = RiskTemplateDetails.Split(';');

                    if (RecordID.Length > 0)
                    {
                        loOraCmd.CommandType = CommandType.Text;
                        lcSelect = "Delete From rakdaddon.aptclientrisktemplatedet Where risk_template_det_id in (:pnRisktempldetId) And FIRM_NUMBER=:pnFirmNumber";
                        loOraCmd.CommandText = lcSelect;
                        loOraCmd.ArrayBindCount = Convert.ToInt32(RecordID.Length - 1);
                        loIsClient.Value = RecordID;
                        loOraCmd.Parameters.Add(loIsClient);
                        int lnROwsAffected = loOraCmd.ExecuteNonQuery();
                    }
                    // A fresh parameter replaces the one that carried the array of detail ids.
                    // This keeps the array-bound value out of the procedure call that follows.
                    loIsClient = new OracleParameter(":pnRisktempldetId", OracleDbType.Char);
                    loOraCmd.Parameters.Clear();
                    loOraCmd.CommandType = CommandType.StoredProcedure;
                    loOraCmd.ArrayBindCount = 0;
                    loOraCmd.CommandText = "APT_CLIENTRISKTEMPLATE_REQ_INST";
                    loOraCmd.Parameters.Add(loFirmNumberPara).Value = loUser.FirmNumber;
                    loOraCmd.Parameters.Add(loIsClientreqId).Value = lcClientCode;
                    loOraCmd.Parameters.Add(loRiskCode).Value = Risktemplatecode;
                    loOraCmd.Parameters.Add(loIsClient).Value = "";
                    loOraCmd.Parameters.Add(loAction).Value = UserAction.ToString().Substring(0, 1);
                    loOraCmd.Parameters.Add(pnBranchCodes).Value = lcBranchfilter;
                    loOraCmd.Parameters.Add(pnFamCode).Value = lcZonalfilter;
                    loOraCmd.Parameters.Add(pnRmCode).Value = lcRegionfilter;
                    loOraCmd.Parameters.Add(pnSManCode).Value = lcFamilyfilter;
                    loOraCmd.Parameters.Add(pnDbCode).Value = lcSubfamilyfilter;
                    loOraCmd.Parameters.Add(pnRelMrgCode).Value = lcDealerfilter;
                    loOraCmd.Parameters.Add(pnIntroCode).Value = lcIntroducerfilter;
                    loOraCmd.Parameters.Add(pnTeamLeadCode).Value = lcRelatioshipfilter;
                    loOraCmd.Parameters.Add(psAddRecord).Value = lcTeamleaderfilter;
                    loOraCmd.Parameters.Add(lcIsRisktmplatedetId).Value = SaveFlag;
                    loOraCmd.Parameters.Add(pnIgnorePrvdr).Value = tnIgnoreswprovider;

                    int lnROwsAffecteddd = loOraCmd.ExecuteNonQuery();
                }

                loOraTran.Commit();
            }
            catch (Exception ex)
            {
                // The method returns null on success. On failure it returns the exception text,
                // after everything run in the transaction has been rolled back.
                lcMessage = ex.Message;
                lcMessage = ex.Message;

                if (loOraTran != null)
                    loOraTran.Rollback();

            }
            finally
            {
                loOraTran = null;
            }
            return lcMessage;
        }
        #endregion
        #region Client Risk Browse
        //GetClientDetails
        public DataSet GetClientDetails(int? RecordNum, bool AllRecords, out int Count, out string mResult)
        {
            DataSet loDs = new DataSet();
            DbCommand loDbCommand = null;
            Count = 0;
            mResult = "User Messages";

            string lcSql = string.Empty;
            try
            {
                // The REC_ID and RECORDDETS aliases give the same column names as GetRiskID
                // returns.
                lcSql = "SELECT aptclientrisktemplate.RISK_TEMPLATE_ID REC_ID, ";
                lcSql = lcSql + "aptclientrisktemplate.RISK_TEMPLATE_CODE RECORDDETS ";
                lcSql = lcSql + "FROM rakdaddon.aptclientrisktemplate  ";

                loDbCommand = currentDatabase.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref loDbCommand);
                loDs = currentDatabase.ExecuteDataSet(loDbCommand);
            }
            catch (Exception ex)
            {
                mResult = "Error:" + ex.Message + " " + "Exception From GetClientDetails \n";
            }
            finally
            {
                if (loDbCommand != null)
                {
                    loDbCommand.Dispose();
                }
            }
            return loDs;
        }
        #endregion
        #region GetClientRiskDetailsBrowse
        /// <summary>
        /// This method has no catch, unlike the other reads in this class. A failed audit write or
        /// query throws to the caller, and the command is still disposed.
        /// </summary>
        public DataSet GetClientRiskDetailsBrowse()
        {
            DataSet loDs = new DataSet();
            DbCommand loDbCommand = null;
            string lcSql = string.Empty;
            try
            {
                // Each time the browse opens, an audit entry is recorded before the query. It uses
                // the same option number and title as a save, with the description "Open Browse".
                int lnUsrOption = 2182;

                string lcDescription = "Open Browse";

                dalLDClassLibrary _lDal = new dalLDClassLibrary(this.loUser);
                _lDal.OptionHistory("Client Risk Template Setup - Save", lcDescription, lnUsrOption, "A", "", "", 0, true);

                // The left outer joins keep request rows whose hierarchy codes match no register
                // row. Oracle treats NULL as empty in ||, so a missing branch shows as " - ".
                lcSql = @"SELECT aar.RISK_TEMPLATE_REQ_ID,  
                        aar.CLIENT_CODE,
                        aar.RISK_TEMPLATE_ID,
                        aas.segment_name,
                        aas.segment_desc,
                        ab.BRANCH_CODE || ' - ' || ab.BRANCH_NAME trimBranch,
                        ac.FAMILY_CODE || ' - ' || ac.FAMILY_NAME trimFamily,
                        ad.RM_CODE || ' - ' || ad.RM_NAME trimRM,
                        ae.sman_code || ' - ' || ae.SAL_NAME trimSMan,
                        af.dealer_code || ' - ' || af.SAL_NAME trimDR,
                        ag.rel_mgr_code || ' - ' || ag.SAL_NAME trimRelMgr,
                        ah.intro_code || ' - ' || ah.SAL_NAME trimIntro,
                        ai.team_lead_code || ' - ' || ai.SAL_NAME trimTL,
                        COUNT(CLIENT_CODE) CLIENT_COUNT,
                        aar.IGNORE_SWING_PROVIDER,
                        aar.RISK_TEMPLATE_REQ_ID
                   FROM rakdaddon.aptclientrisktemplatereq  aar
                   LEFT OUTER JOIN lsegmentmst aas ON aas.initcon_code = aar.CLIENT_CODE AND aas.segment_id = aar.RISK_TEMPLATE_ID
                   LEFT OUTER JOIN lbrokerreg ab ON ab.FIRM_NUMBER = aar.FIRM_NUMBER AND ab.BRANCH_CODE = aar.BRANCH_CODES
                   LEFT OUTER JOIN lfamilyreg ac ON ac.FIRM_NUMBER = aar.FIRM_NUMBER AND ac.FAMILY_CODE = aar.FAM_CODE
                   LEFT OUTER JOIN lrmreg ad ON ad.FIRM_NUMBER = aar.FIRM_NUMBER AND ad.RM_CODE = aar.RM_CODE
                   LEFT OUTER JOIN lsalesmanreg ae ON ae.FIRM_NUMBER = aar.FIRM_NUMBER AND ae.sman_code = aar.SMAN_CODE
                   LEFT OUTER JOIN lsalesmanreg af ON af.FIRM_NUMBER = aar.FIRM_NUMBER AND af.dealer_code = aar.DB_CODE
                   LEFT OUTER JOIN lsalesmanreg ag ON ag.FIRM_NUMBER = aar.FIRM_NUMBER AND ag.rel_mgr_code = aar.REL_MRG_CODE
                   LEFT OUTER JOIN lsalesmanreg ah ON ah.FIRM_NUMBER = aar.FIRM_NUMBER AND ah.intro_code = aar.INTRO_CODE
                   LEFT OUTER JOIN lsalesmanreg ai ON ai.FIRM_NUMBER = aar.FIRM_NUMBER AND ai.team_lead_code = aar.TEAM_LEAD_CODE
                   GROUP BY aas.segment_name,
                        aas.segment_desc,
                        ab.BRANCH_CODE || ' - ' || ab.BRANCH_NAME,
                        ac.FAMILY_CODE || ' - ' || ac.FAMILY_NAME,
                        ad.RM_CODE || ' - ' || ad.RM_NAME,
                        ae.sman_code || ' - ' || ae.SAL_NAME,
                        af.dealer_code || ' - ' || af.SAL_NAME,
                        ag.rel_mgr_code || ' - ' || ag.SAL_NAME,
                        ah.intro_code || ' - ' || ah.SAL_NAME,
                        ai.team_lead_code || ' - ' || ai.SAL_NAME,
                        CLIENT_CODE,                                                 
                        aar.RISK_TEMPLATE_ID,
                        aar.RISK_TEMPLATE_REQ_ID,
                        aar.IGNORE_SWING_PROVIDER";


                loDbCommand = currentDatabase.GetSqlStringCommand(lcSql);
                DBHelper.AddCursor(ref loDbCommand);
                loDs = currentDatabase.ExecuteDataSet(loDbCommand);
            }
            finally
            {
                if (loDbCommand != null)
                {
                    loDbCommand.Dispose();
                }
            }
            return loDs;
        }
        #endregion
        public DataTable getClientriskData(bool RecAddClient, int tnIgnoreswprovider)
        {
            DataTable loDt = new DataTable();
            string lcSql = string.Empty;
            // The margin text comes from FN_RISKMST_DET_STR_ORD first. When that returns NULL, it
            // falls back to the CC template code. CC only matches client rows whose segment_name
            // is the literal 'S'. TOP_PERCENT shows 'N' when execution_top is NULL.
            lcSql = @" SELECT aast.segment_name CLIENTCODE,
                                     ab.Branch_name BRANCH_NAME,
                                     ac.family_name FAMILY_CODE,
                                     ad.rm_name RM_CODE,
                                     sar.sal_name SMAN_CODE,
                                     sb.sal_name DB_CODE,
                                     sbs.sal_name REL_MRG_CODE,
                                     sc.sal_name  INTRO_CODE,
                                     sd.sal_name TEAM_LEAD_CODE,
                                     nvl (aast.execution_top,'N') TOP_PERCENT,
                                     nvl(KSCI_CLIENT_TELE.FN_RISKMST_DET_STR_ORD(apcr.risk_template_id,aast.execution_top,:pnFirmNumber),cc.RECORDDETS) MARGIN_TRADE_TYPE, 
                                     CMC.CODE_DESC SEG_DESC
                                FROM apt_client_segment_xref aast                            
                                INNER JOIN (SELECT apcr.*,
                                     (    apcr.branch_codes
                                       || apcr.fam_code
                                       || apcr.rm_code
                                       || apcr.sman_code
                                       || apcr.db_code
                                       || apcr.rel_mrg_code
                                       || apcr.intro_code
                                       || apcr.team_lead_code)
                                         OPTION_
                                        FROM rakdaddon.aptclientrisktemplatereq apcr) apcr
                                   ON apcr.client_code = aast.initcon_code
                                INNER JOIN lbrokerreg ab
                                   ON (    ab.branch_code = apcr.branch_codes
                                       AND ab.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lfamilyreg ac
                                   ON (    ac.family_code = apcr.fam_code
                                       AND ac.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lrmreg ad
                                   ON (    ad.rm_code = apcr.rm_code
                                       AND ad.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lsalesmanreg sar
                                   ON (    sar.sman_code = apcr.sman_code
                                       AND sar.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lsalesmanreg sb
                                   ON (    sb.sman_code = apcr.db_code
                                       AND sb.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lsalesmanreg sbs
                                   ON (    sbs.sman_code = apcr.rel_mrg_code
                                       AND sbs.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lsalesmanreg sc
                                   ON (    sc.sman_code = apcr.intro_code
                                       AND sc.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lsalesmanreg sd
                                   ON (    sd.sman_code = apcr.team_lead_code
                                       AND sd.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN apt_client_mst ACM
                                   ON ACM.FIRM_NUMBER = aast.FIRM_NUMBER
                                  AND ACM.deleted_ind = 0 
                                  AND ACM.CCTR_CODE = aast.CCTR_CODE
                                LEFT OUTER JOIN CENTER_MASTER CM ON CM.CCTR_CODE=ACM.CCTR_CODE AND CM.FIRM_NUMBER=ACM.FIRM_NUMBER AND CM.DELETED_IND=0 AND CM.VALID_TO=TO_DATE('31-DEC-2050','DD-MON-YYYY')
                                LEFT OUTER JOIN APT_CONTROL_MST CMC ON CMC.FIRM_NUMBER=CM.FIRM_NUMBER AND CMC.CODE=CM.SEGMENT_CODE AND CMC.DELETED_IND=0  AND  CTRL_NAME='CLIENT SEGMENT'         
                                LEFT OUTER JOIN (SELECT DISTINCT 'S'segment_name , rt.FIRM_NUMBER, rt.risk_template_id REC_ID, rt.risk_template_code RECORDDETS
                                FROM rakdaddon.aptclientrisktemplate rt
                                INNER JOIN rakdaddon.aptclientrisktemplatedet rtd
                                ON rt.risk_template_id                   =rtd.risk_template_id
                                WHERE rtd.execution_top ='S') CC 
                                ON CC.SEGMENT_NAME=AAST.SEGMENT_NAME AND CC.FIRM_NUMBER=AAST.FIRM_NUMBER
                                LEFT OUTER JOIN (SELECT DISTINCT 'N'segment_name , rt.FIRM_NUMBER, rt.risk_template_id REC_ID, rt.risk_template_code RECORDDETS
                                FROM rakdaddon.aptclientrisktemplate rt
                                INNER JOIN rakdaddon.aptclientrisktemplatedet rtd
                                ON rt.risk_template_id                   =rtd.risk_template_id
                                WHERE rtd.execution_top ='N') CN 
                                ON CN.SEGMENT_NAME=AAST.SEGMENT_NAME AND CN.FIRM_NUMBER=AAST.FIRM_NUMBER
                                WHERE 1 = 1 ";
            // When tnIgnoreswprovider is 0, request rows flagged to ignore the swing provider are
            // left out. A NULL flag counts as 0, so that row stays in.
            if (tnIgnoreswprovider == 0)
            {
                lcSql += " AND NVL(apcr.ignore_swing_provider,0) = 0 ";
            }
            // RecAddClient limits the result to request rows whose add_record is 'Y'. A NULL
            // add_record counts as 'N' and is excluded.
            if (RecAddClient)
            {
                lcSql += " AND NVL(apcr.add_record,'N') = 'Y' ";
            }
            lcSql = lcSql + " AND aast.FIRM_NUMBER = :pnFirmNumber ";
            // The same :pnFirmNumber value limits the segment, request and client master rows.
            lcSql = lcSql + " AND apcr.FIRM_NUMBER = :pnFirmNumber ";
            lcSql = lcSql + " AND ACM.FIRM_NUMBER = :pnFirmNumber ";
            lcSql += " ORDER BY aast.segment_name ";
            OracleCommand loOraCmd = new OracleCommand(lcSql, loCommon.gcConn);
            // BindByName is needed because :pnFirmNumber appears several times in the statement.
            // By name, the single parameter added below fills every occurrence. By position, each
            // placeholder would need its own parameter.
            loOraCmd.BindByName = true;
            loOraCmd.Parameters.Add("pnFirmNumber", loCommon.gcFirmnumber);
            // The adapter is stored on loCommon and replaces any adapter held there before.
            loCommon.moDataadapter = new OracleDataAdapter(loOraCmd);
            int lnCnt = loCommon.moDataadapter.Fill(loDt);
            return loDt;
        }
        #region Get Data For Navigation
        //GetDataForNavigation
        public DataTable getDataForNavigation(int tnIgnoreswprovider)
        {
            DataTable loDt = new DataTable();
            string lcSql = string.Empty;
            // This is the same client grid query as getClientriskData, but without the center and
            // segment description columns and without the add_record filter. Its firm filter is
            // applied to ab instead of ACM.
            lcSql = @" SELECT aast.segment_name CLIENTCODE,
                                     ab.Branch_name BRANCH_NAME,
                                     ac.family_name FAMILY_CODE,
                                     ad.rm_name RM_CODE,
                                     sar.sal_name SMAN_CODE,
                                     sb.sal_name DB_CODE,
                                     sbs.sal_name REL_MRG_CODE,
                                     sc.sal_name  INTRO_CODE,
                                     sd.sal_name TEAM_LEAD_CODE,
                                     nvl (aast.execution_top,'N') TOP_PERCENT,
                                     nvl(KSCI_CLIENT_TELE.FN_RISKMST_DET_STR_ORD(apcr.risk_template_id,aast.execution_top,:pnFirmNumber),cc.RECORDDETS) MARGIN_TRADE_TYPE 
                                FROM apt_client_segment_xref aast
                                INNER JOIN (SELECT apcr.*,
                                     (    apcr.branch_codes
                                       || apcr.fam_code
                                       || apcr.rm_code
                                       || apcr.sman_code
                                       || apcr.db_code
                                       || apcr.rel_mrg_code
                                       || apcr.intro_code
                                       || apcr.team_lead_code)
                                         OPTION_
                                        FROM rakdaddon.aptclientrisktemplatereq apcr) apcr
                                   ON apcr.client_code = aast.initcon_code
                                INNER JOIN lbrokerreg ab
                                   ON (    ab.branch_code = apcr.branch_codes
                                       AND ab.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lfamilyreg ac
                                   ON (    ac.family_code = apcr.fam_code
                                       AND ac.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lrmreg ad
                                   ON (    ad.rm_code = apcr.rm_code
                                       AND ad.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lsalesmanreg sar
                                   ON (    sar.sman_code = apcr.sman_code
                                       AND sar.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lsalesmanreg sb
                                   ON (    sb.sman_code = apcr.db_code
                                       AND sb.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lsalesmanreg sbs
                                   ON (    sbs.sman_code = apcr.rel_mrg_code
                                       AND sbs.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lsalesmanreg sc
                                   ON (    sc.sman_code = apcr.intro_code
                                       AND sc.FIRM_NUMBER = aast.FIRM_NUMBER)
                                INNER JOIN lsalesmanreg sd
                                   ON (    sd.sman_code = apcr.team_lead_code
                                       AND sd.FIRM_NUMBER = aast.FIRM_NUMBER)
                                LEFT OUTER JOIN (SELECT DISTINCT 'S'segment_name , rt.FIRM_NUMBER, rt.risk_template_id REC_ID, rt.risk_template_code RECORDDETS
                                FROM rakdaddon.aptclientrisktemplate rt
                                INNER JOIN rakdaddon.aptclientrisktemplatedet rtd
                                ON rt.risk_template_id                   =rtd.risk_template_id
                                WHERE rtd.execution_top ='S') CC 
                                ON CC.SEGMENT_NAME=AAST.SEGMENT_NAME AND CC.FIRM_NUMBER=AAST.FIRM_NUMBER
                                LEFT OUTER JOIN (SELECT DISTINCT 'N'segment_name , rt.FIRM_NUMBER, rt.risk_template_id REC_ID, rt.risk_template_code RECORDDETS
                                FROM rakdaddon.aptclientrisktemplate rt
                                INNER JOIN rakdaddon.aptclientrisktemplatedet rtd
                                ON rt.risk_template_id                   =rtd.risk_template_id
                                WHERE rtd.execution_top ='N') CN 
                                ON CN.SEGMENT_NAME=AAST.SEGMENT_NAME AND CN.FIRM_NUMBER=AAST.FIRM_NUMBER
                                WHERE 1 = 1 ";
            // When tnIgnoreswprovider is 0, rows with a set ignore_swing_provider are excluded. A
            // NULL flag counts as 0 and keeps the row.
            if (tnIgnoreswprovider == 0)
            {
                lcSql += " AND NVL(apcr.ignore_swing_provider,0) = 0 ";
            }
            // The same :pnFirmNumber value limits the segment, request and branch rows.
            lcSql = lcSql + " AND aast.FIRM_NUMBER = :pnFirmNumber ";
            lcSql = lcSql + " AND apcr.FIRM_NUMBER = :pnFirmNumber ";
            lcSql = lcSql + " AND ab.FIRM_NUMBER = :pnFirmNumber ";
            lcSql += " ORDER BY aast.segment_name ";
            OracleCommand loOraCmd = new OracleCommand(lcSql, loCommon.gcConn);
            loOraCmd.BindByName = true;
            loOraCmd.Parameters.Add("pnFirmNumber", loCommon.gcFirmnumber);
            // The adapter is stored on loCommon and replaces any adapter held there before.
            loCommon.moDataadapter = new OracleDataAdapter(loOraCmd);
            int lnCnt = loCommon.moDataadapter.Fill(loDt);
            return loDt;
        }
        #endregion Get Data For Navigation
    }
}
