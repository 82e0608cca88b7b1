/*
 * Provides one user's data access for moving funds from an NBFC firm to its securities firm and
 * for reading securities balances back toward the NBFC. The constructor binds the user to an
 * Enterprise Library database and to a shared ldclasslibrary object, cLib, which carries the
 * Oracle connection, the data adapter and the last error message. GetNBFCtoSecuritydal validates a
 * cheque, runs a stored procedure inside a transaction and reads the posted transfers back.
 * InsertNBFCtoSecuritydal uploads an import file, runs a second procedure and downloads the two
 * files it produces. GetNBFCtoSecuritydal, lastchequeno and getSecuritytoNBFC always finish by
 * passing cLib to DBConnection.Kill, whatever the outcome.
 */
using System;
using System.IO;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using LdCDSLSL;
using Nbfccontrolsheet;  
using alderianbfc;
using EasyBase;
using ClassLibrary1;
  
using Ldcommon;
using Ldmasters;

namespace DAL
{
    public class dalNBFCtoSecurities
    {
        /// <summary>
        /// Database built from the current user; InsertNBFCtoSecuritydal fetches it again before
        /// using it.
        /// </summary>
        private Database gdatabase;
        /// <summary>
        /// Copy of cLib.gcErrormessage taken after each library call, so that the call's status can
        /// be tested before work continues.
        /// </summary>
        private string gcErrormessage;

        /// <summary>
        /// The user must be set first, because both DBHelper.GetDatabase and
        /// DBConnection.Initconnection read it, and cLib must exist before Initconnection is given
        /// it to fill.
        /// </summary>
        public dalNBFCtoSecurities(modUser vCurrUserObj)  
        {
            CurrUserObj = vCurrUserObj;
            cLib = new Ldcommon.ldclasslibrary();

            gdatabase = DBHelper.GetDatabase(CurrUserObj);
            string cerrormsg = DBConnection.Initconnection(CurrUserObj, cLib, "");
        }



        #region "Private Variables" 
        private modUser moCurrUserObj;
        /// <summary>
        /// Shared by every method: gcConn supplies the connection and transaction, moDataadapter is
        /// replaced for each query, and gcErrormessage reports library failures.
        /// </summary>
        private Ldcommon.ldclasslibrary cLib = null; 
        private modUser CurrUserObj
        {
            get { return moCurrUserObj; }
            set { moCurrUserObj = value; }
        }
        #endregion 


        #region "Function"

