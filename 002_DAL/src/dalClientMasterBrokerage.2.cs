using Ldcommon;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.ServiceModel;

namespace DAL
{
    public partial class dalClientMasterBrokerage : DalDispose
    {
        Database mobjDB;

        string strOraConnNew;
        Ldcommon.ldclasslibrary objLDclass = null;
        #region Constructor
        public dalClientMasterBrokerage(modUser vCurrUserObj)
        {
            objLDclass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            mobjDB = DBHelper.GetDatabase(CurrUserObj);

            string strErr;
            strErr = DBConnection.Initconnection(CurrUserObj,objLDclass,"");
        }
        #endregion
        #region Properties
        private modUser CurrUserObj { get; set; }
        #endregion
        #region SelectMethods

        /// <summary>
        /// Returns the client record with its brokerage details from the given tables.
        /// </summary>
        public DataSet GetClientBrok(int? vRecordnumber, bool AllRecords, string ccliencode, string TableName, out int Count, string brcode, string familycode)
        {
            DataSet dsClient = new System.Data.DataSet();
            DbCommand cmd = null;
            string strCmdText = string.Empty;
            List<string> lstStrSQL = new List<string>();

            string speruserno;
            short vint1383;
            clsClientInformation objClientCommon = new clsClientInformation();
            string strTName = TableName;
            string[] arrTableName = strTName.Split(new Char[] { '~' });
            Ldcommon.ldclasslibrary clibrary = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, clibrary, "");
            string strBrFamCode = string.Empty;
            string strTempStr = string.Empty;
            DataSet dsComm = new System.Data.DataSet();

