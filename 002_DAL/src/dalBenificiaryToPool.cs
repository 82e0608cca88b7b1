using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using System.Runtime.InteropServices;
using System.Data.OleDb;
namespace DAL
{
    public partial class dalBenificiaryToPool
    {
        private Database dbconn;
        private string errorMsg;
        private Model.modUser currUserObj;
        Ldcommon.ldclasslibrary ldflibrary = null;
        private List<Model.GetBeneficiaryToPool> lsBenToPoolList = new List<Model.GetBeneficiaryToPool>();
        public dalBenificiaryToPool(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            dbconn = DBHelper.GetDatabase(CurrUserObj);
            ldflibrary = new Ldcommon.ldclasslibrary();
            string tcTag = DBConnection.Initconnection(CurrUserObj, ldflibrary, "");
        }
        /// <summary>
        /// Gets or sets the CurrUserObj
        /// </summary>
        public modUser CurrUserObj
        {
            get { return this.currUserObj; }
            set { this.currUserObj = value; }
        }
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        public DataTable CreateCriteriaTable()
        {
            DataTable ldtCriteria = new DataTable();
            ldtCriteria.Columns.Add("Criteria", typeof(String));
            ldtCriteria.Rows.Add("All Clients");
            ldtCriteria.Rows.Add("FII Clients");
            ldtCriteria.Rows.Add("Short locked in");
            ldtCriteria.Rows.Add("Long locked in");
            ldtCriteria.Rows.Add("Short in speedetrade");
            ldtCriteria.Rows.Add("Long in speedetrade");
            ldtCriteria.Rows.Add("Package short family");
            ldtCriteria.Rows.Add("Package long family");
            ldtCriteria.Rows.Add("Pledge invocation");
            ldtCriteria.Rows.Add("Pledge release");
            ldtCriteria.Rows.Add("Auction security");
            ldtCriteria.Rows.Add("Auction cash");
            ldtCriteria.Rows.Add("Clients Without Pan");
            ldtCriteria.Rows.Add("Long trade transfer");
            return ldtCriteria;
        }
        public DataSet DpReasons()
        {
            DataSet ResultDs = new DataSet();
            DbCommand cmd = null;
            string sqlCmd = string.Empty;
            try
            {
                sqlCmd = "SELECT TRIM(NVL(XREFCODE, '')) CODE,TRIM(NVL(SHORTDESC, '')) DESCRIPTION FROM XREF WHERE TRIM(GSUBGROUPCODE) = 'TRRESON'";
                cmd = dbconn.GetSqlStringCommand(sqlCmd);
                DBHelper.AddCursor(ref cmd, "C");
                ResultDs = (DataSet)dbconn.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return ResultDs;
        }
        public DataSet StartSerialNumber()
        {
            DataSet ResultDs = new DataSet();
            DbCommand cmd = null;
            string sqlCmd = string.Empty;
            try
            {
                sqlCmd = "   SELECT CASE WHEN NVL( '0' , '0') = '1' THEN 1 ELSE 0 END DEMODEVICE, ";
                sqlCmd += " NVL(MAX(GBVALUE),1) STARTNUMBER FROM  ";
                sqlCmd += " LDGLOBALVARIABLE WHERE GBNAME = 'Bentopooltransfer'";
                sqlCmd = sqlCmd + " AND FIRMNUMBER = '" + this.CurrUserObj.FirmNumber + "'";
                sqlCmd += "   UNION  ALL ";
                cmd = dbconn.GetSqlStringCommand(sqlCmd);
                DBHelper.AddCursor(ref cmd, "C");
                ResultDs = (DataSet)dbconn.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return ResultDs;
        }
        public DataSet GetBeneFiciaryToPool(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, DateTime tdHoldingupto, string tcDpid, int tnProductpickup, int tnNotionalentries, string tcDepository,
            string tcFilepath, DateTime tdTransactiondate, string tcTransfercritieria, string tcBackend, DateTime tdExecutiondate, string ClientCategory, out string tblInstruction,
            int tnIgnoreSpanclient, int tnOfferforbuy, string tcScripcode, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnIgnorePledgeqty,
            DateTime tdPledgedate, int tnCusaaccount)
        {
            DataSet tblDataSet = null;
            try
            {

                bentopooltransfer.bentopoolinst oInst = new bentopooltransfer.bentopoolinst();
                AldeRia.ldclasslibrary lAddon = new AldeRia.ldclasslibrary();
                Ldmasters.ldclasslibrary lMaster = new Ldmasters.ldclasslibrary();
                tblDataSet = oInst.Bentopoolinstruction(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter, tcDematsettlementfilter, tdHoldingupto, tcDpid,
                    tnProductpickup, tnNotionalentries, tcDepository, tcFilepath, tdTransactiondate.Date, tcTransfercritieria, CurrUserObj.FirmNumber, tdExecutiondate.Date,
                     ldflibrary, ClientCategory, lAddon, lMaster, out tblInstruction, tnIgnoreSpanclient, tnOfferforbuy, tcScripcode, tcExchangecode, tcBooktypecode, tnSettlement,tnIgnorePledgeqty,tdPledgedate, tnCusaaccount);
                DALHelper.DataSetToXml(@"\bentopooltransfer\beneficiarypool.xml", tblDataSet);
                errorMsg = ldflibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMsg))
                {
                    throw new Exception(errorMsg);
                }

                int lnSettlement = 789;

                string ldDate = "Beneficiary Pool-Generate-Transaction Date : " + tdTransactiondate.ToString("dd/MM/yyyy");
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("SETLSTSEARCH", ldDate, lnSettlement);
                return tblDataSet;
            }
            finally
            {
                DBConnection.Kill(ldflibrary);
            }
        }
        public DataSet getDepositorName()
        {
            DataSet ResultDs = new DataSet();
            DbCommand cmd = null;
            string sqlCmd = string.Empty;
            try
            {
                sqlCmd = "SELECT DISTINCT A.DEPOSITORCODE, A.CERTIFICATESUBJECT FROM DPMASTER A ";
                sqlCmd += " INNER JOIN BROCERTIFICATE B ON A.CERTIFICATESUBJECT=B.CERTIFICATESUBJECT";
                sqlCmd += " AND A.FIRMNUMBER=B.FIRMNUMBER";
                sqlCmd += " WHERE B.PRODUCTID = ''";
                sqlCmd += " AND A.FIRMNUMBER='" + this.CurrUserObj.FirmNumber + "'";
                sqlCmd += " ORDER BY A.CERTIFICATESUBJECT";
                sqlCmd += " ";
                cmd = dbconn.GetSqlStringCommand(sqlCmd);
                DBHelper.AddCursor(ref cmd, "C");
                ResultDs = (DataSet)dbconn.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return ResultDs;
        }

        public bool Bentopoolinstructiongenerate(int tnNotionalentries, string tcBentopoolxmlfile, string tcInstxmlfile, string tcFilepath,
            DateTime tdTransactiondate, string tcBackend, DateTime tdExecutiondate, string tcDepository, string tcTransfercritieria, out string tblBentopoolfile)
        {
            bool tblInstruction = false;
            tblBentopoolfile = string.Empty;
            try
            {
                bentopooltransfer.bentopoolinst oInst = new bentopooltransfer.bentopoolinst();
                tblInstruction = oInst.Bentopoolinstructiongenerate(tnNotionalentries, tcBentopoolxmlfile, tcInstxmlfile, tcFilepath, tdTransactiondate.Date, tcBackend, tdExecutiondate.Date, ldflibrary, tcDepository, tcTransfercritieria, ref tblBentopoolfile);
                errorMsg = ldflibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMsg))
                {
                    throw new Exception(errorMsg);
                }
            }
            finally
            {
                DBConnection.Kill(ldflibrary);
            }
            return tblInstruction;
        }

