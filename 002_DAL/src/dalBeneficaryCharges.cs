using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.IO;

using Ldcommon;

namespace DAL
{
    public partial class dalBeneficaryCharges
    {
        #region Variable Declarations
        private Microsoft.Practices.EnterpriseLibrary.Data.Database objLdccLibDB;
        private Model.modUser _currUserObj;

        private Ldcommon.ldclasslibrary lasLDLibrary = null;
        DbCommand cmd = null;
        #endregion

        #region Constructors
        public dalBeneficaryCharges(Model.modUser vCurrUserObj)
        {
            try
            {
                lasLDLibrary = new Ldcommon.ldclasslibrary();
                CurrUserObj = vCurrUserObj;
                string gcErrormessage = DBConnection.Initconnection(CurrUserObj, lasLDLibrary);
                objLdccLibDB = DBHelper.GetDatabase(CurrUserObj);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Properties
        private Model.modUser CurrUserObj
        {
            get { return _currUserObj;}
            set{_currUserObj = value;}
        }
        #endregion

        public DataSet FillBenCharge(int tnDatasessionID, int tnAngleSelection)
        {
            DataSet benChargeDataSet = new DataSet();
            try
            {
               
                AldeRia.ldclasslibrary lasLdLib = new AldeRia.ldclasslibrary();
                benChargeDataSet = lasLdLib.getExchangemaster(tnDatasessionID, tnAngleSelection, lasLDLibrary);
                string gcErrorMessage = lasLDLibrary.gcErrormessage;
                
                if (ErrorHelper.HasError(gcErrorMessage)) throw new Exception(gcErrorMessage);
            }
            finally
            {
                DBConnection.Kill(lasLDLibrary);
            }
            return benChargeDataSet;
        }

        /// <summary>
        /// this method will call the ld functionality to fill the benificary charge details
        /// </summary>
        /// <returns>datatable of bagh charges</returns>
        public DataTable getBenSettlementCharges()
        {
            try
            {
                DataTable benChargeTable = new DataTable();
                string gcErrorMessage = string.Empty;

                StringBuilder stb = new StringBuilder();
                stb.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_GETBAGHSETTLEMENT));
                stb.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_UPLOADCHARGECONFIGSTATUS));
                stb.Append(string.Format(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_BSECHARGEDATATABLE), CurrUserObj.FirmNumber));
                benChargeTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(stb.ToString());