            if (!string.IsNullOrWhiteSpace(brcode))
                strBrFamCode = " AND A.sBranchCode = :brcode ";
            else if (!string.IsNullOrWhiteSpace(familycode))
                strBrFamCode = strBrFamCode + " AND A.sFamilyCode = :familycode ";
            #region Query Preparation
            try
            {
                Count = 0;
                if (AllRecords)// Build query to return all records
                {
                    strCmdText = "select distinct A.* from (SELECT  * from ACCOUNT.CMM_CLIENT_ACC_STAT) A";
                    strCmdText = strCmdText + " WHERE A.sfirmno = " + CurrUserObj.FirmNumber;
                    strCmdText += clibrary.Loginoperatorfilter("1", "A", 1, true);
                    strCmdText += strBrFamCode;
                    cmd = mobjDB.GetSqlStringCommand(strCmdText);
                    if (!string.IsNullOrWhiteSpace(brcode))
                        mobjDB.AddInParameter(cmd, "brcode", DbType.String, brcode);
                    else if (!string.IsNullOrWhiteSpace(familycode))
                        mobjDB.AddInParameter(cmd, "familycode", DbType.String, familycode);
                }
                else // build query to return the record for the given client code
                {
                    strCmdText = "select distinct* from (SELECT DISTINCT L.* from ACCOUNT.CMM_CLIENT_ACC_STAT L) A";
                    strCmdText = strCmdText + " WHERE A.sfirmno = " + CurrUserObj.FirmNumber + " ";
                    strCmdText += clibrary.Loginoperatorfilter("1", "A", 1, true);
                    strCmdText = strCmdText + " AND A.sft_id||A.sClientId" + ccliencode + " ";
                    strCmdText += strBrFamCode;
                    cmd = mobjDB.GetSqlStringCommand(strCmdText);
                    if (!string.IsNullOrWhiteSpace(brcode))
                        mobjDB.AddInParameter(cmd, "brcode", DbType.String, brcode);
                    else if (!string.IsNullOrWhiteSpace(familycode))
                        mobjDB.AddInParameter(cmd, "familycode", DbType.String, familycode);

                    dsComm = mobjDB.ExecuteDataSet(cmd);
                    DataTable dtCount = dsComm.Tables[0];


                    if (dtCount.Rows.Count > 0)

                    {
                        speruserno = Convert.ToString(dtCount.Rows[0]["snewuserno"]);
                        for (int intTable = 0; intTable <= Enumerable.Count(arrTableName) - 1; intTable++)
                        {
                            strTempStr = "";
                            if (arrTableName.GetValue(intTable).ToString() == "COMM_MASTER")
                                strTempStr = ", BROK_SCHEME ";

                            strCmdText = "SELECT  " + arrTableName.GetValue(intTable) + ".SDEFAULT ,NVL(" + arrTableName.GetValue(intTable) + ".sStatus,'D') ACTION, ";
                            strCmdText = strCmdText + " " + arrTableName.GetValue(intTable) + ".YTD_BILLABLE_VALUE, ";
                            strCmdText = strCmdText + " " + arrTableName.GetValue(intTable) + ".YTD_TOT_CHRGS, ";
                            strCmdText = strCmdText + " " + arrTableName.GetValue(intTable) + ".LTD_BILLABLE_VALUE, ";
                            strCmdText = strCmdText + " " + arrTableName.GetValue(intTable) + ".LTD_TOT_CHRGS, ";
                            strCmdText = strCmdText + " " + arrTableName.GetValue(intTable) + ".SINCOMEFROM " + strTempStr;
                            strCmdText += ", A.sft_id, A.sClientId, A.snewuserno ";

                            strCmdText = strCmdText + " from ACCOUNT." + arrTableName.GetValue(intTable) + " , ACCOUNT.CMM_CLIENT_ACC_STAT A ";
                            strCmdText = strCmdText + "Where " + arrTableName.GetValue(intTable) + ".sft_id||" + arrTableName.GetValue(intTable) + ".sClientId = A.sft_id||A.sClientId ";
                            strCmdText = strCmdText + " AND " + arrTableName.GetValue(intTable) + ".FIRM_NO = " + CurrUserObj.FirmNumber + " ";
                            strCmdText = strCmdText + " AND " + arrTableName.GetValue(intTable) + ".SNEWUSERNO = " + speruserno + " ";
                            strCmdText = strCmdText + " AND " + arrTableName.GetValue(intTable) + ".SDEFAULT IS NOT NULL ";
                            if (arrTableName.GetValue(intTable).ToString() == "COMM_MASTER")
                            {
                                strCmdText += " AND BROK_SCHEME IS NOT NULL ";
                            }
                            strCmdText = strCmdText + " AND NVL(" + arrTableName.GetValue(intTable) + ".YTD_BILLABLE_VALUE,0) >= 0 ";
                            strCmdText = strCmdText + " AND NVL(" + arrTableName.GetValue(intTable) + ".YTD_TOT_CHRGS,0) >= 0 ";
                            strCmdText = strCmdText + " AND NVL(" + arrTableName.GetValue(intTable) + ".LTD_BILLABLE_VALUE,0) >= 0 ";
                            strCmdText = strCmdText + " AND NVL(" + arrTableName.GetValue(intTable) + ".LTD_TOT_CHRGS,0) >= 0 ";
                            strCmdText += objClientCommon.getProdSelection(objLDclass);
                            strCmdText = strCmdText + " ORDER BY " + arrTableName.GetValue(intTable) + ".SDEFAULT, " + arrTableName.GetValue(intTable) + ".sClientId ";

                            lstStrSQL.Add(strCmdText);
                        }
                    }
                    else
                    {
                        throw new Exception("Entry not found.");
                    }
                }


                #region Create & Execute Query

                strCmdText = string.Empty;
                if (lstStrSQL.Count > 1)
                {
                    strCmdText = DBHelper.QueryCreator(lstStrSQL[0], lstStrSQL[1]);
                }
                else
                {
                    strCmdText = DBHelper.QueryCreator(lstStrSQL[0]);
                }

                cmd = mobjDB.GetSqlStringCommand(strCmdText);
                DBHelper.AddCursor(ref cmd, "PCURSOR");
                if (lstStrSQL.Count > 1)
                {
                    DBHelper.AddCursor(ref cmd, "PCURSOR1");
                }

                dsClient = mobjDB.ExecuteDataSet(cmd);
                dsComm.Tables[0].TableName = "MAIN"; // This table holds the client record
                dsComm.Tables.Add(dsClient.Tables[0].Copy());
                if (dsClient.Tables.Count > 1)
                    dsComm.Tables.Add(dsClient.Tables[1].Copy());
                #endregion

                strTempStr = "CERSAI OK : ";
                string strLog = (ccliencode == "=''" || ccliencode == "=' '") ? "Records for broker" : "Records for client";
                string speruserno3 = strTempStr + strLog;
                vint1383 = 1383;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Ins", speruserno3, vint1383, "", "", "", 0, optionExist: true, conFlag: 1);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            #endregion

            return dsComm;
        }
        /// <summary>
        /// Returns Broker Code Master.
        /// </summary>
        public DataSet GetBrokeCodeMaster(string Tablename)
        {
            DataSet dsReturn = new System.Data.DataSet();
            DbCommand cmd = null;
            string strCmdText = string.Empty; //Main Query.
            string strSubCmdText = string.Empty;
            string strSubCmdText3 = string.Empty;
            string[] arrTableName;
            string strTName = Tablename;
            arrTableName = strTName.Split(new Char[] { '~' });
            try
            {
                if (arrTableName != null)
                {
                    if (Enumerable.Count(arrTableName) > 1)
                    {
                        if ((arrTableName.GetValue(0).ToString() == "MULT_CLTID_BROK") && (arrTableName.GetValue(1).ToString() == "MULT_CLTID_CHARGE_FORM"))
                        {

                            strCmdText = "SELECT * " +
                                            "FROM ACCOUNT.V_MULT_CLTID_BROK " +
                                            "WHERE FIRM_NO = " + CurrUserObj.FirmNumber + " ";

                            strSubCmdText = "SELECT * " +
                                            "FROM ACCOUNT.V_MULT_CLTID_CHARGE_FORM " +
                                            "WHERE FIRM_NO = " + CurrUserObj.FirmNumber + " ";
                        }
                        strSubCmdText3 = DBHelper.QueryCreator(strCmdText, strSubCmdText);

                        cmd = mobjDB.GetSqlStringCommand(strSubCmdText3);
                        DBHelper.AddCursor(ref cmd, "PCURSOR");
                        DBHelper.AddCursor(ref cmd, "PCURSOR1");
                        dsReturn = mobjDB.ExecuteDataSet(cmd);
                    }
                    else if (Enumerable.Count(arrTableName) == 1)
                    {
                        string argName = string.Empty;
                        string argstrCmdText = string.Empty;
                        if (arrTableName.GetValue(0).ToString() == "MULT_CLTID_BROK")
                        { argName = arrTableName.GetValue(0).ToString(); argstrCmdText = arrTableName.GetValue(0).ToString() + ".* From ACCOUNT." + arrTableName.GetValue(0).ToString() + " "; }
                        else if (arrTableName.GetValue(0).ToString() == "MULT_CLTID_MASTER" | arrTableName.GetValue(0).ToString() == "MULT_CLTID_BROK_ALTERNATE")
                        {
                            argName = arrTableName.GetValue(0).ToString();
                            argstrCmdText = arrTableName.GetValue(0).ToString() + ".* FROM ACCOUNT." + arrTableName.GetValue(0).ToString() + " ";
                        }
                        else if (arrTableName.GetValue(0).ToString() == "MULT_CLTID_CHARGE_FORM")
                        {
                            argName = arrTableName.GetValue(0).ToString();
                            argstrCmdText = arrTableName.GetValue(0).ToString() + ".* FROM ACCOUNT." + arrTableName.GetValue(0).ToString() + "  ";
                        }
                        strCmdText = strCmdText + "SELECT " + argstrCmdText;
                        strCmdText = strCmdText + "Where " + argName + ".FIRM_NO = " + CurrUserObj.FirmNumber + " ";
                        cmd = mobjDB.GetSqlStringCommand(strCmdText);
                        DBHelper.AddCursor(ref cmd, "PCURSOR");
                        dsReturn = mobjDB.ExecuteDataSet(cmd);
                    }
                }
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return dsReturn;
        }
        #endregion
        public DataSet GetChargeCodeMaster(string Tablename)
        {
            DataSet dsReturn = new System.Data.DataSet();
            DbCommand cmd = null;
            string strCmdText = string.Empty;
            string strSubCmdText = string.Empty;
            try
            {
                strCmdText = strCmdText + "select " + Tablename + ".* from MULT_CLTID_CHARGE_FORM " + Tablename + ",account.V_MULT_CLTID_CHARGE_FORM charge_descr ";
                strCmdText = strCmdText + "Where " + Tablename + ".FirmCode = " + CurrUserObj.FirmNumber + " ";

                cmd = mobjDB.GetSqlStringCommand(strCmdText);
                DBHelper.AddCursor(ref cmd, "PCURSOR");
                dsReturn = mobjDB.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return dsReturn;
        }

        public string GetBrokUpdate(CliMasterParam vUccParam, string UserAction)
        {
            string returnMessage = null;
            OracleTransaction myTransaction = null;
            myTransaction = objLDclass.gcConn.BeginTransaction();
            OracleCommand DbCommandLoc = new OracleCommand();
            DbCommandLoc.Connection = objLDclass.gcConn;
            OracleParameter DbParameterLoc = null;

            #region Variable for Bulk Insert/Del brokerage tbls
            List<int> intAction = new List<int>();
            List<string> strClcode = new List<string>();
            List<string> strType = new List<string>();
            List<string> strscheme = new List<string>();
            List<string> strDate = new List<string>();
            List<long> lngDiaValue = new List<long>();
            List<int> intSeg = new List<int>();

            string internalNumber = string.Empty;
            int vint1383;
            #endregion
            try
            {
                string speruserno3 = "Position : " + UserAction + " Operation, For clients : " + vUccParam.icclientcode;
                string speruserno2 = "Ins";
                vint1383 = 1383;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(speruserno2, speruserno3, vint1383, "", "", "", 0, optionExist: true, conFlag: 1);

                if (UserAction == "Update")
                {
                    try
                    {
                        internalNumber = new dalClientInformation(CurrUserObj).InternalCode(vUccParam.icuseraction, vUccParam.icclientcode);
                    }
                    catch (Exception ex)
                    {
                        return "InternalCode " + ex.Message;
                    }
                    #region Create List
                    List<string> lstJB = new List<string>();
                    lstJB = vUccParam.icJobBrok.Substring(0, vUccParam.icJobBrok.Length - 1).Split(new char[] { '|' }).ToList();

                    foreach (string strjb in lstJB)
                    {
                        string[] strjbSpl = strjb.Split(new char[] { '~' });
                        intAction.Add(1);
                        strClcode.Add(strjbSpl[0].ToString());
                        strscheme.Add(strjbSpl[1].ToString());
                        strType.Add(strjbSpl[2].ToString());
                        strDate.Add(DateTime.ParseExact(strjbSpl[3].ToString(), "dd/MM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US")).ToString("dd-MMM-yyyy"));
                        lngDiaValue.Add(Convert.ToInt64(strjbSpl[4]));
                        intSeg.Add(Convert.ToInt32(strjbSpl[5]));
                    }

                    List<string> lstDB = new List<string>();
                    if (!string.IsNullOrWhiteSpace(vUccParam.icDelBrok))
                    {
                        lstDB = vUccParam.icDelBrok.Substring(0, vUccParam.icDelBrok.Length - 1).Split(new char[] { '|' }).ToList();
                        foreach (string strdb in lstDB)
                        {
                            string[] strdbSpl = strdb.Split(new char[] { '~' });
                            intAction.Add(2);
                            strClcode.Add(strdbSpl[0].ToString());
                            strscheme.Add(strdbSpl[1].ToString());
                            strType.Add(strdbSpl[2].ToString());
                            strDate.Add(DateTime.ParseExact(strdbSpl[3].ToString(), "dd/MM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US")).ToString("dd-MMM-yyyy"));
                            lngDiaValue.Add(Convert.ToInt64(strdbSpl[4]));
                            intSeg.Add(Convert.ToInt32(strdbSpl[5]));
                        }
                    }

                    List<string> lstCB = new List<string>();
                    if (!string.IsNullOrWhiteSpace(vUccParam.icCarryBrok))
                    {
                        lstCB = vUccParam.icCarryBrok.Substring(0, vUccParam.icCarryBrok.Length - 1).Split(new char[] { '|' }).ToList();
                        foreach (string strCB in lstCB)
                        {
                            string[] strCBSpl = strCB.Split(new char[] { '~' });
                            intAction.Add(3);
                            strClcode.Add(strCBSpl[0].ToString());
                            strscheme.Add(strCBSpl[1].ToString());
                            strType.Add(strCBSpl[2].ToString());
                            strDate.Add(DateTime.ParseExact(strCBSpl[3].ToString(), "dd/MM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US")).ToString("dd-MMM-yyyy"));
                            lngDiaValue.Add(Convert.ToInt64(strCBSpl[4]));
                            intSeg.Add(Convert.ToInt32(strCBSpl[5]));
                        }
                    }

                    List<string> lstTB = new List<string>();
                    if (!string.IsNullOrWhiteSpace(vUccParam.icTurnBrok))
                    {
                        lstTB = vUccParam.icTurnBrok.Substring(0, vUccParam.icTurnBrok.Length - 1).Split(new char[] { '|' }).ToList();
                        foreach (string strTB in lstTB)
                        {
                            string[] strTBSpl = strTB.Split(new char[] { '~' });
                            intAction.Add(4);
                            strClcode.Add(strTBSpl[0].ToString());
                            strscheme.Add(strTBSpl[1].ToString());
                            strType.Add(strTBSpl[2].ToString());
                            strDate.Add(DateTime.ParseExact(strTBSpl[3].ToString(), "dd/MM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US")).ToString("dd-MMM-yyyy"));
                            lngDiaValue.Add(Convert.ToInt64(strTBSpl[4]));
                            intSeg.Add(Convert.ToInt32(strTBSpl[5]));
                        }
                    }

                    List<string> lstBII = new List<string>();
                    if (!string.IsNullOrWhiteSpace(vUccParam.icBrokII))
                    {
                        lstBII = vUccParam.icBrokII.Substring(0, vUccParam.icBrokII.Length - 1).Split(new char[] { '|' }).ToList();
                        foreach (string strBII in lstBII)
                        {
                            string[] strBIISpl = strBII.Split(new char[] { '~' });
                            intAction.Add(5);
                            strClcode.Add(strBIISpl[0].ToString());
                            strscheme.Add(strBIISpl[1].ToString());
                            strType.Add(strBIISpl[2].ToString());
                            strDate.Add(DateTime.ParseExact(strBIISpl[3].ToString(), "dd/MM/yyyy hh:mm:ss tt", new System.Globalization.CultureInfo("en-US")).ToString("dd-MMM-yyyy"));
                            lngDiaValue.Add(Convert.ToInt64(strBIISpl[4]));
                            intSeg.Add(Convert.ToInt32(strBIISpl[5]));
                        }
                    }
                    #endregion

                    DbCommandLoc.Connection = objLDclass.gcConn;
                    DbCommandLoc.CommandText = "delete from account.temp_upd_del_clt_brok";
                    DbCommandLoc.CommandType = CommandType.Text;
                    DbCommandLoc.BindByName = true;
                    DbCommandLoc.ArrayBindCount = 0;
                    DbCommandLoc.ExecuteNonQuery();

                    DbCommandLoc.CommandText = "INSERT INTO account.temp_upd_del_clt_brok";
                    DbCommandLoc.CommandText += " (iaction, " +
                                                " sclcode, " +
                                                " stype, " +
                                                " sscheme, " +
                                                " sincomefrom, " +
                                                " ndias, " +
                                                " iSegment) ";

                    DbCommandLoc.CommandText += "SELECT :intAction, " +
                                               ":strClcode, " +
                                               ":strType, " +
                                               ":strscheme, " +
                                               ":strDate, " +
                                               ":lngDiaValue, " +
                                               ":intSeg " +
                                               "from dual ";
                    DbCommandLoc.CommandText = DbCommandLoc.CommandText + " WHERE NOT EXISTS (select 1 from account.cmm_client_acc_stat where cmm_client_acc_stat.sft_id||cmm_client_acc_stat.sclientid = :strClcode and cmm_client_acc_stat.sfirmno = " + objLDclass.gcFirmnumber +
                        ") and NOT EXISTS (select 1 from account.hstfanzacl_action where hstfanzacl_action.sactiontype <> 'I' and hstfanzacl_action.sint_id='" + internalNumber + "')";
                    DbCommandLoc.CommandType = CommandType.Text;
                    DbCommandLoc.BindByName = true;
                    DbCommandLoc.ArrayBindCount = Convert.ToInt32(intAction.Count);
                    OracleParameter calningSlColmn = new OracleParameter("intAction", OracleDbType.NChar);
                    OracleParameter strclientIdParm = new OracleParameter("strClcode", OracleDbType.Char);
                    OracleParameter strTypeParm = new OracleParameter("strType", OracleDbType.Char);
                    OracleParameter strschemeParm = new OracleParameter("strscheme", OracleDbType.Char);
                    OracleParameter strDateParm = new OracleParameter("strDate", OracleDbType.Char);
                    OracleParameter lngDiaValueParm = new OracleParameter("lngDiaValue", OracleDbType.NChar);
                    OracleParameter intSegmentparm = new OracleParameter("intSeg", OracleDbType.NChar);
                    calningSlColmn.Value = intAction.ToArray();
                    strclientIdParm.Value = strClcode.ToArray();
                    strTypeParm.Value = strType.ToArray();
                    strschemeParm.Value = strscheme.ToArray();
                    strDateParm.Value = strDate.ToArray();
                    lngDiaValueParm.Value = lngDiaValue.ToArray();
                    intSegmentparm.Value = intSeg.ToArray();
                    DbCommandLoc.Parameters.Clear();

                    OracleParameter pactionparm = DbCommandLoc.Parameters.Add(calningSlColmn);
                    OracleParameter pClientidParm = DbCommandLoc.Parameters.Add(strclientIdParm);
                    OracleParameter pTypeParm = DbCommandLoc.Parameters.Add(strTypeParm);
                    OracleParameter pschemeParm = DbCommandLoc.Parameters.Add(strschemeParm);
                    OracleParameter pDateParm = DbCommandLoc.Parameters.Add(strDateParm);
                    OracleParameter pDiaParm = DbCommandLoc.Parameters.Add(lngDiaValueParm);
                    OracleParameter psegParm = DbCommandLoc.Parameters.Add(intSegmentparm);

                    int result = DbCommandLoc.ExecuteNonQuery();

                    string strCheckBulk = "select * from account.temp_upd_del_clt_brok where sclcode=''0''";

                    objLDclass.moDataadapter = new OracleDataAdapter(strCheckBulk, objLDclass.gcConn);
                    DataTable dtblCheckBulk = new DataTable();
                    int intFillbulk = objLDclass.moDataadapter.Fill(dtblCheckBulk);

                    DbCommandLoc.CommandText = "account.Temp_UPD_cltbrk_proc_new";
                    DbCommandLoc.CommandType = CommandType.StoredProcedure;
                    DbCommandLoc.Connection = objLDclass.gcConn;
                    DbCommandLoc.Transaction = myTransaction;
                    DbCommandLoc.ArrayBindCount = 0;
                    OracleParameter t_firmnumber = new OracleParameter("t_firmnumber", OracleDbType.Char, 10);
                    OracleParameter t_finyear = new OracleParameter("t_finyear", OracleDbType.Char, 10);
                    OracleParameter temp_terminal_value = new OracleParameter("temp_terminal_value", OracleDbType.Char, 10);
                    OracleParameter temp_job_brokv = new OracleParameter("temp_job_brokv", OracleDbType.Char);
                    OracleParameter temp_del_brokv = new OracleParameter("temp_del_brokv", OracleDbType.Char);
                    OracleParameter temp_carry_brokv = new OracleParameter("temp_carry_brokv", OracleDbType.Char);
                    OracleParameter temp_turn_brokv = new OracleParameter("temp_turn_brokv", OracleDbType.Char);
                    OracleParameter temp_brok_IIv = new OracleParameter("temp_brok_IIv", OracleDbType.Char);

                    DbCommandLoc.Parameters.Clear();
                    DbCommandLoc.Parameters.Add(t_firmnumber).Value = vUccParam.icfirmnumber;
                    DbCommandLoc.Parameters.Add(t_finyear).Value = CurrUserObj.FinancialYear;
                    DbCommandLoc.Parameters.Add(temp_terminal_value).Value = vUccParam.iccterminal;
                    DbCommandLoc.Parameters.Add(temp_job_brokv).Value = (vUccParam.icJobBrok.Length < 10) ? vUccParam.icJobBrok : vUccParam.icJobBrok.Substring(0, 10);
                    DbCommandLoc.Parameters.Add(temp_del_brokv).Value = (vUccParam.icDelBrok.Length < 10) ? vUccParam.icDelBrok : vUccParam.icDelBrok.Substring(0, 10);
                    DbCommandLoc.Parameters.Add(temp_carry_brokv).Value = (vUccParam.icCarryBrok.Length < 10) ? vUccParam.icCarryBrok : vUccParam.icCarryBrok.Substring(0, 10);
                    DbCommandLoc.Parameters.Add(temp_turn_brokv).Value = (vUccParam.icTurnBrok.Length < 10) ? vUccParam.icTurnBrok : vUccParam.icTurnBrok.Substring(0, 10);
                    DbCommandLoc.Parameters.Add(temp_brok_IIv).Value = (vUccParam.icBrokII.Length < 10) ? vUccParam.icBrokII : vUccParam.icBrokII.Substring(0, 10);

                    string temp_job_brokx = vUccParam.icJobBrok.Length < 10 ? vUccParam.icJobBrok : vUccParam.icJobBrok.Substring(0, 10);
                    string temp_del_brokx = vUccParam.icDelBrok.Length < 10 ? vUccParam.icDelBrok : vUccParam.icDelBrok.Substring(0, 10);
                    string temp_turn_brokx = vUccParam.icTurnBrok.Length < 10 ? vUccParam.icTurnBrok : vUccParam.icTurnBrok.Substring(0, 10);
                    string temp_brok_IIx = vUccParam.icBrokII.Length < 10 ? vUccParam.icBrokII : vUccParam.icBrokII.Substring(0, 10);
                    objLDclass.WriteToErrorLog("job " + temp_job_brokx, "", vUccParam.iccterminal, "", "", "");
                    objLDclass.WriteToErrorLog("del " + temp_del_brokx, "", vUccParam.iccterminal, "", "", "");
                    objLDclass.WriteToErrorLog("turn " + temp_turn_brokx, "", vUccParam.iccterminal, "", "", "");
                    objLDclass.WriteToErrorLog("brok2 " + temp_brok_IIx, "", vUccParam.iccterminal, "", "", "");

                    //Update main table
                    int result2 = DbCommandLoc.ExecuteNonQuery();

                    myTransaction.Commit();
                }
                returnMessage = "Brokerage record updated Successfully";
            }
            catch (Exception updEx)
            {
                return updEx.Message;
            }
            return returnMessage;
        }
        /// <summary>
        /// Returns Client detail based on client code.
        /// </summary>
        /// <param name="tcClientcode"></param>
        /// <returns></returns>
        public DataTable GetClientaccstatus(string tcClientcode)
        {
            DbCommand cmd = null;
            string strCmdText = string.Empty;
            DataTable clientAccountDetailDT = new DataTable();
            try
            {
                strCmdText = "";
                strCmdText += "SELECT ";
                strCmdText += "cmm_client_acc_stat.snewuserno,NVL (ob.name, sname) username, mobile_pager, ";
                strCmdText += "cmm_client_acc_stat.snewuserno password, nvl(familycode,'') familycode,'' remarks, ";
                strCmdText += "(SELECT COUNT (*) FROM temp_upd_del_clt_brok WHERE sclcode = cmm_client_acc_stat.scl_cd) AS status ";
                strCmdText += "FROM account.cmm_client_acc_stat LEFT OUTER JOIN account.user_mst ob ON " +
                    "cmm_client_acc_stat.snewuserno = ob.user_no " +
                    "AND cmm_client_acc_stat.sfirmno = ob.firm_cd WHERE 1 = 1 ";
                strCmdText = strCmdText + "AND cmm_client_acc_stat.sfirmno = '" + CurrUserObj.FirmNumber + "' ";
                strCmdText = strCmdText + "AND cmm_client_acc_stat.scl_cd = :tcClientcode ";

                cmd = mobjDB.GetSqlStringCommand(strCmdText);
                mobjDB.AddInParameter(cmd, "tcClientcode", DbType.String, tcClientcode);
                DataSet dsStatus = mobjDB.ExecuteDataSet(cmd);

                if (dsStatus.Tables[0].Rows.Count > 0)
                    clientAccountDetailDT = dsStatus.Tables[0];
            }
            catch (Exception selEx)
            {
                cmd.Dispose();
                throw new FaultException(selEx.Message);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return clientAccountDetailDT;
        }
    }
}
