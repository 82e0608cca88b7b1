using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.ServiceModel;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public partial class dalBrokTypeChange : DalDispose
    {
        #region "Variable Declaration Block"

        private Database _mdDatabase;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser _mcCurrUserObj;
        private DateTime _mdToday;
        private string cErr;
        string lcErrMsg = string.Empty;
        private ldclasslibrary cldc = null;
        private string StrQry = string.Empty;
        private DataTable dt = new DataTable();
        DbCommand cmd = null;
        #endregion

        #region "Constructor "
        public dalBrokTypeChange(modUser vCurrUserObj)
        {
            cldc = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            _mdDatabase = DBHelper.GetDatabase(CurrUserObj);
            var LDConnection = DBConnection.Initconnection(CurrUserObj, cldc);
            _mdToday = DateTime.ParseExact(DateTime.Now.ToString("dd/MMM/yyyy"), "dd/MMM/yyyy", new System.Globalization.CultureInfo("en-US", true));
        }
        #endregion

        #region "Property Block"
        private modUser CurrUserObj
        {
            get { return _mcCurrUserObj; }
            set { _mcCurrUserObj = value; }
        }
        #endregion

        #region "Function Block"
        /// <summary>
        /// This function returns Exchange list
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetExchangeList()
        {
            try
            {
                StrQry = " SELECT cexchid FROM ld" + CurrUserObj.FirmNumber + "m_exchange ";
                StrQry = StrQry + " WHERE ltrim(rtrim(cexchtype)) = 'BGR' AND cexchid IN(SELECT cexchid FROM ld" + CurrUserObj.FirmNumber + "m_upsexch ";
                StrQry = StrQry + " WHERE INSTR(CCLIENTTYPE, 'M')>0) ORDER BY nVALUE";
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StrQry,true);
                lcErrMsg = cldc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                    throw new FaultException(lcErrMsg);
            }
            finally
            {
                DBConnection.Kill(cldc);
            }
            return dt;
        }
        /// <summary>
        /// This function returns BOOKTYPE list
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetBookTypeList()
        {
            try
            {
                StrQry = " SELECT cbooktype ";
                StrQry = StrQry + " FROM LD" + CurrUserObj.FirmNumber + "M_BOOKTYPE ";
                StrQry = StrQry + " WHERE nbooktype NOT IN(1,2,3,4,15,25,26) ORDER BY nBooktype";
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StrQry, true);
                lcErrMsg = cldc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new FaultException(lcErrMsg);
                }
            }
            finally
            {
                DBConnection.Kill(cldc);
            }
            return dt;
        }
        /// <summary>
        /// This function returns Product list
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetProductList()
        {
            try
            {
                StrQry = " SELECT NPRODUCTID,CPRODUCTCODE FROM LD" + CurrUserObj.FirmNumber + "M_PRODUCT ";
                StrQry = StrQry + " WHERE NPRODUCTID NOT IN (4,5,7)";
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StrQry, true);
                lcErrMsg = cldc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new FaultException(lcErrMsg);
                }
            }
            finally
            {
                DBConnection.Kill(cldc);
            }
            return dt;
        }
        /// <summary>
        /// This function returns Broktype data
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetBrokTypeData(string OptName)
        {
            try
            {
                string lcProcName = string.Empty;
                int lnModuleId = 0;
                if (OptName == "EDIT OR UPLOAD")
                {

                    lcProcName = "PKG_BROKTYPECHG.PROC_STAGE_BULK_VALID";
                    lnModuleId = 1776;
                }
                else
                {
                    lcProcName = "PKG_BROKTYPECHG.PROC_STAGE_BULK_VALID_DEL";
                    lnModuleId = 1759;
                }
                new dalLDClassLibrary(CurrUserObj).OptionHistory(DateTime.Now, lcProcName, lnModuleId, "Start");
                StrQry = " begin ";
                StrQry = StrQry + " delete from ld" + CurrUserObj.FirmNumber + "w_broktypechg_import where ccompcode='" + CurrUserObj.branch_code + "'";
                StrQry = StrQry + " and  upper(cuserid) = upper(trim('" + CurrUserObj.uid + "')) ";
                StrQry = StrQry + " and  ( (upper(nvl(cprocessflag,' ')) <> upper(trim('U')) and  upper(nvl(cprocessflag,' ')) <> upper(trim('D'))) ";
                StrQry = StrQry + " or processed = 'Y' or upper(cremark) = upper(trim('XDupRecordxX')) ); ";
                StrQry = StrQry + " update ld" + CurrUserObj.FirmNumber + "w_broktypechg_import set cremark=null where ccompcode='" + CurrUserObj.branch_code + "'";
                StrQry = StrQry + " and  upper(cuserid) = upper(trim('" + CurrUserObj.uid + "')) ";
                StrQry = StrQry + " and  (upper(nvl(cremark,' ')) = upper(trim('XDupRecordxX'))); ";
                StrQry = StrQry + "pkg_broktypechg.proc_stage_bulk_valid('" + CurrUserObj.FirmNumber + "',";
                StrQry = StrQry + "'" + CurrUserObj.FinancialYear + "','" + CurrUserObj.branch_code + "', '" + CurrUserObj.uid + "'); ";
                StrQry = StrQry + " end; ";
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StrQry, true);
                lcErrMsg = cldc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                    throw new FaultException(lcErrMsg);
            }
            finally
            {
                DBConnection.Kill(cldc);
            }
            return dt;
        }
        /// <summary>
        /// This function returns Brokarage code list
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable getBrokarageCode()
        {
            DbCommand cmd = null;
            string StrQry = string.Empty;
            try
            {
                StrQry = " SELECT DISTINCT CBROKCATEGORY,cbrokcatdesc FROM Ld" + CurrUserObj.FirmNumber + "m_brokcategory WHERE cbrokcategory IS NOT NULL AND cbrokcategory<>'R' AND cbrokcategory<>'N'";
                StrQry = StrQry + " UNION ALL SELECT DISTINCT CGROUPCODE,cgroupdescr FROM Ld" + CurrUserObj.FirmNumber + "m_group WHERE cgroupcode IS NOT NULL";
                StrQry = StrQry + " UNION ALL SELECT DISTINCT CBROKCODE,cbroktypedesc FROM Ld" + CurrUserObj.FirmNumber + "m_broktype WHERE cbrokcode IS NOT NULL";
                StrQry = StrQry + " UNION ALL SELECT DISTINCT cgroupcode,cdesrcr FROM Ld" + CurrUserObj.FirmNumber + "m_other WHERE ctype='GROP' AND cgroupcode IS NOT NULL";
                StrQry = StrQry + " UNION ALL SELECT DISTINCT CBROKCOMP,CDESCR FROM LD" + CurrUserObj.FirmNumber + "M_COMP WHERE CBROKCOMP LIKE 'L%' ORDER BY 2 ";
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StrQry, true);
                lcErrMsg = cldc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new FaultException(lcErrMsg);
                }
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
                DBConnection.Kill(cldc);
            }
            return dt;
        }
        /// <summary>
        /// This function returns Directory path
        /// </summary>
        /// <returns>GetDirPath</returns>
        private GetDirPath getOutputFolderpath(DataTable dtList)
        {
            GetDirPath dirpathresp = new GetDirPath();
            dirpathresp.DirPath = dtList.Rows[0][0].ToString();
            return dirpathresp;
        }

        public string DirPath()
        {
            return "F://LiveTracker//";
        }
        /// <summary>
        /// This function Insert BrokType data
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable InsertBrokTypeData(string filename, string flag, string OptionName, GetDirPath tcOutputlocation)
        {
            DataTable dataTable = new DataTable();
            string strProcName = string.Empty;
            int nTransMode = 1;
            string dwnLoadPath = string.Empty; string lcProcName = string.Empty;
            try
            {

                dwnLoadPath = BLL.bllBase.getDownloadPath();
                var LDConnection = DBConnection.Initconnection(CurrUserObj, cldc);
                ftpservertransfer.WebRequestput.Serverfileupload("", dwnLoadPath + filename, filename, cldc);

                LDConnection = cldc.gcErrormessage;
                if (ErrorHelper.HasError(LDConnection))
                {
                    throw new Exception(LDConnection);
                }
                OracleTransaction mcTransaction = null;
                mcTransaction = cldc.gcConn.BeginTransaction();

                OracleCommand mcOraCmd = new OracleCommand();
                OracleParameter mP_FirmNo = new OracleParameter("@p_firmno", OracleDbType.Char, 10);
                OracleParameter mP_FinYear = new OracleParameter("@p_finyear", OracleDbType.Char, 9);
                OracleParameter mP_FileName = new OracleParameter("@p_filename", OracleDbType.Char, 100);
                OracleParameter mP_UploadFilePath = new OracleParameter("@p_filepath", OracleDbType.Char, 30);
                OracleParameter mP_userupload = new OracleParameter("@p_transmode", OracleDbType.NChar, 1);

                mcOraCmd.Parameters.Clear();
                mcOraCmd.CommandType = CommandType.StoredProcedure;
                mcOraCmd.Connection = cldc.gcConn;
                mcOraCmd.Transaction = mcTransaction;
                if (OptionName == "EDIT OR UPLOAD")
                {
                    strProcName = "call pkg_broktypechg.proc_bulkimport_edit(:p_firmno,:p_finyear,:p_filename, :p_filepath)";
                    lcProcName = " PKG_BROKTYPECHG.PROC_BULKIMPORT_EDIT";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(DateTime.Now, lcProcName, 1776, "View");
                    mcOraCmd.Parameters.Add(mP_FirmNo).Value = CurrUserObj.FirmNumber;
                    mcOraCmd.Parameters.Add(mP_FinYear).Value = CurrUserObj.FinancialYear;
                    mcOraCmd.Parameters.Add(mP_FileName).Value = filename;
                    mcOraCmd.Parameters.Add(mP_UploadFilePath).Value = tcOutputlocation.DirPath;
                    mcOraCmd.CommandText = strProcName;
                    int lnRowAffacted = mcOraCmd.ExecuteNonQuery();
                }
                else
                {
                    if (flag == "A" || flag == "E")
                    {
                        lcProcName = "PKG_BROKTYPECHG.PROC_BULKIMPORT_VIEW";
                        strProcName = "call pkg_broktypechg.proc_bulkimport_view(:p_firmno,:p_finyear,:p_filename, :p_filepath, :p_transmode)";
                    }
                    else if (flag == "U")
                    {
                        lcProcName = "PKG_BROKTYPECHG.PROC_BULKIMPORT_VIEW";
                        strProcName = "call pkg_broktypechg.proc_bulkimport_update(:p_firmno,:p_finyear,:p_filename, :p_filepath, :p_transmode)";
                    }
                    else if (flag == "D")
                    {
                        lcProcName = "PKG_BROKTYPECHG.PROC_BULKIMPORT_VIEW_DEL";
                        strProcName = "call pkg_broktypechg.proc_bulkimport_view_del(:p_firmno,:p_finyear,:p_filename, :p_filepath, :p_transmode)";
                    }
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(DateTime.Now, lcProcName, 1759, "View");
                    mcOraCmd.Parameters.Add(mP_FirmNo).Value = CurrUserObj.FirmNumber;
                    mcOraCmd.Parameters.Add(mP_FinYear).Value = CurrUserObj.FinancialYear;
                    mcOraCmd.Parameters.Add(mP_FileName).Value = filename;
                    mcOraCmd.Parameters.Add(mP_UploadFilePath).Value = tcOutputlocation.DirPath;
                    mcOraCmd.Parameters.Add(mP_userupload).Value = nTransMode;
                    mcOraCmd.CommandText = strProcName;
                    int lnRowAffacted = mcOraCmd.ExecuteNonQuery();
                }

                StrQry = " SELECT CPARTY_CODE,NRECNO,CPROCESSFLAG,CCLIENTCODE,BROKCATEGORY,GROUPCODE,BROKCODE,PRODUCTCODE,CSCHBROK,dcutoffdt,CREMARK FROM Ld" + CurrUserObj.FirmNumber + "w_BROKTYPECHG_IMPORT WHERE ccompcode='" + CurrUserObj.branch_code + "' AND cuserid=trim('" + CurrUserObj.uid + "')";
                cldc.moDataadapter = new OracleDataAdapter(StrQry, cldc.gcConn);
                int rows = cldc.moDataadapter.Fill(dataTable);
                lcErrMsg = cldc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg, out cErr))
                    throw new Exception(lcErrMsg);

                mcTransaction.Commit();

                if (dataTable.Rows.Count > 0)
                    return dataTable;
            }
            catch (Exception ex)
            {
                string lcErrMsg = ex.Message;
                if (ErrorHelper.HasError(lcErrMsg))
                    throw new Exception(lcErrMsg);
            }
            finally
            {
                DBConnection.Kill(cldc);
            }
            return dataTable;
        }
        /// <summary>
        /// This function return Client name
        /// </summary>
        /// <returns>string</returns>
        public string CheckClientCode(string tcClientCode)
        {
            string lcClientName = string.Empty;
            DataTable ldtClient = new DataTable();
            try
            {
                StrQry = " SELECT CCLIENTCODE,INITCAP(CCLIENTNAME1||' '||CCLIENTNAME2||' '||CCLIENTNAME3) AS CNAME,";
                StrQry = StrQry + " CASE WHEN CSTATUS='AC' THEN 'Y' ELSE 'N' END AS AC,INITCAP(CDOCUMENTNAME) AS CDOCUMENTNAME";
                StrQry = StrQry + " FROM LD" + CurrUserObj.FirmNumber + "M_CLIENT1 WHERE CCLIENTCODE='" + SqlText(tcClientCode.Trim()) + "'";
                StrQry = StrQry + cldc.Loginoperatorfilter("LD" + CurrUserObj.FirmNumber + "M_CLIENT1", "LD" + CurrUserObj.FirmNumber + "M_CLIENT1", 1, true);
                StrQry = StrQry + " AND CLOGINOPERATOR = LOWER(TRIM(User)) ";
                ldtClient = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StrQry, true);
                if (ldtClient != null && ldtClient.Rows.Count > 0)
                {
                    lcClientName = ldtClient.Rows[0]["CNAME"].ToString();
                }
                lcErrMsg = cldc.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                    throw new FaultException(lcErrMsg);
            }
            finally
            {
                DBConnection.Kill(cldc);
            }
            return lcClientName;
        }
        /// <summary>
        /// This function save to temp table for broktype change
        /// </summary>
        /// <returns>string</returns>
        public string SaveToTemp(modBrokTypeChange vBrokTypeParam, string optionName, DateTime jobStartDate)
        {
            try
            {

                DataTable dt = new DataTable();


                StrQry = " SELECT CCLIENTCODE FROM LD" + CurrUserObj.FirmNumber +
                   "M_CLIENT1 WHERE CCLIENTCODE = '" + SqlText(vBrokTypeParam.cClientcode) + "' ";

                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StrQry, true);

                if (dt.Rows.Count > 0)
                {
                    StrQry = "DELETE FROM LD" + CurrUserObj.FirmNumber + "W_BROKTYPECHG WHERE CCLIENTCODE = '" + SqlText(vBrokTypeParam.cClientcode) + "'";
                    cmd = _mdDatabase.GetSqlStringCommand(StrQry);
                    _mdDatabase.ExecuteNonQuery(cmd);
                }

                vBrokTypeParam.cprocessflag = "U";
                vBrokTypeParam.cRemark = "CLIENTNAME";
                StrQry = " INSERT INTO LD" + CurrUserObj.FirmNumber + "W_BROKTYPECHG ";
                StrQry = StrQry + "(CPARTY_CODE, NRECNO, CPROCESSFLAG, CCLIENTCODE, BROKCATEGORY, GROUPCODE, BROKCODE, PRODUCTCODE, CSCHBROK, DCUTOFFDT, CREMARK, ";
                StrQry = StrQry + "CUSERID,CCOMPCODE,DUPLOADDATE,NAPPROVEDBY,CBROKTYPE) ";
                StrQry = StrQry + " VALUES ('" + CurrUserObj.FirmNumber + "','" + SqlText(vBrokTypeParam.cClientcode) + "','" + SqlText(Convert.ToString(vBrokTypeParam.CODE)) + "','" + SqlText(Convert.ToString(vBrokTypeParam.GroupCode)) + "','" + SqlText(Convert.ToString(vBrokTypeParam.cBrokCode)) + "','" + SqlText(Convert.ToString(vBrokTypeParam.NPRODUCTCODE)) + "',";
                StrQry = StrQry + "'" + vBrokTypeParam.dCutOffDt.ToString("dd/MMM/yyyy") + "','" + SqlText(vBrokTypeParam.cprocessflag) + "'," + vBrokTypeParam.napprovedby + ",'" + SqlText(vBrokTypeParam.cRemark) + "','" + jobStartDate.ToString("dd/MMM/yyyy") + "','" + SqlText(Convert.ToString(vBrokTypeParam.cBrokCategory)) + "') ";
                cmd = _mdDatabase.GetSqlStringCommand(StrQry);

                _mdDatabase.ExecuteNonQuery(cmd);

                cErr = "Saved Sucessfully...";

            }
            catch (Exception ex)
            {
                cErr = ex.Message.ToString();
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return cErr;

        }
        /// <summary>
        /// This function returns Client list
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetClientlist(string OptionName, string StartDate)
        {
            StrQry = " SELECT C.CCLIENTCODE, B.GROUPCODE, B.BROKCODE, B.BROKCATEGORY, A.PRODUCTCODE, A.DCUTOFFDT, C.CSTATUS ";
            StrQry = StrQry + " FROM LD" + CurrUserObj.FirmNumber + "T_BROKTYPECHG A, LD" + CurrUserObj.FirmNumber + "T_BROKTMAIN B, LD" + CurrUserObj.FirmNumber + "M_CLIENT1 C ";
            StrQry = StrQry + " WHERE A.CCLIENTCODE=C.CCLIENTCODE AND B.GROUPCODE=A.GROUPCODE AND B.BROKCODE=A.BROKCODE ";
            StrQry = StrQry + " AND B.CBROKCATEGORY=A.BROKCATEGORY AND B.NPRODUCTID=A.PRODUCTCODE ";
            StrQry = StrQry + " AND TO_CHAR(A.DCUTOFFDT,'yyyymmdd') < TO_CHAR(TO_DATE('" + SqlText(StartDate.Substring(0, 10)) + "','dd/mm/yyyy'),'YYYYMMDD') ";
            StrQry = StrQry + "  AND A.CCLIENTCODE NOT IN (SELECT CCLIENTCODE FROM LD" + CurrUserObj.FirmNumber + "W_BROKTYPECHG  WHERE  C.CSTATUS='IN' OR TO_CHAR(DCUTOFFDT,'yyyymmdd') <= TO_CHAR(TO_DATE('" + SqlText(StartDate.Substring(0, 10)) + "' ,'dd/mm/yyyy'),'YYYYMMDD')) ";

            dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StrQry, true);
            if (dt != null && dt.Rows.Count > 0)
            {
                return dt;
            }
            else
            {
                throw new Exception("No rows found.");
            }
        }

        /// <summary>
        /// This function update broktype change for selected clients.
        /// </summary>
        public void UpdateBrokTypechange(List<modBrokTypeChange> lstmain, string StartDate)
        {
            try
            {
                foreach (modBrokTypeChange item in lstmain)
                {
                    StrQry = " UPDATE TEMP SET TEMP.CREMARK='" + SqlText(item.cRemark) + "' FROM TEMP ";
                    StrQry = StrQry + "  JOIN ld" + CurrUserObj.FirmNumber + "t_broktypechg ON ld" + CurrUserObj.FirmNumber + "t_broktypechg.ccompcode = temp.ccompcode ";
                    StrQry = StrQry + "   AND ld" + CurrUserObj.FirmNumber + "t_broktypechg.nrecno = temp.nrecno ";
                    StrQry = StrQry + "  WHERE TO_CHAR(DCUTOFFDT,'yyyyMMdd')<=TO_CHAR(TO_DATE('" + SqlText(StartDate.Substring(0, 10)) + "', 'dd/mm/yyyy'),'YYYYMMDD') AND TEMP.CCLIENTCODE='" + SqlText(item.cClientcode) + "'";
                    cmd = _mdDatabase.GetSqlStringCommand(StrQry);
                    var result = _mdDatabase.ExecuteNonQuery(cmd);
                    cErr = "Success";
                }
            }
            catch (Exception ex)
            {
                cErr = ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }
        /// <summary>
        /// This function gets details of File.
        /// </summary>
        /// <returns>List of modBrokTypeChange</returns>
        public List<modBrokTypeChange> GetDetailsfromimport(List<modBrokTypeChange> lstBroktype)
        {
            List<modBrokTypeChange> lstBroktypeResult = new List<modBrokTypeChange>();
            string strClientname = string.Empty;
            try
            {
                for (int l = 0; l < lstBroktype.Count; l++)
                {
                    StrQry = " select Distinct ccompcode as party_code,cclientcode,cclientname1 as cname ";
                    StrQry = StrQry + "  from ld" + CurrUserObj.FirmNumber + "m_client1 ";
                    StrQry = StrQry + "  where cclientcode='" + SqlText(lstBroktype[l].cClientcode.Trim()) + "' ";
                    StrQry = StrQry + cldc.Loginoperatorfilter("ld" + CurrUserObj.FirmNumber + "m_client1", "ld" + CurrUserObj.FirmNumber + "m_client1", 1, true);
                    StrQry = StrQry + " AND CLOGINOPERATOR = LOWER(TRIM(User)) ";
                    dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(StrQry, true);


                    if (dt.Rows.Count > 0)
                    {
                        lstBroktype[l].cClientname = dt.Rows[0]["cname"].ToString();
                        lstBroktype[l].cRemark = "";
                    }
                    else
                    {
                        lstBroktype[l].cClientname = "";
                        lstBroktype[l].cRemark = "Clientcode is incorrect";
                    }
                }
            }
            finally
            {
                DBConnection.Kill(cldc);
            }

            return lstBroktype;
        }

        #endregion
        #region "private Method "
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
