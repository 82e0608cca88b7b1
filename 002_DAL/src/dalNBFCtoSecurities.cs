using System;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Globalization;

namespace DAL
{
    public class dalNBFCtoSecurities : DalDispose
    {
        Database _database;

         [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser objCurrUserObj;
        private string errormessage;
        Ldcommon.ldclasslibrary objcls = null;
     

        #region "constructor"
        public dalNBFCtoSecurities(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objcls = new Ldcommon.ldclasslibrary();

            _database = DBHelper.GetDatabase(CurrUserObj);

            var ErrorMessage = DBConnection.Initconnection(CurrUserObj, objcls, "");
        }
        #endregion

        #region "Class Property"

        private Model.modUser CurrUserObj
        {
            get
            {
                return objCurrUserObj;
            }
            set
            {
                objCurrUserObj = value;
            }
        }

        #endregion

        #region ""NBFC To Securities now Resp save"""
        public DataSet GetNBFCtoSecuritydal(Model.ModNBFCtoSecurities nbfc)
        {
            DbCommand objWCmd = null;
            string sqlCommand = string.Empty;
            OracleTransaction oTransaction = null;
            DataSet mosecurities = new DataSet();
            try
            {
                DataTable dtsecurities = new DataTable();
                oTransaction = objcls.gcConn.BeginTransaction();
                OracleCommand OraCmd = new OracleCommand();

                DataTable dtfinanciyalclose = new DataTable();

                sqlCommand = " select count(*) as count from " + CurrUserObj.FirmNumber + "bofinainfo where firmnumber = :firmnumber";
                sqlCommand += " and chequenumber = :chequenumber and series = '15' and financialperiod = :financialperiod";

                OracleCommand oCountCmd = new OracleCommand(sqlCommand, objcls.gcConn);
                oCountCmd.BindByName = true;
                oCountCmd.Parameters.Add("firmnumber", OracleDbType.Varchar2).Value = (object)nbfc.NBFCFundTrasnferCashBank ?? DBNull.Value;
                oCountCmd.Parameters.Add("chequenumber", OracleDbType.Int64).Value = Convert.ToInt64(nbfc.NBFCFundTrasnferChequeDD);
                oCountCmd.Parameters.Add("financialperiod", OracleDbType.Varchar2).Value = CurrUserObj.FinancialYear.Substring(0, 4);
                objcls.moDataadapter = new OracleDataAdapter(oCountCmd);

                //fill dataset in bofinainfo
                int nReturn = objcls.moDataadapter.Fill(dtfinanciyalclose);

                int iExists = Convert.ToInt32(dtfinanciyalclose.Rows[0]["count"]);
                if (iExists > 0)
                    throw new Exception("Financial year closed for Payout");

                //-------------------- Cheque duplicacy check code start-----------------

                Ldcommon.ldclasslibrary objmasters = new Ldcommon.ldclasslibrary();

                DataTable dtchqbook = objmasters.getChqbook(1, 1, "BANK", "", "", objcls);
                errormessage = objcls.gcErrormessage;
                if (errormessage.Substring(0, 2) != "OK")
                    throw new Exception(errormessage);

                DataTable serieschq = new dalLDClassLibrary(CurrUserObj).getsetupparameters(1, 1);

                Int32 nchq = Convert.ToInt32(nbfc.NBFCFundTrasnferChequeDD);
                if (nchq != 0)
                {
                    bool lOutofrange = false;
                    for (int i = 0; i < dtchqbook.Rows.Count; i++)
                    {
                        if (dtchqbook.Rows[i]["firmnumber"].ToString() == nbfc.NBFCFundTrasnferCashBank)
                        {
                            if (nchq < Convert.ToInt32(dtchqbook.Rows[i]["chqstart"]) || nchq > Convert.ToInt32(dtchqbook.Rows[i]["chqend"]))
                            {
                                lOutofrange = true;
                            }
                            else
                            {
                                lOutofrange = false;
                                break;
                            }
                        }
                    }
                    if (lOutofrange)
                        throw new Exception("Duplicate cheque number entered, Please enter a valid cheque number");
                }

                //-------------------- Cheque duplicacy check code end-----------------

                OraCmd.CommandText = "SP_NBFCHOLDINGTOSECURITIESHOLDINGNEW";


                OraCmd.CommandType = CommandType.StoredProcedure;
                OraCmd.Transaction = oTransaction;
                OraCmd.Connection = objcls.gcConn;

                OracleParameter parafirm = new OracleParameter("tcActivefirmnumber", OracleDbType.Char);
                OracleParameter parafinancial = new OracleParameter("tcActivefinancialyear", OracleDbType.Char);
                OracleParameter paratransdate = new OracleParameter("tdtransdate", OracleDbType.Date);
                OracleParameter parafinancialupto = new OracleParameter("tdfinancialupto", OracleDbType.Date);
                OracleParameter parasecuritiesfirmnumber = new OracleParameter("tcsecuritiesfirmnumber", OracleDbType.Char);
                OracleParameter paranbfcnetworth = new OracleParameter("tnnbfcnetworth", OracleDbType.NChar);
                OracleParameter paracreditlimit = new OracleParameter("tdcreditlimit", OracleDbType.NChar);
                OracleParameter paraincludefuture = new OracleParameter("tninclfuture", OracleDbType.NChar);
                OracleParameter paratransferfundentry = new OracleParameter("tctransferfundentry", OracleDbType.Char);
                OracleParameter paravouchernocash = new OracleParameter("tnvouchernocash", OracleDbType.NChar);
                OracleParameter paranbfcbankpoacode = new OracleParameter("tcnbfcbankpoacode", OracleDbType.Char);
                OracleParameter paraexchangesignbalance = new OracleParameter("tcnbfcexchangebalance", OracleDbType.NChar);
                OracleParameter paraexchange = new OracleParameter("tcexchange", OracleDbType.Char);
                OracleParameter paramarginamount = new OracleParameter("tnincludemargin", OracleDbType.NChar);
                OraCmd.Parameters.Add(parafirm).Value = CurrUserObj.FirmNumber; //To firmnumber
                OraCmd.Parameters.Add(parafinancial).Value = CurrUserObj.FinancialYear;
                OraCmd.Parameters.Add(paratransdate).Value = Convert.ToDateTime(nbfc.TransactionDate.ToString(bllBase.CS_DBDATEFORMAT));
                OraCmd.Parameters.Add(parafinancialupto).Value = Convert.ToDateTime(nbfc.FinancialUpto.ToString(bllBase.CS_DBDATEFORMAT));
                OraCmd.Parameters.Add(parasecuritiesfirmnumber).Value = nbfc.SecurityFirmNumber;
                OraCmd.Parameters.Add(paranbfcnetworth).Value = Convert.ToInt64(nbfc.NBFCNetworth);
                OraCmd.Parameters.Add(paracreditlimit).Value = Convert.ToDouble(nbfc.CLLimit);
                OraCmd.Parameters.Add(paraincludefuture).Value = Convert.ToInt32(nbfc.IncludeFutureAndOption);
                OraCmd.Parameters.Add(paratransferfundentry).Value = (nbfc.NBFCFundTrasnferFundTranfer);
                OraCmd.Parameters.Add(paravouchernocash).Value = Convert.ToInt64(serieschq.Rows[0]["cashvno"]);

                OraCmd.Parameters.Add(paranbfcbankpoacode).Value = (nbfc.NBFCFundTrasnferPOABankCode);
                OraCmd.Parameters.Add(paraexchangesignbalance).Value = Convert.ToInt32(nbfc.NBFCFundTrasnferExchangeBalance);
                OraCmd.Parameters.Add(paraexchange).Value = (nbfc.NBFCFundTrasnferExchange);
                OraCmd.Parameters.Add(paramarginamount).Value = Convert.ToInt32(nbfc.IncludeMarginAccount);
                int n = OraCmd.ExecuteNonQuery();

                sqlCommand = string.Empty;

                sqlCommand += "select dbankcode,dbankaccountnumber,dbankbranchcode,dfundbankcode,ddate,dvoucherdate,dvoucherno,dvoucherseriestype,";
                sqlCommand += "damount,dnarration1,dnarration2,dnarration3,dnarration4,dnarration5,dsegmentcode,dexchangecode,";
                sqlCommand += "dsourcefirmnumber,dserialnumber,dseriescode,dinternaltransfer,dininternaltransfer,dissourceacc,dispayandreceipt,dtranscode,dontransactiondate,";
                sqlCommand += "dsourceentryid,dinternalvoucherseq,ddelrefno,duniqueserialnumber,dsa,dppsabankcode,dppbankaccountnumber,dsettlementnumber,";
                sqlCommand += "dcreateduser,dcreateddatetime,dalteredby,dalterdatetime,dcsource,dexportnumber,dimported,dvoucherbytype,drelateddate, dautovouchercode";
                sqlCommand = sqlCommand + " from " + CurrUserObj.FirmNumber + "dp_fundssecurities";

                dtsecurities = new DataTable();

                objcls.moDataadapter = new OracleDataAdapter(sqlCommand, objcls.gcConn);
                errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);

                //fill dataset in fundsecurities
                int nReturn1 = objcls.moDataadapter.Fill(dtsecurities);
                mosecurities.Tables.Add(dtsecurities);

                if (dtsecurities == null || mosecurities.Tables == null || mosecurities.Tables[0] == null || mosecurities.Tables[0].Rows.Count == 0)
                    throw new Exception("No transaction(s).");

                oTransaction.Commit();
                OraCmd.Dispose();
                objcls.gcConn.Close();
                sqlCommand = string.Empty;
                return mosecurities;
            }
            catch (Exception ex)
            {
                bllBase.WriteLog("savebtn_Click", ex.Message + System.Environment.NewLine + ex.StackTrace, "NBFCSEC");
                throw new Exception(ex.Message);
            }
            finally
            {
                sqlCommand = string.Empty;
                DisposeDataSet(ref mosecurities);
                if (objWCmd != null)
                    objWCmd.Dispose();
                DBConnection.Kill(objcls);
            }
        }