                gcErrorMessage = lasLDLibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }

                return benChargeTable;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        ///  Benificiary charges --Turnover, DP, Contract, Aspandpc and SelfPosting module
        /// </summary>
        public DataSet dpcharges(Model.BenCharParam vBenChgParam,string OptionName,string OptionType,out string _mResult,out string tcOutputfile,
            out string JvOutputfile, Model.GetDirPath tcOutputlocation)
        {
            DataSet dssundryCharges = new DataSet();
            DataTable tblChargeDetails = new DataTable();
            DataTable tblJvDetails = new DataTable();
            DataTable tblOutputfile= new DataTable();
            DataTable tblSettlementDetails = new DataTable();
            string gcErrormessage = lasLDLibrary.gcErrormessage;
            string vcFileName = string.Empty;
            _mResult = "ON";
            string gcGenstrlog = "NO";
            JvOutputfile = string.Empty;
            int lncloseonly = 0;
            string lcpndclosing = string.Empty;
            dalvezo.rel lasrel = new dalvezo.rel();
            tcOutputfile = string.Empty;
            string vcHistoryText = string.Empty;
            short gnPost = 0;
            try
            {
                vcFileName = bllBase.getDownloadPath();

                if (OptionName == "Contract")
                {
                    contract.exchangecontract lasexchangecontract = new contract.exchangecontract();
                    tblChargeDetails = lasexchangecontract.contractcharges(vBenChgParam.tdStartdate, vBenChgParam.tdEnddate, lasLDLibrary, 
                        lncloseonly, vBenChgParam.tnChargetype, vcFileName, vBenChgParam.tcSeriescode, vBenChgParam.tcSeriestag, 
                        vBenChgParam.tcExchcode, vBenChgParam.tcNarrationline1, vBenChgParam.tcNarrationline2, vBenChgParam.tcNarrationline3, 
                        vBenChgParam.tcNarrationline4, vBenChgParam.tcSpecialjv, vBenChgParam.tcOffsetaccount, vBenChgParam.tdJournaldate, 
                        vBenChgParam.tcSpecialbooktypecode, vBenChgParam.tnSpecialvallan, ref tcOutputfile, vBenChgParam.tnActiveclients, 
                        vBenChgParam.tcCgstoffsetaccount, vBenChgParam.tcSgstoffsetaccount, vBenChgParam.tcIgstoffsetaccount, vBenChgParam.tcUgstoffsetaccount, 
                        vBenChgParam.tcDematfilter, vBenChgParam.tcServicestate);

                    gcErrormessage = lasLDLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);
                    vcHistoryText = "Option Selection ==> Process charges for Contract Segment (Exchange) : " + Convert.ToString(vBenChgParam.tcSeriescode);
                    gnPost = 2662;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(BEL.SqlTables.SqlTables.BOptionhistory, vcHistoryText,
                        gnPost, "", "", "", 0, true);

                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);

                    dssundryCharges.Tables.Add(tblChargeDetails);

                    if (vBenChgParam.tcFileGenerate == "ON")
                    {
                        _mResult = fnExecuteProcedure(tcOutputfile, OptionType, tcOutputlocation);

                        if (_mResult.Substring(0, 2) != "ON")
                        {
                            tblOutputfile = getSettlementDetails();
                        }


                    }
                    if (tblOutputfile != null)
                        dssundryCharges.Tables.Add(tblOutputfile); 

                }
                else if (OptionName == "Aspandpc")
                {
                    Bradelin.Ab lasexchangecontract = new Bradelin.Ab();
                    tblChargeDetails = lasexchangecontract.Spandpc(lasLDLibrary, vBenChgParam.tdStartdate, vBenChgParam.tdEnddate,
                        vBenChgParam.tnClearbalance, vcFileName, vBenChgParam.tcSeriescode, vBenChgParam.tcSeriestag, vBenChgParam.tcExchcode, 
                        vBenChgParam.tcNarrationline1, vBenChgParam.tcNarrationline2, vBenChgParam.tcNarrationline3, vBenChgParam.tcNarrationline4, 
                        vBenChgParam.tcSpecialjv, vBenChgParam.tcOffsetaccount, vBenChgParam.tdJournaldate, vBenChgParam.tcSpecialbooktypecode, 
                        vBenChgParam.tnSpecialvallan, ref tcOutputfile ,vBenChgParam.tcCgstoffsetaccount, vBenChgParam.tcSgstoffsetaccount, vBenChgParam.tcIgstoffsetaccount, vBenChgParam.tcUgstoffsetaccount,
                        vBenChgParam.tnApplygst, vBenChgParam.tcServicestate, vBenChgParam.tnExcludePOA, vBenChgParam.tcExchangeFilter);
                    gcErrormessage = lasLDLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);
                    vcHistoryText = "Option Selection ==> Process AS/Variation and PC/Payment Charges for Segment (Exchange) : " + Convert.ToString(vBenChgParam.tcSeriescode);
                    gnPost = 2676;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(BEL.SqlTables.SqlTables.Base, vcHistoryText,
                        gnPost, "", "", "", 0, true);
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);

                    dssundryCharges.Tables.Add(tblChargeDetails);

                    if (vBenChgParam.tcFileGenerate == "ON")
                    {
                        _mResult = fnExecuteProcedure(tcOutputfile, OptionType, tcOutputlocation);

                        if (_mResult.Substring(0, 2) != "ON")
                        {
                            tblOutputfile = getSettlementDetails(); 
                        }
                    }
                    if (tblOutputfile != null)
                        dssundryCharges.Tables.Add(tblOutputfile); 
                }
                else if (OptionName == "SelfPosting")
                {
                    cashandjournal.cashjournal lascashjournalcharges = new cashandjournal.cashjournal();
                    tblChargeDetails = lascashjournalcharges.AsmVarmargin(vBenChgParam.tdStartdate, vBenChgParam.tdEnddate, vBenChgParam.tnIntercharge,
                        lasLDLibrary, lncloseonly, vcFileName, vBenChgParam.tcSeriescode, vBenChgParam.tcSeriestag, vBenChgParam.tcExchcode, 
                        vBenChgParam.tcNarrationline1, vBenChgParam.tcNarrationline2, vBenChgParam.tcNarrationline3, vBenChgParam.tcNarrationline4, 
                        vBenChgParam.tcOffsetaccount, ref tcOutputfile, "", vBenChgParam.tcSpecialbooktypecode, vBenChgParam.tnSpecialvallan, vBenChgParam.tcSpecialjv);
                    gcErrormessage = lasLDLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);
                    vcHistoryText = "Option Selection ==> Process AS/Variation and PC/Payment Charges for Segment (Exchange) : " + Convert.ToString(vBenChgParam.tcSeriescode);
                    gnPost = 2719;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(BEL.SqlTables.SqlTables.BOptionhistory, vcHistoryText,
                        gnPost, "", "", "", 0, true);
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);
                    dssundryCharges.Tables.Add(tblChargeDetails);

                    if (vBenChgParam.tcFileGenerate == "ON")
                    {
                        _mResult = fnExecuteProcedure(tcOutputfile, OptionType, tcOutputlocation);
                        if (_mResult.Substring(0, 2) != "ON")
                        {
                            tblOutputfile = getSettlementDetails(); 
                        }
                    }
                    if (tblOutputfile != null)
                        dssundryCharges.Tables.Add(tblOutputfile);
                }
                else
                {
                    if (OptionName == "DP")
                    {

                        tblChargeDetails = lasrel.dpcharges(vBenChgParam.tdStartdate, vBenChgParam.tdEnddate, lasLDLibrary, lncloseonly,
                            vBenChgParam.tnBentopoolcharge, vBenChgParam.tnIntercharge, vBenChgParam.tnOffmarket, 
                            vBenChgParam.tdMarketdate, vBenChgParam.tnInpercentage, vBenChgParam.tnBothside, vBenChgParam.tnPerscriponlyonce,
                            vBenChgParam.tcDematfilter, vBenChgParam.tnAngleSelection, vBenChgParam.tnExcludePOA, vBenChgParam.tnActiveclients,
                            vBenChgParam.tcRakshaksqlsource, vBenChgParam.tcRakshaksqluser, vBenChgParam.tcRakshaksqlpassword,
                            vBenChgParam.tcServicestate, vBenChgParam.tnPickupMastersetting);
                        JvOutputfile = tcOutputfile;
                        gcErrormessage = lasLDLibrary.gcErrormessage;

                        if (ErrorHelper.HasError(gcErrormessage))
                            throw new Exception(gcErrormessage);
                        string lcXmlFileName = string.Format(string.Concat("{0}", System.Guid.NewGuid().ToString(), ".xml"), bllBase.getDownloadPath());

                        if (tblChargeDetails != null && tblChargeDetails.Rows.Count > 0)
                            tblChargeDetails.WriteXml(lcXmlFileName, XmlWriteMode.WriteSchema);  

                        if (vBenChgParam.tnAngleSelection == 1)
                        {
                            string lcErrorMessage = DBConnection.Initconnection(CurrUserObj, lasLDLibrary);
                            lcErrorMessage = lasLDLibrary.gcErrormessage;

                            if (ErrorHelper.HasError(lcErrorMessage))
                                throw new Exception(lcErrorMessage);

                            lcErrorMessage = string.Empty;
                                                        

                            tblSettlementDetails = lasrel.Savedpcharges(vBenChgParam.tdStartdate, vBenChgParam.tdEnddate, lasLDLibrary, lncloseonly, vBenChgParam.tdMarketdate,
                                        vcFileName, vBenChgParam.tcSeriescode, vBenChgParam.tcSeriestag, vBenChgParam.tcExchcode, vBenChgParam.tcNarrationline1,
                                        vBenChgParam.tcNarrationline2, vBenChgParam.tcNarrationline3, vBenChgParam.tcNarrationline4, vBenChgParam.tcSpecialjv,
                                        vBenChgParam.tcOffsetaccount, vBenChgParam.tdJournaldate, vBenChgParam.tcSpecialbooktypecode, vBenChgParam.tnSpecialvallan, 
                                        vBenChgParam.tnBothside, vBenChgParam.tnAngleSelection, ref tcOutputfile, vBenChgParam.tcCgstoffsetaccount, vBenChgParam.tcSgstoffsetaccount, 
                                        vBenChgParam.tcIgstoffsetaccount, vBenChgParam.tcUgstoffsetaccount, vBenChgParam.tnApplygst, vBenChgParam.tcServicestate, 
                                        vBenChgParam.tnPickupMastersetting,lcXmlFileName);
                            tblSettlementDetails.TableName = "Processing";
                            lcErrorMessage = lasLDLibrary.gcErrormessage;

                            if (ErrorHelper.HasError(lcErrorMessage))
                                throw new Exception(lcErrorMessage);
                            JvOutputfile = tcOutputfile;
                        }
                        vcHistoryText = "Option Selection ==> Process Charges to Demat and Client (Date) : " + Convert.ToString(vBenChgParam.tdStartdate);
                        gnPost = 1629;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(BEL.SqlTables.SqlTables.BOptionhistory, vcHistoryText,
                            gnPost, "", "", "", 0, true);

                        if (vBenChgParam.tnAngleSelection == 1 && !string.IsNullOrWhiteSpace(JvOutputfile))
                        {
                            if (vBenChgParam.tcFileGenerate == "ON")
                            {
                                _mResult = fnExecuteProcedure(JvOutputfile, OptionType, tcOutputlocation);
                                if (_mResult.Substring(0, 2) != "ON")
                                {
                                    tblOutputfile = getSettlementDetails(); 
                                }
                            }
                        }
                        else if (vBenChgParam.tnAngleSelection == 2 && !string.IsNullOrWhiteSpace(JvOutputfile))
                        {
                            _mResult = fnExecuteProcedure(JvOutputfile, OptionType, tcOutputlocation);
                        }




                        dssundryCharges.Tables.Add(tblChargeDetails);

                        if(vBenChgParam.tnAngleSelection==1)
                        dssundryCharges.Tables.Add(tblOutputfile);  

                        dssundryCharges.Tables.Add(lcXmlFileName);
                        string lcXmlFile = string.Format(string.Concat("{0}", System.Guid.NewGuid().ToString(), ".xml"), bllBase.getDownloadPath());
                        dssundryCharges.WriteXml(lcXmlFile, XmlWriteMode.WriteSchema);

                        if (System.IO.File.Exists(bllBase.getDownloadPath() + "/Result.docx"))
                        {
                            dssundryCharges = new DataSet();

                            dssundryCharges.ReadXml(bllBase.getDownloadPath() + "/Result.docx");
                        }
                        
                    }
                    else if (OptionName == "Turnover")
                    {
                        vcHistoryText = "Option Selection ==> Process Turnover Charges (Date) : " + Convert.ToString(vBenChgParam.tdStartdate);
                        gnPost = 2185;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(BEL.SqlTables.SqlTables.BOptionhistory, vcHistoryText,
                            gnPost, "", "", "", 0, true);

                        tblChargeDetails = lasrel.Turnovercharges(vBenChgParam.tdStartdate, vBenChgParam.tdEnddate, lasLDLibrary, lncloseonly,
                            vcFileName, vBenChgParam.tcSeriescode, vBenChgParam.tcSeriestag, vBenChgParam.tcExchcode,
                            vBenChgParam.tcNarrationline1, vBenChgParam.tcNarrationline2, vBenChgParam.tcNarrationline3, vBenChgParam.tcNarrationline4,
                            vBenChgParam.tcSpecialjv, vBenChgParam.tcOffsetaccount, vBenChgParam.tcBroksetoffacc, vBenChgParam.tdJournaldate,
                            vBenChgParam.tcSpecialbooktypecode, vBenChgParam.tnSpecialvallan, vBenChgParam.tcDematfilter, vBenChgParam.tnAngleSelection,
                            ref tcOutputfile, ref JvOutputfile);

                        gcErrormessage = lasLDLibrary.gcErrormessage;
                        if (ErrorHelper.HasError(gcErrormessage))
                            throw new Exception(gcErrormessage);

                        dssundryCharges.Tables.Add(tblChargeDetails);

                        if (vBenChgParam.tcFileGenerate == "ON")
                        {
                            _mResult = fnExecuteProcedure(tcOutputfile, OptionType, tcOutputlocation);

                            if (_mResult.Substring(0, 2) != "ON")
                            {
                                tblOutputfile = getSettlementDetails();
                            }

                            gcGenstrlog = fnExecuteProcedure(JvOutputfile, OptionType, tcOutputlocation);

                            if (gcGenstrlog.Substring(0, 2) != "ON")
                            {
                                tblJvDetails = getSettlementDetails();
                            }
                            _mResult = string.Concat(_mResult, " ", gcGenstrlog);
                        }
                        dssundryCharges.Tables.Add(tblOutputfile);
                        dssundryCharges.Tables.Add(tblJvDetails);
                    }
                    else if (OptionName == "DPView")
                    {
                        tblOutputfile = lasrel.dpcharges(vBenChgParam.tdStartdate, vBenChgParam.tdEnddate, lasLDLibrary, lncloseonly,
                            vBenChgParam.tnBentopoolcharge, vBenChgParam.tnIntercharge, vBenChgParam.tnOffmarket,
                            vBenChgParam.tdMarketdate, vBenChgParam.tnInpercentage, vBenChgParam.tnBothside, vBenChgParam.tnPerscriponlyonce,
                            vBenChgParam.tcDematfilter, vBenChgParam.tnAngleSelection, vBenChgParam.tnExcludePOA, vBenChgParam.tnActiveclients,
                            vBenChgParam.tcRakshaksqlsource, vBenChgParam.tcRakshaksqluser, vBenChgParam.tcRakshaksqlpassword,
                            vBenChgParam.tcServicestate, vBenChgParam.tnPickupMastersetting);

                        gcErrormessage = lasLDLibrary.gcErrormessage;
                        if (ErrorHelper.HasError(gcErrormessage))
                            throw new Exception(gcErrormessage);
                        vcHistoryText = "Option Selection ==> Process DP Charges (View)";
                        gnPost = 5555;
                        new dalLDClassLibrary(CurrUserObj).OptionHistory(BEL.SqlTables.SqlTables.BOptionhistory, vcHistoryText,
                            gnPost, "", "", "", 0, true);

                        if (ErrorHelper.HasError(gcErrormessage))
                            throw new Exception(gcErrormessage);

                        dssundryCharges.Tables.Add(tblOutputfile);
                    }
                }

                return dssundryCharges;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(lasLDLibrary);
            }
        }

        /// <summary>
        /// this function is to call the store procedure for export of the output file
        /// </summary>
        public string fnExecuteProcedure(string tcOutputfile, string OptionType, Model.GetDirPath tcOutputlocation)
        {
            string _mResult = string.Empty;
            try
            {
                string fy = CurrUserObj.FinancialYear;
                string vcFileName = Path.GetFileName(tcOutputfile);

                string lcErrorMessage = DBConnection.Initconnection(CurrUserObj, lasLDLibrary);
                ftpservertransfer.WebRequestput.Serverfileupload("", tcOutputfile, vcFileName, lasLDLibrary);
                lcErrorMessage = lasLDLibrary.gcErrormessage;

                objLdccLibDB = DBConnection.GetDatabase(CurrUserObj);

                if (OptionType == "DP")
                {

                    cmd = objLdccLibDB.GetStoredProcCommand("sps_exportworldspantoapollobeneficiarycharges");
                    objLdccLibDB.AddInParameter(cmd, "amode", DbType.String, CurrUserObj.FirmNumber.Trim());
                    objLdccLibDB.AddInParameter(cmd, "financialyear", DbType.String, fy);
                    objLdccLibDB.AddInParameter(cmd, "_mfilen", DbType.String, vcFileName);
                    objLdccLibDB.AddInParameter(cmd, "fullfilname", DbType.String, tcOutputfile);
                    objLdccLibDB.AddInParameter(cmd, "path1", DbType.String, tcOutputlocation.DirPath);
                    objLdccLibDB.AddInParameter(cmd, "Onlylines", DbType.Int32, 0);
                    objLdccLibDB.ExecuteNonQuery(cmd);
                    _mResult = "ON";
                    return _mResult;
                }
                else if (OptionType == "SelfPosting")
                {
                    cmd = objLdccLibDB.GetStoredProcCommand("sps_exportworldspantoapollojv");
                    objLdccLibDB.AddInParameter(cmd, "_mfilen", DbType.String, vcFileName);
                    objLdccLibDB.AddInParameter(cmd, "amode", DbType.String, CurrUserObj.FirmNumber.Trim());
                    objLdccLibDB.AddOutParameter(cmd, "OutPara", DbType.AnsiString, 500);
                    objLdccLibDB.ExecuteNonQuery(cmd);
                    _mResult = "ON";
                    return _mResult;
                }
                return null;
            }
            catch (Exception ex)
            {
                return "Failed because of " + ex.Message;
            }
            finally
            {

                if (cmd != null) cmd.Dispose();
            }
        }

        public DataTable BookType(string ExchCode, string FirmNumber)
        {
            DataTable dtBookType = null;
            string gcErrormessage = lasLDLibrary.gcErrormessage;
            string vcLine = string.Empty;
            try
            {
                vcLine += Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_NSE_BROKERAGEJV1);
                vcLine += Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_NSE_BROKERAGEJV2);
                vcLine += Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_NSE_BROKERAGEJV3);
                vcLine += string.Format(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_NSE_BROKERAGEJV4), FirmNumber, ExchCode);
                DBConnection.Initconnection(CurrUserObj, lasLDLibrary);
                dtBookType = new dalLDClassLibrary(CurrUserObj).LD_DataTable(vcLine);
                gcErrormessage = lasLDLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return dtBookType;

            }
            finally
            {
                DBConnection.Kill(lasLDLibrary);
            }
        }

        //Load CashJournal
        private DataTable getSettlementDetails()
        {
            StringBuilder stbOutputLine = new StringBuilder();
            DataTable dtSettlement = new DataTable();
            string gcErrorMessage = lasLDLibrary.gcErrormessage;
            try
            {
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_REGCHARECTER1));
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_CASHJOURNAL_IND_GENTEXT));
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_OrderbyKey));

                DBConnection.Initconnection(CurrUserObj, lasLDLibrary);
                dtSettlement = new dalLDClassLibrary(CurrUserObj).LD_DataTable(stbOutputLine.ToString());
                gcErrorMessage = lasLDLibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrorMessage))
                    throw new Exception(gcErrorMessage);

                if (dtSettlement != null)
                {

                    stbOutputLine.Clear();
                    stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_CASH_JOURNAL_REG_GENTEXT));
                    string lcErrorMessage=DBConnection.Initconnection(CurrUserObj, lasLDLibrary);
                    DataTable dtCashJournal = new dalLDClassLibrary(CurrUserObj).LD_DataTable(stbOutputLine.ToString());
                    gcErrorMessage = lasLDLibrary.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrorMessage))
                        throw new Exception(gcErrorMessage);
                }

                return dtSettlement;
                
            }
            finally
            {
                DBConnection.Kill(lasLDLibrary);
            }
        }

        public DataTable fnRegCompDetails()
        {
            StringBuilder stbOutputLine = new StringBuilder();
            DataTable dtRegComp = new DataTable();
            string gcErrorMessage=string.Empty;
            try
            {
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_REGCOMPDETAIL1));
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_REGCOMPDETAIL2));
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_REGCOMPDETAIL3));
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_REGCOMPDETAIL4));
                stbOutputLine.Append(string.Format(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_REGCOMPDETAIL5), CurrUserObj.FirmNumber));
                stbOutputLine.Append(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_REGCOMPDETAIL6));
                stbOutputLine.Append(string.Format(Resources.ResourceHelper.NameOf(DAL.Resources.DalCommonSQLSanganak.Key_SPS_LDCCLIB_REGCOMPDETAIL7), CurrUserObj.FinancialYear));

                string lcErrorMessage= DBConnection.Initconnection(CurrUserObj, lasLDLibrary);
                dtRegComp = new dalLDClassLibrary(CurrUserObj).LD_DataTable(stbOutputLine.ToString());
                gcErrorMessage = lasLDLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                    throw new Exception(gcErrorMessage);
                return dtRegComp;
            }
            finally
            {
                DBConnection.Kill(lasLDLibrary);
            }
        }

    }
}