        /// <summary>
        /// Rejects a cheque already recorded for this firm, cash/bank and year, or a cheque outside
        /// every cheque book of that cash/bank. It then runs PR_INSERT_NBFC_TO_SECURITIES in a
        /// transaction and returns the joined transfer rows. The transaction is committed only when
        /// that read-back finds rows, and every failure is rethrown as a plain Exception carrying
        /// the message.
        /// </summary>
        public DataSet GetNBFCtoSecuritydal(ModNBFCtoSecurities nbfc)
        {

            DbCommand lDBCommand = null;
            String loSql = string.Empty;
            String lcSql = string.Empty;
            OracleTransaction Trans = null;

            DataSet lods = new DataSet();

            try
            {
                DataTable dt = new DataTable();

                // Only objCmd is enlisted in this transaction, through its Transaction property
                // below; the count and the read-back are built on the same connection without it.
                Trans = cLib.gcConn.BeginTransaction();
                OracleCommand objCmd = new OracleCommand();

                DataTable ldtResult = new DataTable();
                // Any row with the same firm, cash/bank id, cheque number and year makes the count
                // greater than zero and stops the save. BindByName is set because the parameters
                // are matched by name, not by position.
                lcSql = "select count(1) from firmdb.nbfc_fund_transfer where firm_number = :firm_number"
                        + " and nbfc_id = :nbfc_id and teller_no = :teller_no" +
                            " and FINANCIAL = :financial";

                OracleCommand countCmd = new OracleCommand(lcSql, cLib.gcConn);
                countCmd.BindByName = true;
                countCmd.Parameters.Add("firm_number", OracleDbType.Varchar2).Value = (object)this.CurrUserObj.FirmNumber ?? DBNull.Value;
                countCmd.Parameters.Add("nbfc_id", OracleDbType.Varchar2).Value = (object)nbfc.NBFCFundTrasnferCashBank ?? DBNull.Value;
                countCmd.Parameters.Add("teller_no", OracleDbType.Varchar2).Value = (object)nbfc.NBFCFundTrasnferChequeDD ?? DBNull.Value;
                // Only the first four characters of the financial year are compared, so "2023-24"
                // becomes "2023"; a value shorter than four characters throws
                // ArgumentOutOfRangeException.
                countCmd.Parameters.Add("financial", OracleDbType.Varchar2).Value = CurrUserObj.FinancialYear.Substring(0, 4);

                cLib.moDataadapter = new OracleDataAdapter(countCmd);
                cLib.moDataadapter.Fill(ldtResult);
                // A count query always returns exactly one row, so Rows[0][0] exists even when
                // nothing matches.
                int lnCount = Convert.ToInt32(ldtResult.Rows[0][0]);
                if (lnCount > 0)
                {
                    throw new Exception("Cheque No. Already Exists");
                }
                else
                {

                    Ldcommon.ldclasslibrary dbchequebook = new Ldcommon.ldclasslibrary();
                    // The library reports its status in cLib.gcErrormessage, and anything not
                    // starting with "OK" aborts; a message shorter than two characters makes
                    // Substring throw instead.
                    DataTable dtchequebook = dbchequebook.getChqbook(1, 1, nbfc.NBFCFundTrasnferCashBank, "", "", cLib);
                    gcErrormessage = cLib.gcErrormessage;
                    if (gcErrormessage.Substring(0, 2) != "OK")
                    {
                        throw new Exception(gcErrormessage);
                    }

                    // Row 0 of these setup parameters later supplies the AMOUNT argument, so an
                    // empty setup table throws at that point.
                    DataTable dtSetup = new dalLDClassLibrary(CurrUserObj).getsetupparameters(1, 1);

                    // A null cheque converts to 0 and skips the range check; text that is not
                    // numeric throws FormatException.
                    int chequeNo = Convert.ToInt32(nbfc.NBFCFundTrasnferChequeDD);
                    if (chequeNo != 0)
                    {
                        bool lOutofrange = false;
                        // A cheque passes if any single book for this cash/bank contains it; break
                        // stops later books from setting the flag again. Example: books 1–50 and
                        // 101–150 with cheque 120 set the flag to true, then false, and the cheque
                        // is accepted. If no book matches the code, the flag stays false.
                        for (int i = 0; i < dtchequebook.Rows.Count; i++)
                        {
                            if (dtchequebook.Rows[i]["CASHBANK_CODE"].ToString() == nbfc.NBFCFundTrasnferCashBank)
                            {
                                if (chequeNo < Convert.ToInt32(dtchequebook.Rows[i]["START_CHEQUE_NO"])
                                    || chequeNo > Convert.ToInt32(dtchequebook.Rows[i]["END_CHEQUE_NO"]))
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
                            throw new Exception("Enter Valid Cheque No.");
                    }

                    // The procedure runs inside Trans, so its changes are committed only at the
                    // Commit further down; an exception thrown before then skips that Commit.
                    objCmd.CommandText = "PR_INSERT_NBFC_TO_SECURITIES";
                    objCmd.CommandType = CommandType.StoredProcedure;
                    objCmd.Transaction = Trans;
                    objCmd.Connection = cLib.gcConn;

                    OracleParameter firmNumber = new OracleParameter("FIRM_NUMBER", OracleDbType.Char);
                    OracleParameter financialYear = new OracleParameter("FINANCIAL_YEAR", OracleDbType.Char);
                    OracleParameter transferDate = new OracleParameter("DTCANCELDATE", OracleDbType.Date);
                    OracleParameter financialUpto = new OracleParameter("DTFINANCIALUPTO", OracleDbType.Date);
                    OracleParameter securityFirmNumber = new OracleParameter("SECURITIES_FIRM_NUMBER", OracleDbType.Char);
                    OracleParameter nbfcNetworth = new OracleParameter("NBFC_NETWORTH", OracleDbType.NChar);
                    OracleParameter cLimit = new OracleParameter("CLLIMIT", OracleDbType.NChar);
                    OracleParameter includeFuture = new OracleParameter("INCLUDE_FUTURE", OracleDbType.NChar);
                    OracleParameter fundtransfer = new OracleParameter("NBFC_FUND_TRANSFER", OracleDbType.Char);
                    OracleParameter amount = new OracleParameter("AMOUNT", OracleDbType.NChar);
                    OracleParameter nbfcfundtransfer = new OracleParameter("NBFC_FUND_TRANSFER_POA_BANK_CODE", OracleDbType.Char);
                    OracleParameter exchangeBalance = new OracleParameter("EXCHANGE_BALANCE", OracleDbType.NChar);
                    OracleParameter exchange = new OracleParameter("NBFC_FUND_TRANSFER_EXCHANGE", OracleDbType.Char);
                    OracleParameter marginaccount = new OracleParameter("INCMARGIN_ACCOUNT", OracleDbType.NChar);

                    objCmd.Parameters.Add(firmNumber).Value = CurrUserObj.FirmNumber;
                    objCmd.Parameters.Add(financialYear).Value = CurrUserObj.FinancialYear;
                    // Each date is formatted with ldclass.SQL_DATE_FORMAT and then parsed back by
                    // Convert.ToDateTime using the current culture, so that format must be one the
                    // culture can read.
                    objCmd.Parameters.Add(transferDate).Value = Convert.ToDateTime(nbfc.TransactionDate.ToString(ldclass.SQL_DATE_FORMAT));
                    objCmd.Parameters.Add(financialUpto).Value = Convert.ToDateTime(nbfc.FinancialUpto.ToString(ldclass.SQL_DATE_FORMAT));
                    objCmd.Parameters.Add(securityFirmNumber).Value = nbfc.SecurityFirmNumber;
                    objCmd.Parameters.Add(nbfcNetworth).Value = Convert.ToInt64(nbfc.NBFCNetworth);
                    objCmd.Parameters.Add(cLimit).Value = Convert.ToDouble(nbfc.CLLimit);
                    objCmd.Parameters.Add(includeFuture).Value = Convert.ToInt32(nbfc.IncludeFutureAndOption);
                    objCmd.Parameters.Add(fundtransfer).Value = nbfc.NBFCFundTrasnferFundTranfer;
                    // Reads a setup column rather than a value from nbfc; Convert.ToInt64 throws
                    // if the cell is DBNull.
                    objCmd.Parameters.Add(amount).Value = Convert.ToInt64(dtSetup.Rows[0]["margin_interest_notbeparticular"]);  
                    objCmd.Parameters.Add(nbfcfundtransfer).Value = nbfc.NBFCFundTrasnferPOABankCode;
                    objCmd.Parameters.Add(exchangeBalance).Value = Convert.ToInt32(nbfc.NBFCFundTrasnferExchangeBalance);
                    objCmd.Parameters.Add(exchange).Value = nbfc.NBFCFundTrasnferExchange;
                    objCmd.Parameters.Add(marginaccount).Value = Convert.ToInt32(nbfc.IncludeMarginAccount);

                    objCmd.ExecuteNonQuery();

                    lcSql = string.Empty;



                    // Reads the transfers back and keeps only rows that are approved (a null appr
                    // counts as approved), unlocked, unfrozen, not deleted, of NFT_TYPE 0, for the
                    // user's firm and financial year. The ROW_NUMBER subquery keeps one v_cb_own
                    // row per id, so the left join cannot multiply rows. NFIN_ENTRY_UPTO is a
                    // fixed literal, not a column.
                    lcSql = "select firm.firm_number \"CA_FIRM_NUMBER\",trail.teller_no \"CA_CHEQUEDD_NO\",trail.series_code \"CA_SERIES_CODE\",";
                    lcSql += " trail.exchange_code \"CA_EXCHANGE_CODE\", trail.bank_code \"CA_BANK_CODE\",coown.exchange_code \"CB_EXCHANGE_CODE\",";
                    lcSql += " coown.series \"CB_SERIES_CODE\", tsec.bankcha \"CA_NBFCDP_ID\",";
                    lcSql += " tsec.id \"NFIN_ID\", tsec.transdate \"NFIN_ENTRY_DATE\", '01-04-2019' \"NFIN_ENTRY_UPTO\", firm1.NUMBER \"NFIN_FIRM_NUMBER\",";
                    // The date format is pasted into the SQL text, while firm and year are bound
                    // as parameters further down.
                    lcSql += " to_char(header.voucher_date,'" + ldclass.SQL_DATE_FORMAT +"') \"CA_VOUCHER_DATE\"";
                    lcSql += "  from FIRM.VNBFCRECOMMENDEDBYSEBItoSECUR tsec";
                    lcSql += "  inner join ld.firm on NUMBER = tsec.nbfc_firm_number";
                    lcSql += "  left outer join cashbankmaster.mst_secondarycompany apbcompany on SAPB = apbcompany.COMCODE";
                    lcSql += "  left outer join cashbankmaster.mst_secondarycompany secuapbcompany on SECUAPB = secuapbcompany.COMCODE";
                    lcSql += "  left join ( select * from (";
                    lcSql += " select ROW_NUMBER() OVER (PARTITION BY id ORDER BY id) r, comown.* from firm.v_cb_own comown)";
                    lcSql += " where r=1) coown  ON tsec.cbid = coown.id";
                    lcSql += " join firm.v_cb_trail trail on trail.firm_number = tsec.nbfc_firm_number and trail.autojv_id = tsec.autojv";
                    lcSql += " join nbfccontrolsheet.firm_sec firm1 on firm1.FIRM_NUMBER = tsec.firm_number";
                    lcSql += " join firm.v_nbfc_fund_transfer secu on secu.NFT_ID = tsec.nftid";
                    lcSql += " join firm.v_voucher_header header on header.ID = secu.nft_sec_voucher_to_voucher_id";
                    lcSql += " join firm.sec firm on tsec.firm_number = firm.number";
                    lcSql += " join firm.series_bal fsers on firm.series_id = fsers.id and fsers.bal_type = 0";
                    lcSql += " join ld.users usr on usr.user_code = tsec.userappr";
                    lcSql += " join firm.v_users_all fu on fu.ID = usr.priv_user_code";
                    lcSql += " join firm.users_all aluser on aluser.id = fu.prof_id";
                    lcSql += " where 1=1";
                    lcSql += " and nvl(tsec.appr,1) = 1";
                    lcSql += " and nvl(tsec.islock,0) = 0 and NVL(tsec.ISFREEZE,0) = 0";
                    lcSql += " and secu.NFT_TYPE = 0";
                    lcSql += " and nvl(tsec.DELFLAG,0) = 0";
                    lcSql += " and fsers.fy = :fy ";
                    lcSql += "and nvl(trail.delflag,0)=0 and nvl(trail.AUTOJV_ID,0)<>0 ";
                    lcSql += "and firm.user_appr is not null ";
                    lcSql += "and firm1.firm_number = :firm_number";

                    DataTable dt1 = new DataTable();
                    OracleCommand queryCmd = new OracleCommand(lcSql, cLib.gcConn);
                    queryCmd.BindByName = true;
                    queryCmd.Parameters.Add("firm_number", OracleDbType.Varchar2).Value = (object)CurrUserObj.FirmNumber ?? DBNull.Value;
                    queryCmd.Parameters.Add("fy", OracleDbType.Varchar2).Value = CurrUserObj.FinancialYear.Substring(0, 4);
                    cLib.moDataadapter = new OracleDataAdapter(queryCmd);
                    // This re-reads the message left by the last cheque-book call; creating the
                    // adapter does not update it.
                    gcErrormessage = cLib.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);

                    cLib.moDataadapter.Fill(dt1);
                    lods.Tables.Add(dt1);
                    // An empty result throws before Commit, so the procedure's changes are not
                    // committed.
                    if (lods.Tables[0].Rows.Count == 0)
                    {
                        throw new Exception("No Records Found");
                    }

                    // Commit, dispose and close happen only on this success path.
                    Trans.Commit();
                    objCmd.Dispose();
                    cLib.gcConn.Close();
                    lcSql = string.Empty;

                    return lods;
                }

                
            }
            catch (Exception ex)
            {
                // Rewrapping keeps only the message; the original exception type and stack trace
                // are lost to callers.
                throw new Exception(ex.Message);
            }
            finally
            {
                lcSql = string.Empty;

                // Clearing lods here does not affect the caller, because the return value was
                // already evaluated before finally runs.
                lods = null;

                if (lDBCommand != null)
                    lDBCommand.Dispose();

                DBConnection.Kill(cLib);

            }
        }

        public string DirPath()
        {

            return "getdirpath";

        }

        /// <summary>
        /// Takes the first cell of the first row; an empty table throws, and a DBNull cell becomes
        /// an empty string.
        /// </summary>
        private GetDirPath setDirpath(DataTable dtDirpath)
        {
            GetDirPath loGetDirPath;
            loGetDirPath = new GetDirPath();
            loGetDirPath.DirPath = dtDirpath.Rows[0][0].ToString();
            return loGetDirPath;
        }

        /// <summary>
        /// Errors are reported through the returned string rather than thrown, so callers must
        /// inspect the text. On success it returns a fixed prefix with no voucher number. The
        /// icfiledirectory argument is always replaced by tcOutputlocation.DirPath, so a null
        /// tcOutputlocation ends up as the returned message.
        /// </summary>
        public string InsertNBFCtoSecuritydal(string icimportfile, string icnbfcfile, string icsecuritiesfile, string icfiledirectory, string icnbfcvoucherseries, string icnbfcexchange, double innbfcvoucherno, DateTime idnbfcvoucherdate,
                                             string icnbfccashbank, string icnbfcchequenumber, string icnbfcnarrationline1, string icnbfcnarrationline2, string icnbfcnarrationline3, string icnbfcnarrationline4, string icsecuritiesfirmnumber,
                                             string icsecuritiesvoucherseries, string icsecuritiesexchange, double insecuritiesvoucherno, DateTime idsecuritiesvoucherdate, string icsecuritiescashbank,
                                             string icsecuritiesnarrationline1, string icsecuritiesnarrationline2, string icsecuritiesnarrationline3, string icsecuritiesnarrationline4, string icexportbankformat, string icnbfcshortcode, string icnbfcbankaccountnumber, string icnbfcbankbranch,
                                             string icsecuritiesbankaccountnumber, String icnbfctransfer, Int64 NNbfcBreakupValue, int tnPurpose, int tnautomarkbankreco, GetDirPath tcOutputlocation)
        {

            string returnstring = string.Empty;
            DbCommand ldbCommand = null;
            try
            {
                icfiledirectory = tcOutputlocation.DirPath;
                new dalLDClassLibrary(CurrUserObj).Serverfileupload(icimportfile);

                string Fs;
                // The procedure receives only the file name, because the upload above already
                // placed the file on the server.
                Fs = Path.GetFileName(icimportfile);

                gdatabase = DBHelper.GetDatabase(CurrUserObj);
                ldbCommand = gdatabase.GetStoredProcCommand("PR_DOWNLOAD_NBFC_SEC");
                gdatabase.AddInParameter(ldbCommand, "FIRMNUMBER", DbType.String, CurrUserObj.FirmNumber);
                gdatabase.AddInParameter(ldbCommand, "FINANCIALYEAR", DbType.String, CurrUserObj.FinancialYear);
                gdatabase.AddInParameter(ldbCommand, "filename", DbType.String, Fs);
                gdatabase.AddInParameter(ldbCommand, "netfileimport", DbType.String, icnbfcfile);
                gdatabase.AddInParameter(ldbCommand, "securitynetfileimport", DbType.String, icsecuritiesfile);
                gdatabase.AddInParameter(ldbCommand, "filedirectory", DbType.String, icfiledirectory);
                gdatabase.AddInParameter(ldbCommand, "neterdirvoucherseries", DbType.String, icnbfcvoucherseries);
                gdatabase.AddInParameter(ldbCommand, "neterdirexchange", DbType.String, icnbfcexchange);
                gdatabase.AddInParameter(ldbCommand, "neterdirvoucherno", DbType.Double, innbfcvoucherno);
                // Same format-then-parse round trip as in GetNBFCtoSecuritydal, so the culture
                // must read ldclass.SQL_DATE_FORMAT.
                gdatabase.AddInParameter(ldbCommand, "neterdirvoucherdate", DbType.Date, Convert.ToDateTime(idnbfcvoucherdate.ToString(ldclass.SQL_DATE_FORMAT)));
                gdatabase.AddInParameter(ldbCommand, "neterdircashbank", DbType.String, icnbfccashbank);
                gdatabase.AddInParameter(ldbCommand, "neterdirchequenumber", DbType.String, icnbfcchequenumber);
                gdatabase.AddInParameter(ldbCommand, "neterdirnarrationline1", DbType.String, icnbfcnarrationline1);
                gdatabase.AddInParameter(ldbCommand, "neterdirnarrationline2", DbType.String, icnbfcnarrationline2);
                gdatabase.AddInParameter(ldbCommand, "neterdirnarrationline3", DbType.String, icnbfcnarrationline3);
                gdatabase.AddInParameter(ldbCommand, "neterdirnarrationline4", DbType.String, icnbfcnarrationline4);
                gdatabase.AddInParameter(ldbCommand, "secuofcfirmnumber", DbType.String, icsecuritiesfirmnumber);
                gdatabase.AddInParameter(ldbCommand, "secuofcvoucherseries", DbType.String, icsecuritiesvoucherseries);
                gdatabase.AddInParameter(ldbCommand, "secuofcexchange", DbType.String, icsecuritiesexchange);
                gdatabase.AddInParameter(ldbCommand, "secuofcvoucherno", DbType.Double, insecuritiesvoucherno);
                gdatabase.AddInParameter(ldbCommand, "secuofcvoucherdate", DbType.Date, Convert.ToDateTime(idsecuritiesvoucherdate.ToString(ldclass.SQL_DATE_FORMAT)));
                gdatabase.AddInParameter(ldbCommand, "secuofccashbank", DbType.String, icsecuritiescashbank);
                gdatabase.AddInParameter(ldbCommand, "secuofcnarrationline1", DbType.String, icsecuritiesnarrationline1);
                gdatabase.AddInParameter(ldbCommand, "secuofcnarrationline2", DbType.String, icsecuritiesnarrationline2);
                gdatabase.AddInParameter(ldbCommand, "secuofcnarrationline3", DbType.String, icsecuritiesnarrationline3);
                gdatabase.AddInParameter(ldbCommand, "secuofcnarrationline4", DbType.String, icsecuritiesnarrationline4);
                gdatabase.AddInParameter(ldbCommand, "exportbankformat", DbType.String, icexportbankformat);
                gdatabase.AddInParameter(ldbCommand, "neterdirshortcode", DbType.String, icnbfcshortcode);
                gdatabase.AddInParameter(ldbCommand, "neterdirbankaccountnumber", DbType.String, icnbfcbankaccountnumber);
                gdatabase.AddInParameter(ldbCommand, "neterdirbankbranch", DbType.String, icnbfcbankbranch);
                gdatabase.AddInParameter(ldbCommand, "secuntfirmbankaccountnumber", DbType.String, icsecuritiesbankaccountnumber);
                gdatabase.AddInParameter(ldbCommand, "di_nbfctransfer", DbType.String, icnbfctransfer);
                gdatabase.AddInParameter(ldbCommand, "tnPurpose", DbType.Int16, tnPurpose);
                gdatabase.AddInParameter(ldbCommand, "tnAutomarkbankreco", DbType.Int16, tnautomarkbankreco);
                int intResult = gdatabase.ExecuteNonQuery(ldbCommand);

                string DownloadPath = string.Empty;
                DownloadPath = bllBase.getDownloadPath();

                // The local target is the download path joined to the file name with no separator,
                // so getDownloadPath must end with one. The second download runs only if
                // cLib.gcErrormessage shows no error after the first.
                new dalLDClassLibrary(CurrUserObj).DowenloadDataServer(icnbfcfile, DownloadPath + icnbfcfile);

                gcErrormessage = cLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                new dalLDClassLibrary(CurrUserObj).DowenloadDataServer(icsecuritiesfile, DownloadPath + icsecuritiesfile);

                gcErrormessage = cLib.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                returnstring = "New NBFC to Security Voucher No. ";
            }
            catch (Exception ex)
            {
                // The catch returns the message as the result, and finally still disposes the
                // command; unlike the other methods, this one does not call DBConnection.Kill.
                return returnstring = ex.Message;
            }
            finally
            {
                if (ldbCommand != null)
                    ldbCommand.Dispose();
            }

            return returnstring;
        }

        /// <summary>
        /// Delegates to fundssecurities.lastchequeno on the shared cLib and turns an empty result
        /// into "0"; a null result is returned unchanged.
        /// </summary>
        public string lastchequeno(string tcAccounttype, string tcCashbankcode, string tcSeriescode, int tnVoucherno)
        {

            // Without a catch, exceptions keep their original type, and finally still calls Kill.
            try
            {
                string gotDataDe = "";
                fundssecuritiesflush.fundssecurities objCDSL = new fundssecuritiesflush.fundssecurities();
                gotDataDe = objCDSL.lastchequeno(tcAccounttype, tcCashbankcode, tcSeriescode, tnVoucherno, cLib);

                gcErrormessage = cLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                if (gotDataDe == "")
                {
                    gotDataDe = "0";
                }

                return gotDataDe;
            }
            finally
            {
                DBConnection.Kill(cLib);
            }

        }

        /// <summary>
        /// Builds an SQL filter fragment and hands it to Nbfc.SecuritiestoNbfc. For example,
        /// IncludeFutureAndOption 0 and ExchangeBalance 1 with firm F1, exchange NSE and security
        /// firm S1 give "and NVL(dmat.TRANS_SUBTYPE,0)&lt;&gt;15  and firm.firm_number = 'F1' and
        /// firm.exchange_code = 'NSE' and firm.firm_number = 'S1' ".
        /// </summary>
        public DataTable getSecuritytoNBFC(ModNBFCtoSecurities nbfc)
        {

            try
            {

                DataTable dtToProcess = new DataTable();
                string lcSql = string.Empty;
                // Any value other than exactly 1 adds the exclusion of transaction subtype 15.
                if (nbfc.IncludeFutureAndOption != 1)
                {
                    lcSql = "and NVL(dmat.TRANS_SUBTYPE,0)<>15 ";
                }
                else
                {
                    lcSql = string.Empty;
                }

                if (nbfc.NBFCFundTrasnferExchangeBalance == 1)
                {
                    // The values are written into the SQL as quoted literals, not bound, so each
                    // one passes through EscapeSql first.
                    lcSql = lcSql + " and firm.firm_number = '" + EscapeSql(CurrUserObj.FirmNumber)
                            + "' and firm.exchange_code = '" + EscapeSql(nbfc.NBFCFundTrasnferExchange) + "' and firm.firm_number = '" +
                                EscapeSql(nbfc.SecurityFirmNumber) + "' ";
                }
                else
                {
                    lcSql = lcSql + " and firm.firm_number = '" + EscapeSql(CurrUserObj.FirmNumber) + "' and firm.firm_number = '" +
                           EscapeSql(nbfc.SecurityFirmNumber) + "' ";
                }

                Nbfccontrolsheet.Nbfc objToProcess = new Nbfccontrolsheet.Nbfc();
                // IgnorePaisa is converted to int before it is passed; a value that cannot be
                // converted throws here.
                dtToProcess = objToProcess.SecuritiestoNbfc(nbfc.SecurityFirmNumber, cLib, nbfc.NBFCFundTrasnferPOABankCode, lcSql, nbfc.FinancialUpto,
                                                              Convert.ToInt32(nbfc.IgnorePaisa));

                

                // The library reports failure only through cLib.gcErrormessage, so that message is
                // checked before the table is returned.
                gcErrormessage = cLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return dtToProcess;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(cLib);
            }
        }

        /// <summary>
        /// Doubles each single quote so that a value stays inside its literal, e.g. O'Neil becomes
        /// O''Neil. Null stays null and is concatenated as an empty string, giving ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