        public string DirPath()
        {
            return @"c:" + "\\";
        }
        private Model.GetDirPath getdir1(System.Data.DataTable dtgetDirPath)
        {
            Model.GetDirPath moDirPath = new Model.GetDirPath() { DirPath = dtgetDirPath.Rows[0][0].ToString() };

            return moDirPath;
        }

        public string InsertNBFCtoSecuritydal(string icimportfile, string icnbfcfile, string icsecuritiesfile, string icfiledirectory,
                                     string icnbfcvoucherseries, string icnbfcexchange, double innbfcvoucherno, DateTime idnbfcvoucherdate, string icnbfccashbank,
                                     string icnbfcchequenumber, string icnbfcnarrationline1, string icnbfcnarrationline2, string icnbfcnarrationline3,
                                     string icnbfcnarrationline4, string icsecuritiesfirmnumber, string icsecuritiesvoucherseries, string icsecuritiesexchange,
                                     double insecuritiesvoucherno, DateTime idsecuritiesvoucherdate, string icsecuritiescashbank, string icsecuritiesnarrationline1,
                                     string icsecuritiesnarrationline2, string icsecuritiesnarrationline3, string icsecuritiesnarrationline4, string icexportbankformat,
                                     string icnbfcshortcode, string icnbfcbankaccountnumber, string icnbfcbankbranch, string icsecuritiesbankaccountnumber,
                                     string icnbfctransfer,long NNbfcBreakupValue, int tnPurpose, int tnautomarkbankreco, Model.GetDirPath tcOutputlocation)
        {
            string sqlCommand = string.Empty;
            DbCommand objWCmd = null;
            try
            {
                icfiledirectory = tcOutputlocation.DirPath;
                new dalLDClassLibrary(CurrUserObj).Serverfileupload(icimportfile);
                string lcInstitutionalFile = Path.GetFileName(icimportfile);



                _database = DBHelper.GetDatabase(CurrUserObj);

                objWCmd = _database.GetStoredProcCommand("SP_DPNBFCTOSECDPSAVE");

                _database.AddInParameter(objWCmd, "tcfirmnumber", DbType.String, CurrUserObj.FirmNumber);
                _database.AddInParameter(objWCmd, "tcfinancialperiod", DbType.String, CurrUserObj.FinancialYear);
                _database.AddInParameter(objWCmd, "tcfilename", DbType.String, lcInstitutionalFile);
                _database.AddInParameter(objWCmd, "tcimportfile", DbType.String, icnbfcfile);
                _database.AddInParameter(objWCmd, "tcexportfile", DbType.String, icsecuritiesfile);
                _database.AddInParameter(objWCmd, "tcfiledirectory", DbType.String, icfiledirectory);
                _database.AddInParameter(objWCmd, "tcnbfcvoucherseries", DbType.String, icnbfcvoucherseries);
                _database.AddInParameter(objWCmd, "tcnbfcexchange", DbType.String, icnbfcexchange);
                _database.AddInParameter(objWCmd, "tnnbfcvoucherno", DbType.Double, innbfcvoucherno);
                _database.AddInParameter(objWCmd, "tdnbfcvoucherdate", DbType.Date, Convert.ToDateTime(idnbfcvoucherdate.ToString(bllBase.CS_DBDATEFORMAT)));
                _database.AddInParameter(objWCmd, "tcnbfccashbank", DbType.String, icnbfccashbank);
                _database.AddInParameter(objWCmd, "tcnbfcchequenumber", DbType.String, icnbfcchequenumber);
                _database.AddInParameter(objWCmd, "tcnbfcnarrationline1", DbType.String, icnbfcnarrationline1);
                _database.AddInParameter(objWCmd, "tcnbfcnarrationline2", DbType.String, icnbfcnarrationline2);
                _database.AddInParameter(objWCmd, "tcnbfcnarrationline3", DbType.String, icnbfcnarrationline3);
                _database.AddInParameter(objWCmd, "tcnbfcnarrationline4", DbType.String, icnbfcnarrationline4);
                _database.AddInParameter(objWCmd, "tcsecuritiesfirmnumber", DbType.String, icsecuritiesfirmnumber);
                _database.AddInParameter(objWCmd, "tcsecuritiesvoucherseries", DbType.String, icsecuritiesvoucherseries);
                _database.AddInParameter(objWCmd, "tcsecuritiesexchange", DbType.String, icsecuritiesexchange);
                _database.AddInParameter(objWCmd, "tnsecuritiesvoucherno", DbType.Double, insecuritiesvoucherno);
                _database.AddInParameter(objWCmd, "tdsecuritiesvoucherdate", DbType.Date, Convert.ToDateTime(idsecuritiesvoucherdate.ToString(bllBase.CS_DBDATEFORMAT)));
                _database.AddInParameter(objWCmd, "tcsecuritiescashbank", DbType.String, icsecuritiescashbank);
                _database.AddInParameter(objWCmd, "tcsecuritiesnarrationline1", DbType.String, icsecuritiesnarrationline1);
                _database.AddInParameter(objWCmd, "tcsecuritiesnarrationline2", DbType.String, icsecuritiesnarrationline2);
                _database.AddInParameter(objWCmd, "tcsecuritiesnarrationline3", DbType.String, icsecuritiesnarrationline3);
                _database.AddInParameter(objWCmd, "tcsecuritiesnarrationline4", DbType.String, icsecuritiesnarrationline4);
                _database.AddInParameter(objWCmd, "tcexportbankformat", DbType.String, icexportbankformat);
                _database.AddInParameter(objWCmd, "tcnbfcshortcode", DbType.String, icnbfcshortcode);
                _database.AddInParameter(objWCmd, "tcnbfcbankaccountnumber", DbType.String, icnbfcbankaccountnumber);
                _database.AddInParameter(objWCmd, "tcnbfcbankbranch", DbType.String, icnbfcbankbranch);
                _database.AddInParameter(objWCmd, "tcsecuritiesbankaccountnumber", DbType.String, icsecuritiesbankaccountnumber);
                _database.AddInParameter(objWCmd, "tcnbfctransfer", DbType.String, icnbfctransfer);

                _database.AddInParameter(objWCmd, "tnPurpose", DbType.Int16, tnPurpose);
                _database.AddInParameter(objWCmd, "tnautomarkbankreco", DbType.Int16, tnautomarkbankreco);

                int nReturn = _database.ExecuteNonQuery(objWCmd);
                string lcOutputDonwload = bllBase.getDownloadPath();
                new dalLDClassLibrary(CurrUserObj).DowenloadDataServer(icnbfcfile,
                                                                       lcOutputDonwload + icnbfcfile, true);

                errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);
                new dalLDClassLibrary(CurrUserObj).DowenloadDataServer(icsecuritiesfile,
                                                                       lcOutputDonwload + icsecuritiesfile,
                                                                       true);
                errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                {
                    throw new Exception(errormessage);
                }

                return bllBase.CS_NORECORD;

            }
            catch (Exception mEx)
            {
                return mEx.Message;
            }
            finally
            {
                if (objWCmd != null)
                {
                    objWCmd.Dispose();

                }
                DBConnection.Kill(objcls);
            }
        }