        public void bentopoolnotional(string tcFilename, string tcBentopoolFilename, string tcBentopoolsettlementfilter, string tcDpid)
        {
            try
            {
                bentopooltransfer.bentopoolinst oInst = new bentopooltransfer.bentopoolinst();
                bool bstatus = oInst.bentopoolnotional(tcFilename, ldflibrary, tcBentopoolFilename, tcBentopoolsettlementfilter, tcDpid);
                errorMsg = ldflibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMsg))
                    throw new Exception(errorMsg);
                int lnSettlement = 789;
                string ldDate = "Beneficiary Pool-Export-Transaction Date : ";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("SETLSTSEARCH", ldDate, lnSettlement);
            }
            finally
            {
                DBConnection.Kill(ldflibrary);
            }
        }
        public DataSet GetNormalClients(string _SelectedString)
        {
            DataSet ResultDs = new DataSet();
            DbCommand cmd = null;
            string sqlCmd = string.Empty;
            try
            {
                if (_SelectedString == "All Clients")
                {
                    sqlCmd = " SELECT DISTINCT B.CLIENTID,CLIENTNAME FROM ";
                    sqlCmd += " (SELECT MAX(ACCODE) ACCODE,CLIENTID FROM BOREG GROUP BY CLIENTID) A ";

                    sqlCmd += " INNER JOIN (SELECT REGISTERCLIENTID CLIENTID FROM DPREGISTER WHERE STATUS = 'Verified') B ";
                    sqlCmd += "  ON  A.CLIENTID= B. CLIENTID AND A.ACCODE BETWEEN '" + this.CurrUserObj.FirmNumber + "' AND '" + this.CurrUserObj.FirmNumber + "' || 'Z' ORDER BY B.CLIENTID";
                    sqlCmd += "  ";

                    sqlCmd += " ";
                }
                else if (_SelectedString.Contains("cheqTdstable"))
                {

                    sqlCmd = " SELECT DISTINCT B.CLIENTID,CLIENTNAME FROM ";
                    sqlCmd += " (SELECT MAX(ACCODE) ACCODE,CLIENTID FROM BOREG GROUP BY CLIENTID) A ";
                    sqlCmd += " INNER JOIN (SELECT REGISTERCLIENTID CLIENTID FROM DPREGISTER  WHERE STATUS = 'Verified' ) B";
                    sqlCmd += " ON  A.CLIENTID= B. CLIENTID  AND A.ACCODE BETWEEN '" + this.CurrUserObj.FirmNumber + "' AND '" + this.CurrUserObj.FirmNumber + "' || 'Z' ";
                    sqlCmd += " WHERE TRIM(B.CLIENTID) IN('" + this.CurrUserObj.FirmNumber + "'" + _SelectedString + ")";

                }
                else
                {
                    _SelectedString = _SelectedString.Replace("&apos;", "'");
                    sqlCmd = " SELECT  CLIENTID,CLIENTNAME FROM( ";
                    sqlCmd += " SELECT DISTINCT B.CLIENTID,CLIENTNAME FROM ";
                    sqlCmd += " (SELECT MAX(ACCODE) ACCODE,CLIENTID FROM BOREG GROUP BY CLIENTID) A ";
                    sqlCmd += " INNER JOIN (SELECT REGISTERCLIENTID CLIENTID FROM DPREGISTER  WHERE STATUS = 'Verified' ) B";
                    sqlCmd += " ON  A.CLIENTID= B. CLIENTID  AND A.ACCODE BETWEEN '" + this.CurrUserObj.FirmNumber + "' AND '" + this.CurrUserObj.FirmNumber + "' || 'Z')";
                    sqlCmd += " WHERE TRIM(CLIENTID) IN('" + this.CurrUserObj.FirmNumber + "'" + _SelectedString + ")";
                }
                cmd = dbconn.GetSqlStringCommand(sqlCmd);
                DBHelper.AddCursor(ref cmd, "C");
                ResultDs = (DataSet)dbconn.ExecuteDataSet(cmd);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return ResultDs;
        }

        public DataSet getPrincipalAccount()
        {
            DataSet ResultDs = new DataSet();
            DbCommand cmd = null;
            string SqlCmd = string.Empty;
            SqlCmd = "SELECT NVL(MAX(TO_NUMBER(BE.ACCODE)),0)+1 PRIMARYACCOUNTNO FROM BENEFICIARY BE ,LDAGENT  LDG WHERE BE.ACCODE = LDG.ACCODE";
            SqlCmd = SqlCmd + " AND LDG.FIRMNUMBER='" + this.CurrUserObj.FirmNumber + "'";
            SqlCmd = SqlCmd + " AND LDG.FINYEAR='" + this.CurrUserObj.FinancialYear + "'";
            string[] tblCond = { SqlCmd, " AND LDG.FIRMNUMBER='" + this.CurrUserObj.FirmNumber + "'" };
            SqlCmd = DBHelper.QueryCreator(tblCond);
            cmd = dbconn.GetSqlStringCommand(SqlCmd);
            DBHelper.AddCursor(ref cmd, "C");
            DBHelper.AddCursor(ref cmd, "VC");
            ResultDs = (DataSet)dbconn.ExecuteDataSet(cmd);
            return ResultDs;
        }

        public DataTable GetBenToPoolExport(string tcCertificatesubject, string tcDpcode, int tnDirectexport, int tndatasessionid, string tcFilepath, string tcBseXmlfile, string tcBentopoolXmlfile, DateTime tdExecutiondate,
            string tcOperation, string tcTransfercriteria, int tnEdpmversion, int tnSpeedeexport, int tnPrefixformat, string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer, int tnOfferforbuy, int tnCusaaccount, string tcNseXmlfile, int tnEasiformat)
        {
            try
            {
                bentopooltransfer.bentopoolinst oInst = new bentopooltransfer.bentopoolinst();
                AldeRia.ldclasslibrary LilRakshak = new AldeRia.ldclasslibrary();
                DataTable tblBentopoolExport = new DataTable();
                tcNseXmlfile = tcNseXmlfile + ".xml";
                tblBentopoolExport = oInst.Export(CurrUserObj.FirmNumber, tcCertificatesubject, tcDpcode, tnDirectexport, tndatasessionid, tcFilepath, tcBseXmlfile, tcBentopoolXmlfile,
                    tdExecutiondate.Date, tcOperation, tcTransfercriteria, tnEdpmversion, ldflibrary, tnSpeedeexport, LilRakshak, tnPrefixformat, tcTransferreasoncode,
                    tcTransferreason, tnPhysicaltransfer, tnOfferforbuy, tnCusaaccount, tcNseXmlfile, tnEasiformat);
                errorMsg = ldflibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMsg))
                    throw new Exception(errorMsg);
                if (tblBentopoolExport == null || tblBentopoolExport.Rows.Count == 0)
                    throw new Exception("There is no data to be exported");
                return tblBentopoolExport;
            }
            finally
            {
                DBConnection.Kill(ldflibrary);
            }
        }
        public string UpdateSlipBookNumberUsed(int Used, string CBooktypeCode, int BookNumber, string slipBook, string ExchCode)
        {
            string Result = string.Empty;
            try
            {
                string CmdStr = string.Empty;
                DbCommand cmd = null;
                CmdStr = "UPDATE SLIPBOOKDETAIL SET USED='1' WHERE FIRMNUMBER='" + this.CurrUserObj.FirmNumber + "'";
                CmdStr = CmdStr + " AND BOOKTYPECODE='" + EscapeSqlValue(CBooktypeCode) + "' AND BOOKNUMBER='" + BookNumber + "'";
                CmdStr = CmdStr + " AND SLIPBOOKNO='" + EscapeSqlValue(slipBook) + "'";
                CmdStr = CmdStr + " AND EXCHCODE='" + EscapeSqlValue(ExchCode) + "'";
                cmd = dbconn.GetSqlStringCommand(CmdStr);
                DBHelper.AddCursor(ref cmd, "C");
                int lSuccess = dbconn.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                Result = ex.Message;
            }

            return Result;
        }
        public DataSet GetDeliveryPositinDet(string tcSlipbookxmlfile, string tcDpid, string tcDepository, DateTime tdExecutiondate, string tcCashsettlementfilter,
                                                string tcExcashsettlementfilter, string tcOrderby, string tcInstructiontype, int tnProductbreakup, DateTime tdTransDate)

        {
            try
            {
                DataSet tblDataSet = new DataSet();
                dematInstructions.deminst oInst = new dematInstructions.deminst();
                AldeRia.ldclasslibrary lAddon = new AldeRia.ldclasslibrary();
                tcCashsettlementfilter = bllBase.ClearExchConvert(tcCashsettlementfilter, "NSE");
                tcExcashsettlementfilter = bllBase.ClearExchConvert(tcExcashsettlementfilter, "BSE");
                string ldDate = "Delivery Position-Generate-Transaction Date : " + tdTransDate.ToString("dd/MM/yyyy") + "";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("SETLSTSEARCH", ldDate, 326);
                DataTable tblSlipBook = lAddon.getslipbook(1, 0, "", "", "",ldflibrary);
                tblSlipBook.TableName = "Table1";
                string lcLink = string.Format(@"{0}\SlipParameter" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());
                tblSlipBook.WriteXml(lcLink, XmlWriteMode.WriteSchema);
                tblDataSet = oInst.Payininstruction(ldflibrary, lcLink, tcDpid, tcDepository, tdExecutiondate.Date, tcCashsettlementfilter, tcExcashsettlementfilter, tcOrderby,
                             tcInstructiontype, tnProductbreakup);
                errorMsg = ldflibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMsg))
                {
                    throw new Exception(errorMsg);
                }
                return tblDataSet;
            }
            finally
            {
                DBConnection.Kill(ldflibrary);
            }

        }
        public DataTable getDeliveryPositionExport(string tcFilepath, string tcXmlFile, string tcDpCode, int tnSpeedeformat, int tnDirectexport, DateTime tdExecutiondate,
            int tnNsdledpm, string tcDepository, int tnTransnet, DateTime tdTransDate)
        {
            try
            {
                dematInstructions.deminst oInst = new dematInstructions.deminst();
                AldeRia.ldclasslibrary LilRakshak = new AldeRia.ldclasslibrary();
                DataTable tblBentopoolExport = new DataTable();
                string ldDate = "Delivery Position-Export-Transaction Date : " + tdTransDate.ToString("dd/MM/yyyy") + "";
                new dalLDClassLibrary(this.CurrUserObj).OptionHistory("SETLSTSEARCH", ldDate, 326);
                tblBentopoolExport = oInst.ExportDeliveryPosition(ldflibrary, LilRakshak, tcFilepath, tcXmlFile,
                    tcDpCode, tnSpeedeformat, tnDirectexport, tdExecutiondate.Date, tnNsdledpm, tcDepository, tnTransnet);
                errorMsg = ldflibrary.gcErrormessage;
                if (ErrorHelper.HasError(errorMsg))
                {
                    throw new Exception(errorMsg);
                }
                return tblBentopoolExport;

            }
            finally
            {
                DBConnection.Kill(ldflibrary);
            }
        }
        public DataTable getDepositoryForDelPos()
        {
            DataTable tblDepositoryCombo = new DataTable();
            Ldmasters.ldclasslibrary oMasters = new Ldmasters.ldclasslibrary();
            tblDepositoryCombo = oMasters.getdpmaster(1, 0, "", "", "", CurrUserObj.FirmNumber, ldflibrary);
            errorMsg = ldflibrary.gcErrormessage;
            if (ErrorHelper.HasError(errorMsg)) throw new Exception(errorMsg);
            return tblDepositoryCombo;
        }
        /*End of Delivery Position*/



    }
}