        public string lastchequeno(string tcAccounttype, string tcCashbankcode, string tcSeriescode, int tnVoucherno)
        {
            fundssecuritiesflush.fundssecurities obj = new fundssecuritiesflush.fundssecurities();
            try
            {
                string n4n = "";
                n4n = obj.lastchequeno(tcAccounttype, tcCashbankcode, tcSeriescode, tnVoucherno, objcls);
                errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);

                if (n4n == "0")
                {
                    n4n = "";
                }

                return n4n;
            }
            finally
            {
                //Close connection
                DBConnection.Kill(objcls);
                obj.Dispose();
                obj = null;
            }
        }
        #endregion ""NBFC To Securities now Resp save"""

        #region "Securities To NBFC now Resp save"
        public DataTable getSecuritytoNBFC(Model.ModNBFCtoSecurities nbfc)
        {
            Nbfccontrolsheet.Nbfc objnbfc = new Nbfccontrolsheet.Nbfc();
            try
            {
                DataTable dtbalanceDetails = new DataTable();

                string icfuture = nbfc.IncludeFutureAndOption != 1 ? "and a.sharecode in (select distinct(sharecode) from fuoptions)" : string.Empty;

                if (nbfc.NBFCFundTrasnferExchangeBalance == 1)
                {
                    icfuture = icfuture + " and (a.firmnumber= '" + EscapeLiteral(CurrUserObj.FirmNumber) + "' and a.exchange ='" + EscapeLiteral(nbfc.NBFCFundTrasnferExchange) + "' and (a.firmnumber||a.exchange) in (select distinct(t.firmnumber||t.exchange)" +
                                      " from finexchangesetup t where t.nbfcfirmnumber = '" + EscapeLiteral(nbfc.SecurityFirmNumber) + "')) ";
                }
                else
                {
                    icfuture = icfuture + " and (a.firmnumber= '" + EscapeLiteral(CurrUserObj.FirmNumber) + "' and (a.firmnumber) in (select distinct(t.firmnumber)" +
                                      " from finexchangesetup t where t.nbfcfirmnumber = '" + EscapeLiteral(nbfc.SecurityFirmNumber) + "')) ";
                }

                dtbalanceDetails = objnbfc.SecuritiestoNbfc(nbfc.SecurityFirmNumber, objcls,
                                                                                    nbfc.NBFCFundTrasnferPOABankCode
                                                                                   , icfuture
                                                                                    , nbfc.FinancialUpto, nbfc.IgnorePaisa);

                errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);

                return dtbalanceDetails;
            }
            catch (Exception mEx)
            {
                throw new Exception(mEx.Message);
            }
            finally
            {
                DBConnection.Kill(objcls);
                objnbfc.Dispose();
                objnbfc = null;
            }

        }
        private static string EscapeLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        #endregion "Securities To NBFC now save"

        #region "INSTPAYOUT"

        public DataTable insertInstitutionalpayout_1(string lcJustfilename, string lcoption, string lcInstitutionalFile, Model.InstitutionpayoutSC _InstitutionpayoutSC,
            Model.GetDirPath tcOutputlocation, out string mResult)
        {
            mResult = "";
            DbCommand objWCmd = null;
            DataTable dt_institutionalpayout = new DataTable();
            try
            {
                _database = DBHelper.GetDatabase(CurrUserObj);

                string sqlCommand = string.Empty;
                objWCmd = _database.GetStoredProcCommand("SP_INSTITUTIONALPAYOUT");

                string lcInputDirectory = tcOutputlocation.DirPath;
                string lcInputDonwload = bllBase.getDownloadPath();

                ftpservertransfer.WebRequestput.Serverfileupload("", lcInputDonwload + lcInstitutionalFile, lcInstitutionalFile, objcls);
                errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);

                //Params
                _database.AddInParameter(objWCmd, "tcfilename", DbType.String, lcInstitutionalFile);
                _database.AddInParameter(objWCmd, "tcfinancialperiod", DbType.String, objcls.gcFinancialyear);
                _database.AddInParameter(objWCmd, "tcfiledirectory", DbType.String, tcOutputlocation.DirPath);
                _database.AddInParameter(objWCmd, "tcfirmnumber", DbType.String, objcls.gcFirmnumber);
                _database.AddInParameter(objWCmd, "tcsecuritiesexchange", DbType.String, _InstitutionpayoutSC.cSecuritiesexchange);
                _database.AddInParameter(objWCmd, "ttransdate", DbType.Date, _InstitutionpayoutSC.dTransdate);
                _database.AddInParameter(objWCmd, "tcsecuritiesvoucher", DbType.String, _InstitutionpayoutSC.cSecuritiesvoucher);
                _database.AddInParameter(objWCmd, "tnsecuritiesvoucherno", DbType.Int32, _InstitutionpayoutSC.nSecuritiesvoucherno);
                _database.AddInParameter(objWCmd, "tdsecuritiesvoucherdate", DbType.Date, _InstitutionpayoutSC.dSecuritiesvoucherdate);
                _database.AddInParameter(objWCmd, "tcsecuritiescashbank", DbType.String, _InstitutionpayoutSC.cSecuritiescashbank);
                _database.AddInParameter(objWCmd, "tcsecnarration1", DbType.String, _InstitutionpayoutSC.cSecNarration1);
                _database.AddInParameter(objWCmd, "tcsecnarration2", DbType.String, _InstitutionpayoutSC.cSecNarration2);
                _database.AddInParameter(objWCmd, "tcsecnarration3", DbType.String, _InstitutionpayoutSC.cSecNarration3);
                _database.AddInParameter(objWCmd, "tcsecnarration4", DbType.String, _InstitutionpayoutSC.cSecNarration4);
                _database.AddInParameter(objWCmd, "tnpurpose", DbType.Int32, _InstitutionpayoutSC.npurpose);

                _database.AddOutParameter(objWCmd, "tcexportfilename", DbType.AnsiString, 2000);
                _database.AddOutParameter(objWCmd, "tnexportrownumber", DbType.Int32, 500);
                _database.AddOutParameter(objWCmd, "tcpayoutoutputfile", DbType.AnsiString, 2000);

                //data table
                DataSet mo_rectsetAllTables = new DataSet();
                ((OracleCommand)objWCmd).Parameters.Add("cur_output", Oracle.ManagedDataAccess.Client.OracleDbType.RefCursor, System.Data.ParameterDirection.Output);


                _database.AddInParameter(objWCmd, "tcdiffaccount", DbType.String, _InstitutionpayoutSC.cdiffaccount);

                mo_rectsetAllTables = _database.ExecuteDataSet(objWCmd);
                if (mo_rectsetAllTables != null && mo_rectsetAllTables.Tables.Count > 0 && mo_rectsetAllTables.Tables[0] != null)
                    dt_institutionalpayout = mo_rectsetAllTables.Tables[0];

                string lcExportFilename = Convert.ToString(_database.GetParameterValue(objWCmd, "tcexportfilename"));
                int ln_Exportrownumber = Convert.ToInt32(_database.GetParameterValue(objWCmd, "tnexportrownumber"));
                string lcpayoutOutputfile = Convert.ToString(_database.GetParameterValue(objWCmd, "tcpayoutoutputfile"));

                if (!string.IsNullOrWhiteSpace(lcExportFilename))
                {

                    errormessage = new dalLDClassLibrary(CurrUserObj).ServerfiledownloadReturn("", lcExportFilename, "", bllBase.getDownloadPath() + lcExportFilename);
                    if (!string.IsNullOrWhiteSpace(errormessage) && errormessage.Substring(0, 2) == "SU")
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcpayoutOutputfile, "", bllBase.getDownloadPath() + lcpayoutOutputfile, objcls);

                        errormessage = objcls.gcErrormessage;
                        if (ErrorHelper.HasError(errormessage))
                            throw new Exception(errormessage);
                    }
                    else { lcExportFilename = ""; }
                    objcls.gcErrormessage = bllBase.CS_NORECORD;
                }

                mResult = "SUCCESS: " + lcExportFilename + ", " + ln_Exportrownumber.ToString() + ", " + lcpayoutOutputfile;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(objcls);
                objWCmd = null;
            }

            return dt_institutionalpayout;
        }

        public DataTable insertInstitutionalpayout(string lcJustfilename, string lcoption, string lcInstitutionalFile, Model.InstitutionpayoutSC _InstitutionpayoutSC,
            Model.GetDirPath tcOutputlocation, out string mResult)
        {
            mResult = "";

            DataTable dt_institutionalpayout = new DataTable();

            OracleTransaction oTransaction = null;
            oTransaction = objcls.gcConn.BeginTransaction();
            OracleCommand OraCmd = objcls.gcConn.CreateCommand();
            try
            {
                string lcOutputDonwload = string.Empty;

                string lcInputDirectory = tcOutputlocation.DirPath;
                lcOutputDonwload = bllBase.getDownloadPath();

                ftpservertransfer.WebRequestput.Serverfileupload("", lcOutputDonwload + lcInstitutionalFile, lcInstitutionalFile, objcls);
                errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                {
                    throw new Exception(errormessage);
                }

                string lcCommand = "SP_INSTITUTIONALPAYOUT";
                OraCmd.CommandText = lcCommand;
                OraCmd.CommandType = CommandType.StoredProcedure;
                OraCmd.Transaction = oTransaction;

                //Params
                OraCmd.Parameters.Add(new OracleParameter("tcfilename", OracleDbType.Char)).Value = lcInstitutionalFile;
                OraCmd.Parameters.Add(new OracleParameter("tcfinancialperiod", OracleDbType.Char)).Value = objcls.gcFinancialyear;
                OraCmd.Parameters.Add(new OracleParameter("tcfiledirectory", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                OraCmd.Parameters.Add(new OracleParameter("tcfirmnumber", OracleDbType.Char)).Value = objcls.gcFirmnumber;
                OraCmd.Parameters.Add(new OracleParameter("tcsecuritiesexchange", OracleDbType.Char)).Value = _InstitutionpayoutSC.cSecuritiesexchange;
                OraCmd.Parameters.Add(new OracleParameter("ttransdate", OracleDbType.Date)).Value = Convert.ToDateTime(_InstitutionpayoutSC.dTransdate.ToString(bllBase.CS_DBDATEFORMAT));
                OraCmd.Parameters.Add(new OracleParameter("tcsecuritiesvoucher", OracleDbType.Char)).Value = _InstitutionpayoutSC.cSecuritiesvoucher;
                OraCmd.Parameters.Add(new OracleParameter("tnsecuritiesvoucherno", OracleDbType.Int32)).Value = _InstitutionpayoutSC.nSecuritiesvoucherno;
                OraCmd.Parameters.Add(new OracleParameter("tdsecuritiesvoucherdate", OracleDbType.Date)).Value =
                                                         System.DateTime.ParseExact(_InstitutionpayoutSC.dSecuritiesvoucherdate.ToString(bllBase.CS_DBDATEFORMAT),bllBase.CS_DBDATEFORMAT,new CultureInfo("en-US"));

                OraCmd.Parameters.Add(new OracleParameter("tcsecuritiescashbank", OracleDbType.Char)).Value = _InstitutionpayoutSC.cSecuritiescashbank;
                OraCmd.Parameters.Add(new OracleParameter("tcsecnarration1", OracleDbType.Char)).Value = _InstitutionpayoutSC.cSecNarration1;
                OraCmd.Parameters.Add(new OracleParameter("tcsecnarration2", OracleDbType.Char)).Value = _InstitutionpayoutSC.cSecNarration2;
                OraCmd.Parameters.Add(new OracleParameter("tcsecnarration3", OracleDbType.Char)).Value = _InstitutionpayoutSC.cSecNarration3;
                OraCmd.Parameters.Add(new OracleParameter("tcsecnarration4", OracleDbType.Char)).Value = _InstitutionpayoutSC.cSecNarration4;
                OraCmd.Parameters.Add(new OracleParameter("tnpurpose", OracleDbType.Int32)).Value = _InstitutionpayoutSC.npurpose;

                OracleParameter olcOutfilecash = new OracleParameter("tcexportfilename", OracleDbType.Char, 2000);
                olcOutfilecash.Direction = ParameterDirection.Output;
                OraCmd.Parameters.Add(olcOutfilecash);

                OracleParameter olnOutputRownumber = new OracleParameter("tnexportrownumber", OracleDbType.Int32, 2000);
                olnOutputRownumber.Direction = ParameterDirection.Output;
                OraCmd.Parameters.Add(olnOutputRownumber);

                OracleParameter olcpayoutfilesection = new OracleParameter("tcpayoutoutputfile", OracleDbType.Char, 2000);
                olcpayoutfilesection.Direction = ParameterDirection.Output;
                OraCmd.Parameters.Add(olcpayoutfilesection);

                OracleParameter oQry = new OracleParameter("cur_output", OracleDbType.RefCursor);
                oQry.Direction = ParameterDirection.Output;
                OraCmd.Parameters.Add(oQry);

                OraCmd.Parameters.Add(new OracleParameter("tcdiffaccount", OracleDbType.Char)).Value = _InstitutionpayoutSC.cdiffaccount;


                DataSet mo_rectsetAllTables = new DataSet();
                OracleDataAdapter Adapter = new OracleDataAdapter(OraCmd);
                int nReturn = Adapter.Fill(mo_rectsetAllTables);

                oTransaction.Commit();

                if (mo_rectsetAllTables != null && mo_rectsetAllTables.Tables.Count > 0 && mo_rectsetAllTables.Tables[0] != null)
                    dt_institutionalpayout = mo_rectsetAllTables.Tables[0];

                string lcExportFilename = Convert.ToString(olcOutfilecash.Value).Trim();
                int ln_Exportrownumber = int.TryParse(Convert.ToString(olnOutputRownumber.Value), out ln_Exportrownumber) ? ln_Exportrownumber : 0;
                string lcpayoutOutputfile = Convert.ToString(olcpayoutfilesection.Value).Trim();


                if (!string.IsNullOrWhiteSpace(lcExportFilename))
                {
                    ftpservertransfer.WebRequestput.Serverfiledownload("", lcExportFilename, "", bllBase.getDownloadPath() + lcExportFilename, objcls);
                    errormessage = objcls.gcErrormessage;

                    if (!string.IsNullOrWhiteSpace(errormessage) && errormessage.Substring(0, 2) == "SU")
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcpayoutOutputfile, "", bllBase.getDownloadPath() + lcpayoutOutputfile, objcls);
                        errormessage = objcls.gcErrormessage;
                        if (ErrorHelper.HasError(errormessage))
                            throw new Exception(errormessage);
                    }
                    else
                    {
                        objcls.gcErrormessage = bllBase.CS_NORECORD;
                        lcExportFilename = "";
                    }
                }
                errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);

                mResult = "SUCCESS: " + lcExportFilename + ", " + ln_Exportrownumber.ToString() + ", " + lcpayoutOutputfile;
            }

            catch (Exception mEx)
            {
                throw new Exception(mEx.Message);
            }

            finally
            {
                DBConnection.Kill(objcls);
                OraCmd = null;
                oTransaction = null;
            }

            return dt_institutionalpayout;
        }

        public DataTable insertInstitutionalpayout_old(string lcJustfilename, string lcoption, string lcInstitutionalFile, Model.InstitutionpayoutSC _InstitutionpayoutSC,
            Model.GetDirPath tcOutputlocation, out string mResult)
        {
            string lcCommand = string.Empty;
            mResult = string.Empty;
            string strError = string.Empty;
            string errormessage = string.Empty;
            string lcRefCursorName = string.Empty;
            OracleTransaction oTransaction = null;
            oTransaction = objcls.gcConn.BeginTransaction();
            DataTable dt_institutionalpayout = new DataTable();

            try
            {
                string lcOutputDonwload = string.Empty;

                string lcInputDirectory = tcOutputlocation.DirPath;
                lcOutputDonwload = bllBase.getDownloadPath();

                OracleCommand OraCmd = objcls.gcConn.CreateCommand();

                OracleParameter lcInstitutionalFile1Param = new OracleParameter("tcfilename", OracleDbType.Char);
                OracleParameter lcinFinancialparam = new OracleParameter("tcActivefinancialyear", OracleDbType.Char);
                OracleParameter lcintemfiledirectoryparm = new OracleParameter("tcfiledirectory", OracleDbType.Char);
                OracleParameter lcinfirmnumberParam = new OracleParameter("tcActivefirmnumber", OracleDbType.Char, 10);
                OracleParameter lcinresparam = new OracleParameter("tcsecuritiesexchange", OracleDbType.Char, 10);
                OracleParameter ldtransdateparm = new OracleParameter("ttransdate", OracleDbType.Date);
                OracleParameter lcinsecuritivouchparm = new OracleParameter("tcsecuritiesvoucher", OracleDbType.Char, 10);
                OracleParameter lninputnosecuritiparm = new OracleParameter("tnsecuritiesvoucherno", OracleDbType.Double);
                OracleParameter ldsecuritivouchdateparm = new OracleParameter("tdsecuritiesvoucherdate", OracleDbType.Date);
                OracleParameter lcinsecuritcashbiparm = new OracleParameter("tcsecuritiescashbank", OracleDbType.Char);
                OracleParameter lcinsecnarration1parm = new OracleParameter("tcsecnarration1", OracleDbType.Char);
                OracleParameter lcinsecnarration2parm = new OracleParameter("tcsecnarration2", OracleDbType.Char);
                OracleParameter lcinsecnarration3parm = new OracleParameter("tcsecnarration3", OracleDbType.Char);
                OracleParameter lcinsecnarration4parm = new OracleParameter("tcsecnarration4", OracleDbType.Char);
                OracleParameter lnpurpose = new OracleParameter("tnpurpose", OracleDbType.Int32);

                ftpservertransfer.WebRequestput.Serverfileupload("", lcOutputDonwload + lcInstitutionalFile, lcInstitutionalFile, objcls);

                errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                {
                    throw new Exception(errormessage);
                }
                //parameters

                OraCmd.Parameters.Clear();
                lcRefCursorName = "cur_output";
                lcCommand = "SP_INSTITUTIONALPAYOUT";
                OraCmd.CommandText = lcCommand;
                OraCmd.CommandType = System.Data.CommandType.StoredProcedure;
                OraCmd.Connection = objcls.gcConn;
                OraCmd.Transaction = oTransaction;

                OraCmd.Parameters.Add(lcInstitutionalFile1Param).Value = lcInstitutionalFile;
                OraCmd.Parameters.Add(lcinFinancialparam).Value = objcls.gcFinancialyear;
                OraCmd.Parameters.Add(lcintemfiledirectoryparm).Value = tcOutputlocation.DirPath;
                OraCmd.Parameters.Add(lcinfirmnumberParam).Value = objcls.gcFirmnumber;
                OraCmd.Parameters.Add(lcinresparam).Value = _InstitutionpayoutSC.cSecuritiesexchange;
                OraCmd.Parameters.Add(ldtransdateparm).Value = _InstitutionpayoutSC.dTransdate;
                OraCmd.Parameters.Add(lcinsecuritivouchparm).Value = _InstitutionpayoutSC.cSecuritiesvoucher;
                OraCmd.Parameters.Add(lninputnosecuritiparm).Value = _InstitutionpayoutSC.nSecuritiesvoucherno;
                OraCmd.Parameters.Add(ldsecuritivouchdateparm).Value = _InstitutionpayoutSC.dSecuritiesvoucherdate;
                OraCmd.Parameters.Add(lcinsecuritcashbiparm).Value = _InstitutionpayoutSC.cSecuritiescashbank;
                OraCmd.Parameters.Add(lcinsecnarration1parm).Value = _InstitutionpayoutSC.cSecNarration1;
                OraCmd.Parameters.Add(lcinsecnarration2parm).Value = _InstitutionpayoutSC.cSecNarration2;
                OraCmd.Parameters.Add(lcinsecnarration3parm).Value = _InstitutionpayoutSC.cSecNarration3;
                OraCmd.Parameters.Add(lcinsecnarration4parm).Value = _InstitutionpayoutSC.cSecNarration4;
                OraCmd.Parameters.Add(lnpurpose).Value = _InstitutionpayoutSC.npurpose;
                OracleParameter olcOutfilecash = new OracleParameter("tcexportfilename", OracleDbType.Char, 2000);
                olcOutfilecash.Direction = ParameterDirection.Output;
                OraCmd.Parameters.Add(olcOutfilecash);

                OracleParameter olnOutputRownumber = new OracleParameter("tnexportrownumber", OracleDbType.Int32, 2000);
                olnOutputRownumber.Direction = ParameterDirection.Output;
                OraCmd.Parameters.Add(olnOutputRownumber);

                OracleParameter olcpayoutfilesection = new OracleParameter("tcpayoutoutputfile", OracleDbType.Char, 2000);
                olcpayoutfilesection.Direction = ParameterDirection.Output;
                OraCmd.Parameters.Add(olcpayoutfilesection);

                string lcExportFilename = string.Empty;
                int ln_Exportrownumber = 0;
                string lcpayoutOutputfile = string.Empty;
                if (!string.IsNullOrWhiteSpace(lcRefCursorName))
                {
                    OracleParameter olcoutputcursor = new OracleParameter(lcRefCursorName, OracleDbType.RefCursor);
                    olcoutputcursor.Direction = ParameterDirection.Output;
                    OraCmd.Parameters.Add(olcoutputcursor);

                    DataSet mo_rectsetAllTables = new DataSet();
                    OracleDataAdapter Adapter = new OracleDataAdapter(OraCmd);
                    Adapter.Fill(mo_rectsetAllTables);

                    if (mo_rectsetAllTables != null && mo_rectsetAllTables.Tables.Count > 0 && mo_rectsetAllTables.Tables[0] != null)
                        dt_institutionalpayout = mo_rectsetAllTables.Tables[0];
                }
                else
                {
                    int nReturn = OraCmd.ExecuteNonQuery();
                }
                lcExportFilename = Convert.ToString(olcOutfilecash.Value).Trim();
                int.TryParse(Convert.ToString(olnOutputRownumber.Value), out ln_Exportrownumber);

                lcpayoutOutputfile = Convert.ToString(olcpayoutfilesection.Value).Trim();

                oTransaction.Commit();

                if (!string.IsNullOrWhiteSpace(lcExportFilename))
                {
                    ftpservertransfer.WebRequestput.Serverfiledownload("", lcExportFilename, "", bllBase.getDownloadPath() + lcExportFilename, objcls);
                    errormessage = objcls.gcErrormessage;
                    if (!string.IsNullOrWhiteSpace(errormessage) && errormessage.Substring(0, 2) == "SU")
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcpayoutOutputfile, "", bllBase.getDownloadPath() + lcpayoutOutputfile, objcls);
                        errormessage = objcls.gcErrormessage;
                        if (ErrorHelper.HasError(errormessage))
                            throw new Exception(errormessage);
                    }
                    else
                    {
                        objcls.gcErrormessage = bllBase.CS_NORECORD;
                        lcExportFilename = "";
                    }
                }
                errormessage = objcls.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);

                mResult = "SUCCESS: " + lcExportFilename + ", " + ln_Exportrownumber.ToString() + ", " + lcpayoutOutputfile;
            }

            catch (Exception mEx)
            {
                int iErrLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(mEx.StackTrace, ":line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(mEx.StackTrace, ":line").Index > 0)
                    {
                        int.TryParse(new string(mEx.StackTrace.Substring(mEx.StackTrace.IndexOf(":line", 0) + 6).TakeWhile(char.IsDigit).ToArray()), out iErrLine);
                    }
                }

                objcls.gcErrormessage = strError + mEx.Message + Environment.NewLine + "Method Name:" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line:" + iErrLine.ToString();
                objcls.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, mEx.StackTrace, "", objcls.gcErrormessage, objcls.gcFirmnumber, strError);

                if (oTransaction != null && oTransaction.Connection != null)
                {
                    oTransaction.Rollback();
                }
                throw new Exception(mEx.Message);
            }
            finally
            {
                DBConnection.Kill(objcls);

            }
            return dt_institutionalpayout;
        }



        #endregion ""INSTPAYOUT""
    }
}
