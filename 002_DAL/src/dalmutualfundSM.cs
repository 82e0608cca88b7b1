/*
 * Implements the fund, export, register, ranking and trade-code operations behind several screens.
 * The constructor sets the user, fetches the Database used by the SQL and stored-procedure
 * methods, and builds the ldclasslibrary gcCommon, which goes to Initconnection and then to each
 * helper library call. Most methods call one helper with gcCommon, check gcCommon.gcErrormessage
 * and pass gcCommon to DBConnection.Kill in a finally block. physicalflag and setMWPLRisk also
 * move files through ftpservertransfer.WebRequestput, uploading inputs from the download path and
 * fetching named result files back. updateTCSTrade runs a stored procedure and a query inside one
 * transaction on gcCommon.gcConn.
 */
namespace DAL
{
	using System;
	using System.Data;
	using System.Data.Common;
	using System.IO;
    using Model;
	using Microsoft.VisualBasic;
	using Microsoft.Practices.EnterpriseLibrary.Data;
    using System.Data.OleDb;
    using Oracle.ManagedDataAccess.Client;

    /// <summary>
    /// Data-access class for the fund, IPO, bank export, register and trade-code screens. Helper
    /// libraries report errors through gcCommon.gcErrormessage rather than by throwing. Methods
    /// that check it turn a message accepted by ErrorHelper.HasError into an Exception carrying
    /// that text. In getpaymentrecpt, setMWPLRisk and getexportupfront, an exception raised while
    /// gcErrormessage holds no such message is not rethrown, and the method returns its current
    /// result, often the empty table created at the start.
    /// </summary>
    public partial class dalmutualfundSM : DalDispose
    {


        /// <summary>
        /// Set in the constructor; physicalflag and setMWPLRisk fetch it again from DBHelper before
        /// use.
        /// </summary>
        private Database gcDB;
        private Model.modUser _CurrUserObj;
        private string LcErrorMessage;
        /// <summary>
        /// Shared helper: connected by Initconnection in the constructor, handed to each helper
        /// call, read for gcErrormessage, and passed to DBConnection.Kill by most methods when they
        /// finish.
        /// </summary>
        Ldcommon.ldclasslibrary gcCommon = null;
        public dalmutualfundSM(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            gcDB = DBHelper.GetDatabase(CurrUserObj);
            gcCommon = new Ldcommon.ldclasslibrary();
            // CurrUserObj must be set before this line and before GetDatabase, since both read it.
            // The string Initconnection returns is not checked here.
            DBConnection.Initconnection(CurrUserObj, gcCommon, "");
        }


		//----------------- For User information  here --------------------
		private Model.modUser CurrUserObj
		{
			get { return _CurrUserObj; }
			set { _CurrUserObj = value; }
		}

        //----------------- Functions Starts Here--------------------

        /// <summary>
        /// Database directory path setting here
        /// </summary>
        /// <returns> Directory Path</returns>

        public string DirPath()
        {
            // Returns a fixed key string; nothing is read from the database.
            return "DIRECTORYPATH";
        }

        /// <summary>
        /// Database directory path setting here
        /// </summary>
        /// <returns> Directory Path</returns>
        /// 
        private GetDirPath GetDirPath(System.Data.DataTable mdt)
        {
            // Takes the first cell of the first row, so an empty table makes Rows[0] throw; a
            // DBNull cell gives an empty string.
            GetDirPath lomodsms = new GetDirPath
            {
                DirPath = mdt.Rows[0][0].ToString()
            };
            return lomodsms;
        }

        /// <summary>
        /// Get the MFs scripname and Amc company details
        /// </summary>
        /// <param name="vmutualfsm"></param>
        /// <returns></returns>
        public System.Data.DataSet getMFscripexchange(Model.modmutualfundSM vmutualfsm)
        {

            System.Data.DataSet dsReport = new System.Data.DataSet();
            DbCommand gcDbCommand = null;
            string lcSql = string.Empty;
            try
            {
                string lcFormcaption = "SMSCRIPIMPORT";
                // History is recorded inside the try, and the method has no catch, so exceptions
                // from the history call and from the query both reach the caller.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("PROC", lcFormcaption, 2695, "BOJ", "", "", 0, true, 1);

                lcSql = "SELECT DATE_TODATE, I_QTY ,clienttable.startqty ,C_CATEGORY ,C_ISIN,  i_tag, C_SEGMENTTAG, c_bkflag, c_phyflag,c_dplocation, c_offmarket  ,C_SERIES, NVL(N_ARATE,0) N_ARATE, I_EXCHRATE , c_purstk,scripmasterbovertable.*,C_SECTYPE,C_SECTIONTAG ";
                // The inline subquery sums per stock code, over BS pages: pledged quantity where
                // c_dpreleaseflag is C, unpledged quantity where it is D, and credit-row holdings
                // signed by c_dftflag (G adds, D subtracts), each NVL-guarded to 0. DECODE yields
                // null for other flags and SUM skips nulls. Example: pledged 100 on C, unpledged
                // 50 on D and holding 20 credit with G gives 170; the same holding with D gives
                // 130.
                lcSql = lcSql + "FROM  SCRIPMASTERBOVERTABLE  LEFT OUTER JOIN  ( SELECT  (NVL ( SUM (i_pledgedqty * DECODE (  c_dpreleaseflag, 'C', 1)), 0  ) + NVL   (SUM (i_unpledgedqty * DECODE (c_dpreleaseflag, 'D', 1)), 0 ) + NVL (SUM (i_holdingqty* DECODE (t.c_dftflag, 'G', 1, 'D', -1) * DECODE (t.c_drcrflag, 'C', 1)), 0  ))  STARTQTY, C_STKCODE  ";
                lcSql = lcSql + "FROM svwclientsumnpos  t WHERE c_typeofpage = 'BS' ";
                lcSql = lcSql + "GROUP BY C_STKCODE)clienttable ON  SCRIPMASTERBOVERTABLE.C_STKCODE=CLIENTTABLE.C_STKCODE ";
                // Only master rows with MATCHRULE 1, c_signal T and stock type MF are returned; a
                // stock with no client rows still appears, with a null STARTQTY, because of the
                // left outer join.
                lcSql = lcSql + "WHERE   MATCHRULE = 1 AND c_signal = 'T' AND scripmasterbovertable.c_stktype = 'MF' ";

                gcDbCommand = gcDB.GetSqlStringCommand(lcSql);
                dsReport = gcDB.ExecuteDataSet(gcDbCommand);

            }
            finally
            {
                // No DBConnection.Kill in this method: the query runs on gcDB, not on gcCommon.
                if (gcDbCommand != null)
                {
                    gcDbCommand.Dispose();
                    gcDbCommand = null;
                }
            }
            return dsReport;

        } // end of getMFscripexchange

        /// <summary>
        /// Get the ipo file format and export the file
        /// </summary>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <returns></returns>
        public System.Data.DataTable ipofileexp(DateTime tdStartdate, DateTime tdEnddate)
        {

            System.Data.DataTable dt = new System.Data.DataTable();
            // Dravano is created before the try, so the finally can dispose it even when the
            // history call or the export throws.
            Prisavex.Dravano exportdetail = new Prisavex.Dravano();
            try
            {
                string lcFormcaption = "EXPMFIPOFILE";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("BSE", lcFormcaption, 1403, "BOJ", "", "", 0, true, 1);
                dt = exportdetail.ipofileexp(tdStartdate, tdEnddate, gcCommon);
                LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
            }
            catch (Exception Ex)
            {
                // Any exception lands here, including one thrown by the check just above; a
                // message HasError accepts wins over the original exception, otherwise the bare
                // throw keeps the original stack trace.
                LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
                throw;
            }
            finally
            {
                // Kill runs before Dravano is disposed, on every exit path.
                DBConnection.Kill(gcCommon);
                exportdetail.Dispose();
                exportdetail = null;
            }
            return dt;
        } // end of ipofileexp

        /// <summary>
        /// Get the amc wise payment receipt details
        /// </summary>
        /// <param name="tcClientcode"></param>
        /// <param name="tdEnddate"></param>
        /// <returns></returns>
        public System.Data.DataTable getpaymentrecpt(string tcClientcode,DateTime tdEnddate)
        {
            // The only work inside the try is the OptionHistory call and the error check, so every
            // path that returns hands back the empty table created here.
            System.Data.DataTable ldt = new System.Data.DataTable();
            string lcFormcaption = "";
            try
            {
                try
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("MFPY", "EXPMFPAYMENTRECEIPT", 2738, "BOJ", "", "", 0, true, 1);  
                    LcErrorMessage = gcCommon.gcErrormessage;
                    if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
                }
                catch (Exception Ex)
                {
                    LcErrorMessage = gcCommon.gcErrormessage;
                    if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
                    return ldt;
                }
            }
            finally
            {
                // Kill runs on every exit, including the early return from the inner catch.
                DBConnection.Kill(gcCommon);
             }
            return ldt;
        } // end of getpaymentrecpt

        /// <summary>
        /// it is used to Export the physical flag details to RTA site and download the reply file
        /// </summary>
        /// <param name="tcFilename">file name as string</param>
        /// <param name="tcMainFilename"></param>
        /// <returns></returns>
        public System.Data.DataTable physicalflag(string tcFilename,string tcMainFilename)
        {
            System.Data.DataTable ldt = new System.Data.DataTable();
            DbCommand lcDbCommand = null;
            string lcSql = string.Empty;
            // The Database is fetched again for this call and replaces the one set in the
            // constructor.
            gcDB = DBHelper.GetDatabase(CurrUserObj);
            OracleTransaction oTransaction = null;
            try
            {
                try
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("PROC", "EXPMFPAYMENTRECEIPT", 32740, "BOJ", "", "", 0, true, 1);

                    string lcFile;
                    // The local file is the download path plus tcFilename by plain concatenation;
                    // it is uploaded under the bare name, and the same bare name is sent as
                    // as_filename below.
                    lcFile = bllBase.getDownloadPath() + tcFilename;
                    ftpservertransfer.WebRequestput.Serverfileupload("", lcFile, tcFilename, gcCommon);

                    // SP_MFDPRES_INSERT takes firm and year from CurrUserObj and the file name,
                    // and returns two text outputs plus a ref cursor named pout_cur.
                    lcDbCommand = gcDB.GetStoredProcCommand("SP_MFDPRES_INSERT");
                    string aa = "pout_cur";
                    gcDB.AddInParameter(lcDbCommand, "pc_firmno", DbType.String, CurrUserObj.FirmNumber);
                    gcDB.AddInParameter(lcDbCommand, "pc_finyear", DbType.String, CurrUserObj.FinancialYear);
                    gcDB.AddInParameter(lcDbCommand, "as_filename", DbType.String, tcFilename);
                    gcDB.AddOutParameter(lcDbCommand, "pc_errorcode", DbType.AnsiString, 2000);
                    gcDB.AddOutParameter(lcDbCommand, "pc_errortext", DbType.AnsiString, 2000);
                    // DbType has no ref-cursor value, so the cursor parameter is added through a
                    // cast to OracleCommand; the cast requires gcDB to produce Oracle commands,
                    // and throws InvalidCastException otherwise.
                    OracleParameter oparam1 = ((OracleCommand)lcDbCommand).Parameters.Add(aa, OracleDbType.RefCursor, ParameterDirection.Output);

                    var dslist = gcDB.ExecuteDataSet(lcDbCommand);
                    // The cursor arrives as the first table of the DataSet; if none comes back,
                    // the empty table from the start is kept.
                    if (dslist != null && dslist.Tables.Count > 0 && dslist.Tables[0] != null) ldt = dslist.Tables[0];

                    // Convert.ToString turns a DBNull output into an empty string, so an absent
                    // code or text reads as blank below.
                    string lcErrorCode = Convert.ToString(gcDB.GetParameterValue(lcDbCommand, "pc_errorcode"));
                    string lcErrorText = Convert.ToString(gcDB.GetParameterValue(lcDbCommand, "pc_errortext"));

                    // A non-blank pc_errorcode is used as the name of a file to fetch into the
                    // download folder. Only when that fetch leaves a message starting with ER is
                    // pc_errortext fetched too, and a message HasError accepts is thrown;
                    // otherwise the code is cleared and the cursor table returned.
                    if (!string.IsNullOrWhiteSpace(lcErrorCode))
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcErrorCode, "", bllBase.getDownloadPath() + lcErrorCode, gcCommon);
                        LcErrorMessage = gcCommon.gcErrormessage;
                        if (!string.IsNullOrWhiteSpace(LcErrorMessage) && LcErrorMessage.Substring(0, 2) == "ER")
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcErrorText, "", bllBase.getDownloadPath() + lcErrorText, gcCommon);
                            LcErrorMessage = LcErrorMessage = gcCommon.gcErrormessage;
                            if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
                        }
                        else
                            lcErrorCode = "";
                    }
                    // Returned from inside the try, so the finally still passes gcCommon to Kill.
                    return ldt;
                }
                catch (Exception Ex)
                {
                    // Always rethrows: with the helper's message when HasError accepts it, else
                    // the original exception.
                    LcErrorMessage = gcCommon.gcErrormessage;
                    if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
                    throw;
                }
            }
            finally
            {
                DBConnection.Kill(gcCommon);
            }
        }

        /// <summary>
        /// it is used to upload the client confirmation and transaction files and download the result file
        /// </summary>
        /// <param name="dtStartTime"> first time</param>
        /// <param name="CCFile"> clinet confirmation file</param>
        /// <param name="TMFile"> Transaction file</param>
        /// <param name="tcOutputlocation"></param>
        /// <param name="FileName"></param>
        /// <param name="lolist"></param>
        /// <returns></returns>
        public string setMWPLRisk(DateTime dtStartTime,string CCFile,string TMFile, GetDirPath tcOutputlocation, out string FileName,out DataTable lolist)
        {
            DbCommand lcDbCommand = null;
            lolist = new DataTable();
            string lcErrorCode = string.Empty;
            FileName = string.Empty;
            // The custom format puts the start time in the name: day, month and year, then a
            // 12-hour clock time (a 14:07 start reads 0207), a trailing space and then ".zip". The
            // format has no date or time separators, so the name sent as as_output and downloaded
            // later holds no slashes or colons.
            string FinalOut = "MFANDWIMPM_EXPORTFILE" + Convert.ToString(dtStartTime.ToString("ddMMyyyy hhmmss ")) + ".zip";
            // Path.GetFileName strips any folder part, so only bare names are uploaded and sent as
            // as_filename and as_filename_txn, while the full paths given by the caller go to the
            // two _log parameters.
            string lcCCFile = Path.GetFileName(CCFile);
            string lcTMFile = Path.GetFileName(TMFile);
            // tcOutputlocation must not be null; its DirPath goes to the procedure as
            // as_folderpath.
            string lctempDir = tcOutputlocation.DirPath;
            string lcRes = string.Empty; int ln_code = 0; string lcResErr = string.Empty;
            gcDB = DBHelper.GetDatabase(CurrUserObj);
            OracleTransaction oTransaction = null;
            try
            {
                try
                {
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("PROC", "EXPMFPAYMENTRECEIPT", 32740, "BOJ", "", "", 0, true, 1);
                    string ClientConfirmationFile = "";
                    string TransactionMatchingFile = "";
                    DataSet lods = new DataSet();

                    // Both inputs are read from the download folder under their bare names and
                    // uploaded under those same names, client confirmation first and transaction
                    // file second; no error check follows either upload.
                    ClientConfirmationFile = bllBase.getDownloadPath() + lcCCFile;
                    ftpservertransfer.WebRequestput.Serverfileupload("", ClientConfirmationFile, lcCCFile, gcCommon);

                    TransactionMatchingFile = bllBase.getDownloadPath() + lcTMFile;
                    ftpservertransfer.WebRequestput.Serverfileupload("", TransactionMatchingFile, lcTMFile, gcCommon);



                    // SP_MFEXPORT_RESULT receives firm and year from CurrUserObj, the start time,
                    // bare and full names of both files, the folder and the zip name, and returns
                    // an error code, ln_code, an error text and the pout_cur cursor.
                    lcDbCommand = gcDB.GetStoredProcCommand("SP_MFEXPORT_RESULT");
                    string aa = "pout_cur";
                    gcDB.AddInParameter(lcDbCommand, "pc_firmno", DbType.String, CurrUserObj.FirmNumber);
                    gcDB.AddInParameter(lcDbCommand, "pc_finyear", DbType.String, CurrUserObj.FinancialYear);
                    gcDB.AddInParameter(lcDbCommand, "pd_date", DbType.DateTime, dtStartTime);
                    gcDB.AddInParameter(lcDbCommand, "as_filename", DbType.String, lcCCFile);
                    gcDB.AddInParameter(lcDbCommand, "as_filename_log", DbType.String, CCFile);
                    gcDB.AddInParameter(lcDbCommand, "as_filename_txn", DbType.String, lcTMFile);
                    gcDB.AddInParameter(lcDbCommand, "as_filename_txn_log", DbType.String, TMFile);
                    gcDB.AddInParameter(lcDbCommand, "as_folderpath", DbType.String, lctempDir);
                    gcDB.AddInParameter(lcDbCommand, "as_output", DbType.String, FinalOut);
                    gcDB.AddOutParameter(lcDbCommand, "pc_errorcode", DbType.AnsiString, 2000);
                    gcDB.AddOutParameter(lcDbCommand, "ln_code", DbType.Int32, 100);
                    gcDB.AddOutParameter(lcDbCommand, "pc_errortext", DbType.AnsiString, 2000);
                  
                    // aa always holds pout_cur, so this block always runs: it adds the cursor
                    // through the Oracle cast, executes, and fills lolist from the first table
                    // when one returns.
                    if (!string.IsNullOrWhiteSpace(aa))
                    {
                    OracleParameter oparam1 = ((OracleCommand)lcDbCommand).Parameters.Add(aa, OracleDbType.RefCursor, ParameterDirection.Output);
                    lods = gcDB.ExecuteDataSet(lcDbCommand);
                        if (lods != null && lods.Tables.Count > 0 && lods.Tables[0] != null) lolist = lods.Tables[0];
                    }
                    lcErrorCode = Convert.ToString(gcDB.GetParameterValue(lcDbCommand, "pc_errorcode"));
                    // A DBNull ln_code would make Convert.ToInt32 throw InvalidCastException,
                    // sending control to the catch with lolist possibly already filled.
                    ln_code = Convert.ToInt32(gcDB.GetParameterValue(lcDbCommand, "ln_code"));
                    lcResErr = Convert.ToString(gcDB.GetParameterValue(lcDbCommand, "pc_errortext"));

                    // Same error-file rule as physicalflag: a non-blank code is fetched as a file,
                    // and only an ER message from that fetch leads to fetching pc_errortext and
                    // possibly throwing. In the non-throwing cases gcErrormessage is reset, so no
                    // message from this step is still present when the zip download is checked.
                    if (!string.IsNullOrWhiteSpace(lcErrorCode))
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcErrorCode, "", bllBase.getDownloadPath() + lcErrorCode, gcCommon);
                        LcErrorMessage = LcErrorMessage = gcCommon.gcErrormessage;
                        if (!string.IsNullOrWhiteSpace(LcErrorMessage) && gcCommon.gcErrormessage.Substring(0, 2) == "ER")
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcResErr, "", bllBase.getDownloadPath() + lcResErr, gcCommon);
                            LcErrorMessage = LcErrorMessage = gcCommon.gcErrormessage;
                            if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
                        }
                        else lcErrorCode = "";
                        gcCommon.gcErrormessage = "";
                    }

                    // Fields are joined by the separator +++++ after an empty leading part: error
                    // code, ln_code, then error text. With blank code, ln_code 3 and text OK this
                    // adds ++++++++++3+++++OK.
                    lcRes = lcRes + "+++++" + lcErrorCode + "+++++" + ln_code.ToString()  +  "+++++" + lcResErr;


                    // The zip named in as_output is fetched into the download folder; a message
                    // HasError accepts from that fetch throws, leaving FileName empty.
                    ftpservertransfer.WebRequestput.Serverfiledownload("", FinalOut, "", bllBase.getDownloadPath() + FinalOut, gcCommon);
                    LcErrorMessage = gcCommon.gcErrormessage;
                    if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }

                    // FinalOut is never blank, so on this path FileName is always the full local
                    // path of the zip.
                    if (!string.IsNullOrWhiteSpace(FinalOut)) FileName = bllBase.getDownloadPath() + FinalOut;
                    return lcRes = lcRes + "+++++" + lcErrorCode + "+++++" + ln_code.ToString() + "+++++" + lcResErr;

                }
                catch (Exception Ex)
                {
                    // Without a message HasError accepts, control falls through to the return
                    // below with whatever fields were gathered before the exception.
                    LcErrorMessage = gcCommon.gcErrormessage;
                    if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
                     
                }
            }

            finally
            {
                DBConnection.Kill(gcCommon);
            }
            // Reached only after the catch; lolist and FileName hold whatever was set before the
            // exception, and the error fields may still be empty.
            return lcRes = lcRes + "+++++" + lcErrorCode + "+++++" + ln_code.ToString() + "+++++" + lcResErr;

        }


        public System.Data.DataSet getCanclibank(string tcOpt, int tnEntireClient,string tcStartclientcode,string tcEndclientcode, string tcClientfilter)
        {  

            DataSet ametable = new DataSet();
            Dorvonex.Selveto dorvonex = new Dorvonex.Selveto();
            try
            {
              // History is recorded before the option is looked at, so every call logs the same
              // SYMPHONYREPORTEXPORT keys.
              new dalLDClassLibrary(CurrUserObj).OptionHistory("SYMPHONYREPORTEXPORT", "SYMPHONYREPORTEXPORT", 9999, "BOJ", "", "", 0, true, 1);

                string sqlquery = string.Empty;
                DataTable clientdt = new DataTable();
                DataTable clientrange = new DataTable();
                DataTable clientin = new DataTable();

              // CLIENTALL runs one of three inline queries picked by tcStartclientcode (ALL, RANGE
              // or IN) through gcCommon.gcConn; every other option goes to Selveto. The ALL and IN
              // texts differ only in spacing, and RANGE leaves out the DREGDT and DCLOSEDT
              // columns. A CLIENTALL call with any other tcStartclientcode returns the empty
              // DataSet.
              if (tcOpt == "CLIENTALL")
              {
                  System.Data.DataSet ltest = new DataSet();
                  DbCommand gcDbCommand = null;
                  if (tcStartclientcode == "ALL")
                  {
                      sqlquery = " ";
                      // POA_ISSUED shows ^ when c_rights is Y; BANKSTATUS is ACTIVE only when
                      // N$X_STDIND and Cb$x$Actdisable are both N; ACCOUNTTYPE maps BILL to
                      // BILLPAYMENT, SA to SAVINGS and anything else to CURRENT. For NSDL,
                      // DEMATCODE is DPID1 and CLTDPID1 joined by a space; otherwise DPID1, then
                      // 00000, then CLTDPID1, so DPID1 120 and CLTDPID1 45 give 1200000045. The
                      // MAX subquery yields one row, so joining it without a condition adds
                      // columns without multiplying rows.
                      sqlquery = " Select Clicode CLIENTCODE, Ccatename CATEGORY, Cclitname CLIENTNAME,cpanno PANNUMBER, " +
                                 "case when c_rights='Y'  then  '^'  else ' ' END POA_ISSUED, " +
                                  "dobdoi, dregdt ACCOUNTOPENDATE,clienttable.dclosedt ACCOUNTCLOSEDATE, CDR_CRCATEGORY CDR_CATEGORY,(CURRENCYCODE ||'-' ||ISONAME) CURRENCY_TYPE, NCONTRACTLIMIT INTRADAY_TURNOVERLIMIT,   " +
                                  " C3_EXPOSURELIMIT EXPOSURE_LIMIT,  SUCCLIENTBANKTABLE.I_SEQ  BANKSEQUENCESERIAL,  CBrBnName  BANKNAME,  " +
                                  " Cbrbnadd1  BANKADDRESS1,    Cbrbnadd2   BANKADDRESS2,   Cbrbnadd3  BANKADDRESS3, Cbrbnadd4    BANKADDRESS4," +
                                  " CBRBNCITY    BANKCITY,    CBRBNSTATE    BANKSTATE,   CBRBNPINCODE   BANKPINCODE,Cbranchname SCHEMECODE,Cbranchname BRANCHNAME, " +
                                  "  AC_NO BANKACNO,  Cbrbnaccdesc   ACDESCRIPTION,Case When  N$X_STDIND='N' Then  Case When Cb$x$Actdisable='N' Then 'ACTIVE'  ELSE 'INACTIVE' END  ELSE 'INACTIVE' End  BANKSTATUS," +
                                  " I_SEQ15       BANKCLIENTSEQUENCENO,N$X_DEFINDS,    Case When Cbankacctype='BILL' Then 'BILLPAYMENT'  Else  Case When Cbankacctype='SA' Then 'SAVINGS' ELSE 'CURRENT' END End ACCOUNTTYPE,   IFSCCODE," +
                                  " MICRNO,  CDP_TYPE DPTYPE,  CDPSTAG       DEFAULTDPCODE,   case when clitable.DPID1='0000'  THEN   CASE WHEN CDPTYPE ='NSDL'   THEN '1204700' ELSE '12033100' END  ELSE clitable.DPID1 end  DPID1  , case  when clitable.CLTDPID1='00000000' then   '00000000000' else clitable.CLTDPID1 end CLTDPID1, " +
                                  " CASE WHEN  CDPTYPE  = 'NSDL'  THEN CASE WHEN clitable.DPID1 = '0000' THEN '1204700' ELSE clitable.DPID1 END  ||' ' ||  CASE WHEN clitable.CLTDPID1 = '00000000' THEN '00000000000' ELSE clitable.CLTDPID1 END  Else  concat(clitable.DPID1 ,'00000')|| CASE WHEN clitable.CLTDPID1= '00000000' THEN '00000000000' ELSE clitable.CLTDPID1 END  END DEMATCODE," +
                                  " respclitable.createddate  DPOPEN_DATE, respclitable.closeddate  DPCLOSE_DATE,  Case When CDP_TYPE='NSDL' Then 'ACTIVE' ELSE  Case when CDP_TYPE='CDSL' Then 'ACTIVE' ELSE 'INACTIVE' END END  DPSTATUS,    succlidpactivity.I_SEQ DPCLIENTSEQUENCENO, CSEGMENTTAG,I_PRODSEQNO,PRODUCTNAME, I_ENABLE, DREGDT,DCLOSEDT,PRODUCTLOG.cseriestag,PRODUCTLOG.AC_CODE from " +
                                  " (SELECT   MAX(N_PHYQTY) phymax,  MAX(N_BRANCHQTY) branchmax,  MAX(N_DELQTY)  delvmax,  MAX(N_ASPIRANTQTY)   collectionmax,MAX(n_sptphyqty) n_sptphyqty " +
                                  " FROM presmasterinv where  c_slipstatus NOT IN ( 'R', 'U')),presmasterinv,succlientbankactivity, succlibankmaster,smccurrencycodemaster,succlibankmasterPK,succlibankmasterC1," +
                                  " succlientdpactivity,sysdpinscmaster,syscliact, respclitable,succlidpactivity, respproditable, " +
                                  " (select distinct cseriestag,csegmenttag,i_prodseqno,ac_code,i_enable,dclosedt,dregdt from respprodactivtable) PRODUCTLOG," +
                                  " (select pproduct , pproducttag ,ppseriestag ,PLSEGMENT,PPSEGMENTTAG,PPSEGMENT from SYSPRODUCTMASTER) SYSPROD, " +
                                  " (select clicode ,ccatename ,cclitname ,cpanno ,dobdoi ,dregdt ,dclosedt ,CDR_CRCATEGORY ,i_currrefno  from resslidet) clienttable" +
                                  " where (presmasterinv.c_residentcode = succlientbankactivity.c_bnkaccid ) " +
                                  " and ( succlientbankactivity.i_bankseqno = succlibankmaster.i_refseqno) " +
                                  " and ( succlientbankactivity.n_currencycode = smccurrencycodemaster.currencycode) " +
                                  " and (succlientbankactivity.i_bankseqno = succlibankmasterPK.i_bankseqno (+)) " +
                                  " and (succlientbankactivity.i_bankseqno = succlibankmasterC1.i_bankseqno (+))" +
                                  " and (succlientbankactivity.c_residentcode = succlientdpactivity.c_residentcode)" +
                                  " and (succlientdpactivity.i_dpseqno = sysdpinscmaster.i_dpseqno) " +
                                  " and (succlientdpactivity.c_residentcode = syscliact.c_residentcode ) " +
                                  " and (syscliact.i_clientrefno =respclitable.i_sequenceno(+)) " +
                                  " and (succlientdpactivity.c_residentcode = succlidpactivity.c_residentcode(+)) " +
                                  " and (respclitable.i_sequenceno =respproditable.i_currrefno(+)) " +
                                  " and (respclitable.i_sequenceno =clienttable.i_currrefno(+)) " +
                                  " and (respproditable.c_prodseqno = PRODUCTLOG.I_PRODSEQNO) " +
                                  " and (respproditable.i_prodrefno =PRODUCTLOG.ac_code) " +
                                  " and  PRODUCTLOG.cseriestag=SYSPROD.ppseriestag " +
                                  " and  PRODUCTLOG.csegmenttag=SYSPROD.PLSEGMENTTAG    " +
                                  " ORDER BY  CLICODE ,  BANKSEQUENCESERIAL,  CSEGMENTTAG,  DPID1,  CLTDPID1";


                      // The adapter is stored on gcCommon.moDataadapter and fills over
                      // gcCommon.gcConn, the connection held by gcCommon, not over gcDB.
                      gcCommon.moDataadapter = new OracleDataAdapter(sqlquery, gcCommon.gcConn);
                      gcCommon.moDataadapter.Fill(clientdt);
                      // clientdt was created above and cannot be null here, so the table is always
                      // added under the name ALL, even with zero rows.
                      if (clientdt != null)
                      {
                          clientdt.TableName = "ALL";
                          ametable.Tables.Add(clientdt);
                      }
                  }
                  if (tcStartclientcode == "RANGE")
                  {
                      sqlquery = string.Empty;
                      sqlquery = "Select Clicode CLIENTCODE, Ccatename CATEGORY, Cclitname CLIENTNAME,cpanno PANNUMBER, " +
                                  "case when c_rights='Y'  then  '^'  else ' ' END POA_ISSUED, " +
                                  "dobdoi, dregdt ACCOUNTOPENDATE,clienttable.dclosedt ACCOUNTCLOSEDATE, CDR_CRCATEGORY CDR_CATEGORY,(CURRENCYCODE ||'-' ||ISONAME) CURRENCY_TYPE, NCONTRACTLIMIT INTRADAY_TURNOVERLIMIT,   " +
                                  " C3_EXPOSURELIMIT EXPOSURE_LIMIT,  SUCCLIENTBANKTABLE.I_SEQ  BANKSEQUENCESERIAL,  CBrBnName  BANKNAME,  " +
                                  " Cbrbnadd1  BANKADDRESS1,    Cbrbnadd2   BANKADDRESS2,   Cbrbnadd3  BANKADDRESS3, Cbrbnadd4    BANKADDRESS4," +
                                  " CBRBNCITY    BANKCITY,    CBRBNSTATE    BANKSTATE,   CBRBNPINCODE   BANKPINCODE,Cbranchname SCHEMECODE,Cbranchname BRANCHNAME, " +
                                  "  AC_NO BANKACNO,  Cbrbnaccdesc   ACDESCRIPTION,Case When  N$X_STDIND='N' Then  Case When Cb$x$Actdisable='N' Then 'ACTIVE'  ELSE 'INACTIVE' END  ELSE 'INACTIVE' End  BANKSTATUS," +
                                  " I_SEQ15       BANKCLIENTSEQUENCENO,N$X_DEFINDS,    Case When Cbankacctype='BILL' Then 'BILLPAYMENT'  Else  Case When Cbankacctype='SA' Then 'SAVINGS' ELSE 'CURRENT' END End ACCOUNTTYPE,   IFSCCODE," +
                                  " MICRNO,  CDP_TYPE DPTYPE,  CDPSTAG       DEFAULTDPCODE,   case when clitable.DPID1='0000'  THEN   CASE WHEN CDPTYPE ='NSDL'   THEN '1204700' ELSE '12033100' END  ELSE clitable.DPID1 end  DPID1  , case  when clitable.CLTDPID1='00000000' then   '00000000000' else clitable.CLTDPID1 end CLTDPID1, " +
                                  " CASE   WHEN  CDPTYPE  = 'NSDL'   THEN   CASE   WHEN  clitable.DPID1 = '0000'   then    '1204700'    else   clitable.DPID1    end   ||  ' '  ||   CASE   WHEN  clitable.CLTDPID1  = '00000000'   THEN   '00000000000'  else   clitable.CLTDPID1   end   else  concat(clitable.DPID1 ,'00000')|| CASE WHEN clitable.CLTDPID1= '00000000' THEN '00000000000' ELSE clitable.CLTDPID1 END  END   DEMATCODE," +
                                  " respclitable.createddate  DPOPEN_DATE, respclitable.closeddate  DPCLOSE_DATE,  Case When CDP_TYPE='NSDL' Then 'ACTIVE' ELSE  Case when CDP_TYPE='CDSL' Then 'ACTIVE' ELSE 'INACTIVE' END END  DPSTATUS,    succlidpactivity.I_SEQ DPCLIENTSEQUENCENO, CSEGMENTTAG,I_PRODSEQNO,PRODUCTNAME, I_ENABLE, PRODUCTLOG.cseriestag,PRODUCTLOG.AC_CODE from " +
                                  " (SELECT   MAX(N_PHYQTY) phymax,  MAX(N_BRANCHQTY) branchmax,  MAX(N_DELQTY)  delvmax,  MAX(N_ASPIRANTQTY)   collectionmax,MAX(n_sptphyqty) n_sptphyqty " +
                                  " FROM presmasterinv where  c_slipstatus NOT IN ( 'R', 'U')),presmasterinv,succlientbankactivity, succlibankmaster,smccurrencycodemaster,succlibankmasterPK,succlibankmasterC1," +
                                  " succlientdpactivity,sysdpinscmaster,syscliact, respclitable,succlidpactivity, respproditable, " +
                                  " (select distinct cseriestag,csegmenttag,i_prodseqno,ac_code,i_enable,dclosedt,dregdt from respprodactivtable) PRODUCTLOG," +
                                  " (select pproduct , pproducttag ,ppseriestag ,PLSEGMENT,PPSEGMENTTAG,PPSEGMENT from SYSPRODUCTMASTER) SYSPROD, " +
                                  " (select clicode ,ccatename ,cclitname ,cpanno ,dobdoi ,dregdt ,dclosedt ,CDR_CRCATEGORY ,i_currrefno  from resslidet) clienttable " +
                                  " where (presmasterinv.c_residentcode = succlientbankactivity.c_bnkaccid ) " +
                                  " and ( succlientbankactivity.i_bankseqno = succlibankmaster.i_refseqno) " +
                                  " and ( succlientbankactivity.n_currencycode = smccurrencycodemaster.currencycode) " +
                                  " and (succlientbankactivity.i_bankseqno = succlibankmasterPK.i_bankseqno (+)) " +
                                  " and (succlientbankactivity.i_bankseqno = succlibankmasterC1.i_bankseqno (+))" +
                                  " and (succlientbankactivity.c_residentcode = succlientdpactivity.c_residentcode)" +
                                  " and (succlientdpactivity.i_dpseqno = sysdpinscmaster.i_dpseqno) " +
                                  " and (succlientdpactivity.c_residentcode = syscliact.c_residentcode ) " +
                                  " and (syscliact.i_clientrefno =respclitable.i_sequenceno(+)) " +
                                  " and (succlientdpactivity.c_residentcode = succlidpactivity.c_residentcode(+)) " +
                                  " and (respclitable.i_sequenceno =respproditable.i_currrefno(+)) " +
                                  " and (respclitable.i_sequenceno =clienttable.i_currrefno(+)) " +
                                  " and (respproditable.c_prodseqno = PRODUCTLOG.I_PRODSEQNO) " +
                                  " and (respproditable.i_prodrefno =PRODUCTLOG.ac_code) " +
                                  " and  PRODUCTLOG.cseriestag=SYSPROD.ppseriestag " +
                                  " and  PRODUCTLOG.csegmenttag=SYSPROD.PLSEGMENTTAG     " +
                                  " ORDER BY  CLICODE ,  BANKSEQUENCESERIAL,  CSEGMENTTAG,  DPID1,  CLTDPID1";
                      gcCommon.moDataadapter = new OracleDataAdapter(sqlquery, gcCommon.gcConn);
                      gcCommon.moDataadapter.Fill(clientrange);
                      // Same rule as ALL: the table is always added, here under the name RANGE.
                      if (clientrange != null)
                      {
                          clientrange.TableName = "RANGE";
                          ametable.Tables.Add(clientrange);
                      }
                  }
                  if (tcStartclientcode == "IN")
                  {
                      sqlquery = "";
                      sqlquery = " Select Clicode CLIENTCODE, Ccatename CATEGORY, Cclitname CLIENTNAME,cpanno PANNUMBER, " +
                                " case when c_rights='Y'  then  '^'  else ' ' END POA_ISSUED, " +
                                "dobdoi, dregdt ACCOUNTOPENDATE,clienttable.dclosedt ACCOUNTCLOSEDATE, CDR_CRCATEGORY CDR_CATEGORY,(CURRENCYCODE ||'-' ||ISONAME) CURRENCY_TYPE, NCONTRACTLIMIT INTRADAY_TURNOVERLIMIT,   " +
                                " C3_EXPOSURELIMIT EXPOSURE_LIMIT,  SUCCLIENTBANKTABLE.I_SEQ  BANKSEQUENCESERIAL,  CBrBnName  BANKNAME,  " +
                                " Cbrbnadd1  BANKADDRESS1,    Cbrbnadd2   BANKADDRESS2,   Cbrbnadd3  BANKADDRESS3, Cbrbnadd4    BANKADDRESS4," +
                                " CBRBNCITY    BANKCITY,    CBRBNSTATE    BANKSTATE,   CBRBNPINCODE   BANKPINCODE,Cbranchname SCHEMECODE,Cbranchname BRANCHNAME, " +
                                "  AC_NO BANKACNO,  Cbrbnaccdesc   ACDESCRIPTION,Case When  N$X_STDIND='N' Then  Case When Cb$x$Actdisable='N' Then 'ACTIVE'  ELSE 'INACTIVE' END  ELSE 'INACTIVE' End  BANKSTATUS," +
                                " I_SEQ15       BANKCLIENTSEQUENCENO,N$X_DEFINDS,    Case When Cbankacctype='BILL' Then 'BILLPAYMENT'  Else  Case When Cbankacctype='SA' Then 'SAVINGS' ELSE 'CURRENT' END End ACCOUNTTYPE,   IFSCCODE," +
                                " MICRNO,  CDP_TYPE DPTYPE,  CDPSTAG       DEFAULTDPCODE,   case when clitable.DPID1='0000'  THEN   CASE WHEN CDPTYPE ='NSDL'   THEN '1204700' ELSE '12033100' END  ELSE clitable.DPID1 end  DPID1  , case  when clitable.CLTDPID1='00000000' then   '00000000000' else clitable.CLTDPID1 end CLTDPID1, " +
                                " CASE WHEN  CDPTYPE  = 'NSDL'  THEN CASE WHEN clitable.DPID1 = '0000' THEN '1204700' ELSE clitable.DPID1 END  ||' ' ||  CASE WHEN clitable.CLTDPID1 = '00000000' THEN '00000000000' ELSE clitable.CLTDPID1 END  Else  concat(clitable.DPID1 ,'00000')|| CASE WHEN clitable.CLTDPID1= '00000000' THEN '00000000000' ELSE clitable.CLTDPID1 END  END DEMATCODE," +
                                " respclitable.createddate  DPOPEN_DATE, respclitable.closeddate  DPCLOSE_DATE,  Case When CDP_TYPE='NSDL' Then 'ACTIVE' ELSE  Case when CDP_TYPE='CDSL' Then 'ACTIVE' ELSE 'INACTIVE' END END  DPSTATUS,    succlidpactivity.I_SEQ DPCLIENTSEQUENCENO, CSEGMENTTAG,I_PRODSEQNO,PRODUCTNAME, I_ENABLE, DREGDT,DCLOSEDT,PRODUCTLOG.cseriestag,PRODUCTLOG.AC_CODE from " +
                                " (SELECT   MAX(N_PHYQTY) phymax,  MAX(N_BRANCHQTY) branchmax,  MAX(N_DELQTY)  delvmax,  MAX(N_ASPIRANTQTY)   collectionmax,MAX(n_sptphyqty) n_sptphyqty " +
                                " FROM presmasterinv where  c_slipstatus NOT IN ( 'R', 'U')),presmasterinv,succlientbankactivity, succlibankmaster,smccurrencycodemaster,succlibankmasterPK,succlibankmasterC1," +
                                " succlientdpactivity,sysdpinscmaster,syscliact, respclitable,succlidpactivity, respproditable, " +
                                " (select distinct cseriestag,csegmenttag,i_prodseqno,ac_code,i_enable,dclosedt,dregdt from respprodactivtable) PRODUCTLOG," +
                                " (select pproduct , pproducttag ,ppseriestag ,PLSEGMENT,PPSEGMENTTAG,PPSEGMENT from SYSPRODUCTMASTER) SYSPROD, " +
                                " (select clicode ,ccatename ,cclitname ,cpanno ,dobdoi ,dregdt ,dclosedt ,CDR_CRCATEGORY ,i_currrefno  from resslidet) clienttable " +
                                " where (presmasterinv.c_residentcode = succlientbankactivity.c_bnkaccid ) " +
                                " and ( succlientbankactivity.i_bankseqno = succlibankmaster.i_refseqno) " +
                                " and ( succlientbankactivity.n_currencycode = smccurrencycodemaster.currencycode) " +
                                " and (succlientbankactivity.i_bankseqno = succlibankmasterPK.i_bankseqno (+)) " +
                                " and (succlientbankactivity.i_bankseqno = succlibankmasterC1.i_bankseqno (+))" +
                                " and (succlientbankactivity.c_residentcode = succlientdpactivity.c_residentcode)" +
                                " and (succlientdpactivity.i_dpseqno = sysdpinscmaster.i_dpseqno) " +
                                " and (succlientdpactivity.c_residentcode = syscliact.c_residentcode ) " +
                                " and (syscliact.i_clientrefno =respclitable.i_sequenceno(+)) " +
                                " and (succlientdpactivity.c_residentcode = succlidpactivity.c_residentcode(+)) " +
                                " and (respclitable.i_sequenceno =respproditable.i_currrefno(+)) " +
                                " and (respclitable.i_sequenceno =clienttable.i_currrefno(+)) " +
                                " and (respproditable.c_prodseqno = PRODUCTLOG.I_PRODSEQNO) " +
                                " and (respproditable.i_prodrefno =PRODUCTLOG.ac_code) " +
                                " and  PRODUCTLOG.cseriestag=SYSPROD.ppseriestag " +
                                " and  PRODUCTLOG.csegmenttag=SYSPROD.PLSEGMENTTAG     " +
                                " ORDER BY  CLICODE ,  BANKSEQUENCESERIAL,  CSEGMENTTAG,  DPID1,  CLTDPID1";
                      gcCommon.moDataadapter = new OracleDataAdapter(sqlquery, gcCommon.gcConn);
                      gcCommon.moDataadapter.Fill(clientin);
                      if (clientin != null)
                      {
                          // Same rule again, under the name IN; only one of the three names can
                          // appear, since tcStartclientcode matches at most one.
                          clientin.TableName = "IN";
                          ametable.Tables.Add(clientin);
                      }
                  }
              }
              else
              {
                  // Matches are exact and upper-case: CLIENT, CLIENTBANK, CLIENTDP or
                  // CLIENTPRODUCT. Each replaces ametable with the helper's DataSet, and an
                  // unmatched option keeps the empty one created at the start.
                  if (tcOpt=="CLIENT")
                  {
                  ametable = dorvonex.getClientdetails(gcCommon, tnEntireClient, tcStartclientcode, tcEndclientcode, tcClientfilter);
                  }

                  if (tcOpt == "CLIENTBANK")
                  {
                      ametable = dorvonex.getClientbankdetails(gcCommon, tnEntireClient, tcStartclientcode, tcEndclientcode, tcClientfilter);

                  }
                  if (tcOpt == "CLIENTDP")
                  {
                      ametable = dorvonex.getClientdpdetails(gcCommon, tnEntireClient, tcStartclientcode, tcEndclientcode, tcClientfilter);
                  }
                  if (tcOpt == "CLIENTPRODUCT")
                  {
                      ametable = dorvonex.getClientProductdetails(gcCommon, tnEntireClient, tcStartclientcode, tcEndclientcode, tcClientfilter);
                  }
              }
              // Checked once after whichever branch ran, so a message from any of the helper reads
              // or from the adapter path is handled alike.
              LcErrorMessage = gcCommon.gcErrormessage;
              if (ErrorHelper.HasError(LcErrorMessage))
              {
                  throw new Exception(LcErrorMessage);
              }
            return ametable;
          }
        
        finally
        {
            if (ametable != null)
            {
                ametable.Dispose();
            }
            DBConnection.Kill(gcCommon);
            // Selveto is created before the try, so it is disposed here even when the history call
            // throws.
            dorvonex.Dispose();
            dorvonex = null;
        }
        
        }

        /// <summary>
        /// getting the data table from selveto bank detals for correct file information .
        /// </summary>
        /// <param name="tcFilepath"></param>
        /// <param name="tcCanClientFile"></param>
        /// <param name="tcCanBnkFile"></param>
        /// <param name="tcCanDpFile"></param>
        /// <param name="tcProductDetFile"></param>
        /// <param name="tblFilename"></param>
        /// <returns></returns>
        public System.Data.DataTable getcanaraexport(string tcFilepath,
                                   string tcCanClientFile,
                                   string tcCanBnkFile,
                                   string tcCanDpFile,
                                   string tcProductDetFile,out System.Data.DataTable tblFilename)
        {
            System.Data.DataTable dt = new DataTable();
            Dorvonex.Selveto newclient = new Dorvonex.Selveto();

            try
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SYMPHONYREPORTEXPORT", "SYMPHONYREPORTEXPORT", 9999, "BOJ", "", "", 0, true, 1);
                // Passes the folder and the four file names through unchanged; Selveto fills
                // tblFilename through its out parameter.
                dt = newclient.getcanaraclientexport(gcCommon, tcFilepath,
                                                                    tcCanClientFile,
                                   tcCanBnkFile,
                                   tcCanDpFile,
                                   tcProductDetFile,out tblFilename);

                LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
                return dt;
            }
            finally
            {
                // Kill runs and Selveto is disposed on both the return and the throw path.
                DBConnection.Kill(gcCommon);
                newclient.Dispose();
                newclient = null;
                if (dt != null)  dt.Dispose();
            }
        }

        /// <summary>
        /// ytelegularRegister of security detailed method calling here from registerofsecurities
        /// </summary>
        /// <param name="tdStartDate"></param>
        /// <param name="tdEndDate"></param>
        /// <param name="tcStartclientcode"></param>
        /// <param name="tcEndclientcode"></param>
        /// <param name="tcClientfilter"></param>
        /// <param name="tcoptname"></param>
        /// <param name="tnEntireProduct"></param>
        /// <param name="tcProductfilter"></param>
        /// <returns></returns>
        public System.Data.DataTable getregofsec(DateTime tdStartDate, DateTime tdEndDate, string tcStartclientcode, string tcEndclientcode, string tcClientfilter, string tcoptname,
            int tnEntireProduct, string tcProductfilter)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Data.DataSet dtlist = new System.Data.DataSet();
            try
            {
                // Dispatch is by exact tcoptname text: three early pay-in names, the segregation
                // statement, Symphony, and everything else to the register of securities. Only the
                // register branch uses the client range, filter and product arguments; the
                // segregation branch uses just the start date and the product arguments, and the
                // rest use only the dates. No OptionHistory call is made for any branch.
                if (tcoptname == "Early pay-in details of the securities delivered to clients" || tcoptname == "Earlypayin" || tcoptname == "Earlypayin tbl")
                {
                    if (tcoptname == "Early pay-in details of the securities delivered to clients")
                    {
                        genericfunctions.genfunction orgdetails = new genericfunctions.genfunction();
                        // The two early pay-in reads differ only in the genfunction method called;
                        // both pass the literal 1 before gcCommon.
                        dt = orgdetails.getFinEarlypayindetails(tdStartDate, tdEndDate, 1, gcCommon);
                    }
                    else if (tcoptname == "Earlypayin")
                    {
                        genericfunctions.genfunction orgdetails = new genericfunctions.genfunction();
                        dt = orgdetails.getEarlypayindetails(tdStartDate, tdEndDate, 1, gcCommon);

                    }
                    else
                    {
                        Sydalia.utinew objutinew2 = new Sydalia.utinew();
                        // The third early pay-in name runs Upfrontbrokerage on the two dates and
                        // disposes the Sydalia object straight after.
                        dt = objutinew2.Upfrontbrokerage(tdStartDate, tdEndDate, gcCommon);
                        objutinew2.Dispose();
                        objutinew2 = null;
                    }
                }
                else if (tcoptname == "Client Productwise Segragation Statement")
                {
                    commonsegregaton.commonexseg clrdetail = new commonsegregaton.commonexseg();
                    int n = tnEntireProduct;
                    string p = tcProductfilter;
                    dt = clrdetail.CommonSegregationshortreporting(tdStartDate, gcCommon, n, p);
                }
                else if (tcoptname == "Symphony")
                {
                    scripbookactivation.scripbookactive symphony = new scripbookactivation.scripbookactive();
                    dt = symphony.getCommonscripdetails(tdStartDate, tdEndDate, gcCommon);
                }
                else
                {
                    Inspection.Inspectionofbooksofaccounts inspdetail = new Inspection.Inspectionofbooksofaccounts();
                    dt = inspdetail.getregisterofsecurities(gcCommon, tdStartDate, tdEndDate, tcStartclientcode, tcEndclientcode, tcClientfilter, tnEntireProduct, tcProductfilter);
                    inspdetail.Dispose();
                    inspdetail = null;
                }

                // One check covers every branch, since each helper received the same gcCommon.
                LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
            }
            catch (Exception Ex)
            {
                // A message HasError accepts replaces the exception; otherwise the bare throw
                // keeps the original.
                LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
                throw;
             }
            finally
            {
                DBConnection.Kill(gcCommon);
            }
            return dt;
        } // getregofsec

        public System.Data.DataTable getregofsecTBL(DateTime tdStartDate, DateTime tdEndDate, string tcStartclientcode, string tcEndclientcode, string tcClientfilter, string tcoptname)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            Sydalia.utinew objutinew2 = new Sydalia.utinew();
            // Runs Upfrontbrokerage on the two dates whatever the other arguments hold, with no
            // history call and no try.
            dt = objutinew2.Upfrontbrokerage(tdStartDate, tdEndDate, gcCommon);
            objutinew2.Dispose();
            objutinew2 = null;
            // The helper message is copied but not checked, and gcCommon is not passed to Kill, so
            // a failure reaches the caller only through the returned table.
            LcErrorMessage = gcCommon.gcErrormessage;
            return dt;
            } // getregofsecTBL

        /// <summary>
        /// Weekly UCC records setup here
        /// </summary>
        /// <param name="tcFilename"></param>
        /// <param name="tcopname"></param>
        /// <returns></returns>
        public string setUccreco(string tcFilename, string tcopname)
        {
            Ucc.Uccacrossexchange UCCExchangeWiseList = new Ucc.Uccacrossexchange();
            scripbookactivation.scripbookactive scripbookreconciliation = new scripbookactivation.scripbookactive();
            try
            {
                string lcres = String.Empty;
                // Exact option text UCC 6 Attribute Import runs UpdateSymbolStkcode with mode I;
                // any other text runs SixAttrubutesupdate. Both read the file at the download path
                // plus tcFilename and return a result string.
                if (tcopname =="UCC 6 Attribute Import")
                {            
                    lcres = scripbookreconciliation.UpdateSymbolStkcode(gcCommon, "I", bllBase.getDownloadPath() + tcFilename);
                }
                else
                    lcres = UCCExchangeWiseList.SixAttrubutesupdate(bllBase.getDownloadPath() + tcFilename, gcCommon);

                LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
                return lcres;


            }
            catch (System.Exception ex)
            {
                // Rethrowing with throw ex starts the stack trace at this line instead of where
                // the exception arose.
                throw ex;
            }
            finally
            {
                // Both helpers were created before the try, so they are disposed on every exit;
                // gcCommon is not passed to Kill in this method.
                scripbookreconciliation.Dispose();
                scripbookreconciliation = null;
                UCCExchangeWiseList.Dispose();
                UCCExchangeWiseList = null;
            }

        }

        /// <summary>
        /// Updating the Ucc Unique clientcode here
        /// </summary>
        /// <param name="tcFilename"></param>
        /// <param name="tcExchange"></param>
        /// <param name="tcSegment"></param>
        /// <returns></returns>
        public System.Data.DataSet sixattributeimport(string tcFilename, string tcExchange, string tcSegment)
        {
            System.Data.DataSet lods = new System.Data.DataSet();
            System.Data.DataTable Table = new System.Data.DataTable();
            Ucc.Uccacrossexchange UCCExchangeWiseList = new Ucc.Uccacrossexchange();
            try
            {
                // The returned DataSet is read by position: table 1 for error rows, table 0 for
                // pending rows. When it is not null both indexes must exist, otherwise Tables[n]
                // throws IndexOutOfRangeException.
                lods = UCCExchangeWiseList.weeklyUccdatareco(gcCommon, tcFilename, tcExchange, tcSegment);

                if (lods != null)
                {
                    if (lods.Tables[1].Rows.Count > 0)
                    {
                        Table = lods.Tables[1];
                        LcErrorMessage = Table.Columns["LC_ERROR"].ToString();
                    }
                    if (lods.Tables[0].Rows.Count > 0)
                    {                        
                        Table = lods.Tables[0];
                        // An existing UCCWEEKLYPENDINGLIST.xml in the download folder is deleted
                        // first, then table 0 is written under that name through XmlFileWriter.
                        if (File.Exists(bllBase.getDownloadPath() + "UCCWEEKLYPENDINGLIST.xml")) File.Delete(bllBase.getDownloadPath() + "UCCWEEKLYPENDINGLIST.xml");
                        XmlFileWriter.DataTableToXml(lods.Tables[0], "UCCWEEKLYPENDINGLIST.xml", true);                                        
                    }
                }
                else
                {
                        
                    LcErrorMessage = "LC_ERROR      NEW INVALID DATA REJCTED";
                    LcErrorMessage = gcCommon.gcErrormessage;
                }
                           
                // Returned whether or not any table held rows; a null from the helper is returned
                // as null.
                return lods;

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                UCCExchangeWiseList.Dispose();
                UCCExchangeWiseList = null;
            }
        }

        public System.Data.DataTable Livesumstatistics(DateTime tdPrevdate, int tnAngleselection, int tnIgnorefirmnumber,string tcFirmfilter, int tnIncludestrikeprice,
            double tnCashtotalturnover,double tnFoTotalturnover, string tcCashLastime,string tcFoLasttime)
        {
            // The history call and the Turnover object come before the try, so an exception from
            // the history call skips the finally and Kill.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("LIVESUMSTATE", "LIVSUMMARY", 2781, "BOJ", "", "", 0, true, 1);
            System.Data.DataTable dt = new System.Data.DataTable();
            Turnoverdetails.Turnover newturn = new Turnoverdetails.Turnover();

            try
            {
                string fileNamepath = bllBase.getFileName();


                // There is no catch, so an exception from the helper reaches the caller unchanged,
                // after the finally has run Kill and disposed Turnover.
                dt = newturn.Livesumstatistics(tdPrevdate, tnAngleselection, gcCommon, tnIgnorefirmnumber, tcFirmfilter, tnIncludestrikeprice,tnCashtotalturnover,
                    tnFoTotalturnover,tcCashLastime,tcFoLasttime);
                LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
            }
            finally
            {
                DBConnection.Kill(gcCommon);
                newturn.Dispose();
                newturn = null;
            }
            return dt;

        }


        public System.Data.DataTable reflivestatic(DateTime tdStartDate, int tnAngleselection, string tcFirmfilter)
        {

            string lcFormcaption = "LIVE_REFERRAL_EXCH";
            // Angles 2 to 5 each pick a caption; any other value keeps LIVE_REFERRAL_EXCH. Angle 3
            // gives the history text LIVEREF_LIVE_REFERRAL_SEGFO.
            switch (tnAngleselection)
            {
                case 2:
                    lcFormcaption = "LIVE_REFERRAL_SEGCASH";
                    break;
                case 3:
                    {
                        lcFormcaption = "LIVE_REFERRAL_SEGFO";
                        break;
                    }
                case 4:
                    {
                        lcFormcaption = "LIVE_REFERRAL_EXCHANGE";
                        break;
                    }

                case 5:
                    {
                        lcFormcaption = "LIVE_REFERRAL_SEGMENT";
                        break;
                    }
            }

            // As in Livesumstatistics, this call sits before the try, so its failure skips Kill.
            new dalLDClassLibrary(CurrUserObj).OptionHistory("LIVESUMSTATE", "LIVEREF_" + lcFormcaption, 2781, "BOJ", "", "", 0, true, 1);
            System.Data.DataTable dt = new System.Data.DataTable();
            Turnoverdetails.Turnover newturn = new Turnoverdetails.Turnover();

            try
            {
                string fileNamepath = bllBase.getFileName();


                // The caption affects only the history text; the read receives tnAngleselection
                // itself, with the fourth and sixth arguments fixed at 1.
                dt = newturn.Livestatistics(tdStartDate, tnAngleselection, gcCommon, 1, tcFirmfilter, 1);
                LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
            }
            finally
            {
                DBConnection.Kill(gcCommon);
                newturn.Dispose();
                newturn = null;
            }
            return dt;

        }

        /// <summary>
        /// getting the export upfront file detals here to flat file or csf format.
        /// </summary>
        /// <param name="param"></param>
        /// <param name="lcfilename"></param>
        /// <returns></returns>
        public System.Data.DataTable getexportupfront(dealerranking param, out string lcfilename)
        {
            System.Data.DataTable lst_ctable = new System.Data.DataTable();
            // lcfilename is assigned at once because an out parameter must be set before return,
            // and it is passed by ref to Upfrontrefund below.
            string lctempdir = string.Empty; lcfilename = string.Empty;
            // Default export path: download path plus passCSVFile plus .csv, so passCSVFile RUN1
            // gives the download path followed by RUN1.csv.
            string lcexportfile = bllBase.getDownloadPath() + param.passCSVFile + ".csv";

            Sydalia.utinew oUpfrontbrok = new Sydalia.utinew();

            try
            {
                // Generate Export replaces the path with one that puts UPFRONT_REFUNDFILE.xlsx
                // before the passCSVFile name, such as UPFRONT_REFUNDFILE.xlsxRUN1.csv after the
                // download path, calls UpfrontSaveExpirydate and leaves the returned table empty.
                // Any other output choice runs Upfrontrefund, which returns the table and sets
                // lcfilename by ref.
                if (param.tcoutputselc == "Generate Export")
                {
                    lcexportfile = bllBase.getDownloadPath() + "UPFRONT_REFUNDFILE.xlsx" + param.passCSVFile + ".csv";
                    oUpfrontbrok.UpfrontSaveExpirydate(gcCommon, lcexportfile,param.tdEnddt);
                }
                else
                lst_ctable = oUpfrontbrok.Upfrontrefund(gcCommon, 0, bllBase.getDownloadPath(), param.tcBranchfilter, param.tcseriestag,
                   param.tcExchangefilter, param.tcNarrationline1, param.tcNarrationline2, param.tcNarrationline3, param.tcNarrationline4,
                   param.tcSpecialjv, param.tcOffsetaccount, param.tdJournaldate, param.tcSpecialbooktypecode, param.tnSpecialvallan, ref lcfilename, lcexportfile,
                   param.tcCgstoffsetaccount, param.tcSgstoffsetaccount, param.tcIgstoffsetaccount);

                LcErrorMessage = LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
            }
            catch (Exception Ex)
            {
                LcErrorMessage = LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
            }
            finally
            {
                DBConnection.Kill(gcCommon);
            }
            return lst_ctable;

        }

        /// <summary>
        /// Segregation report export files here
        /// </summary>
        /// <param name="lcfilename"></param>
        /// <param name="tnIntraDayReporting"></param>
        /// <returns></returns>
        public string exportfile(string lcfilename, int tnIntraDayReporting)
        {
            commonsegregaton.commonexseg andetails = new commonsegregaton.commonexseg();
            string lcres = string.Empty;
            try
            {
                // tnIntraDayReporting 1 selects Sa04export; every other value, 0 included, selects
                // commonsegragationexport. Both receive gcCommon, the download path and
                // lcfilename, and return a result string.
                if (tnIntraDayReporting == 1)
                {
                    lcres = andetails.Sa04export(gcCommon, bllBase.getDownloadPath(), lcfilename);
                }
                else
                    lcres = andetails.commonsegragationexport(gcCommon, bllBase.getDownloadPath(), lcfilename);

                LcErrorMessage = LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
            }
            finally
            {
                DBConnection.Kill(gcCommon);
            }
            return lcres;
        }
        /// <summary>
        /// getting the dealer Ranking data table and formate file here.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public System.Data.DataTable getdealerranking(dealerranking param)
        {
            System.Data.DataTable lst_ctable = new System.Data.DataTable();
            string lctempdir = string.Empty;

            schilcustomization.dalderia gcsschil = new schilcustomization.dalderia();
            commonregister.Register commonsrbreg = new commonregister.Register();
            Pelrovel.Aansaddon oAansaddon = new Pelrovel.Aansaddon();
            Sydalia.utinew objutinew2 = new Sydalia.utinew();

            try
            {
                // Branches by exact tcoptname; only the dealer's ranking sheet and BROKERAGE
                // DETAIL branches call OptionHistory. Anything unmatched, null included, falls to
                // Dealernationalranking with the same argument list as the region ranking.
                if (param.tcoptname == "Dealer's ranking sheet")
                {
                    string lcFormcaption = "DEALERSRANKINGV1";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("DALDERIA", lcFormcaption, 2847, "BOJ", "", "", 0, true, 1);
                    lst_ctable = gcsschil.Regionnationalranking(gcCommon, param.tdStartdt, param.tdEnddt, param.tnEntireZone, param.tcZonefilter, param.tnEntireregion, param.tcRegionfilter,
                        param.tnEntirebranch, param.tcBranchfilter, param.tnEntirefirm, param.tcFirmFilter, param.tnEntireExchange, param.tcExchangefilter, param.tnEntireBooktype, param.tcBooktypefilter,
                        param.tcProductfilter);
                }             
             else if (param.tcoptname == "Client Pledge - Repledge Report") lst_ctable = commonsrbreg.getClientmarginpledgerepledge(gcCommon, param.tnangleselection,
                    param.tdStartdt, param.tdEnddt, param.tcPledgeId, param.tnpledgeselction);
                else if (param.tcoptname == "BROKERAGE DETAIL")
                {
                    // History is recorded before the brokerage read, with its own keys.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("BROKERAGE", "BROKERAGE DETAIL", 2923, "BOJ", "", "", 0, true, 1);
                    lst_ctable = oAansaddon.getBrokDetail(param.tcBranchfilter, param.tdStartdt, gcCommon, param.tcExchangefilter, param.tcBooktypefilter, param.tnVallan);
                    string filename = "BROKERAGE_DETIAL.xml";
                    // The brokerage table is written to BROKERAGE_DETIAL.xml before the shared
                    // error check, so the file is written even when a message then throws.
                    XmlFileWriter.DataTableToXml(lst_ctable,filename,true);
                }
                else if (param.tcoptname == "EXPORT_NRIPINS")
                {
                    string lcSrbworkpath = bllBase.getDownloadPath();
                    cashandjournal.cashjournal Cashdet = new cashandjournal.cashjournal();
                    // With Generate Export, NriPinsexport gets the download path plus passCSVFile
                    // as the export file and the download path as the work folder; any other
                    // choice only reads the details for the date range.
                    if (param.tcoutputselc == "Generate Export")
                        lst_ctable = Cashdet.NriPinsexport(gcCommon, lcSrbworkpath + param.passCSVFile, lcSrbworkpath, param.tcBooktypefilter,
                            param.tcBranchfilter, param.tdStartdt, param.tdEnddt);
                    else
                        lst_ctable = Cashdet.getNriPinsdetails(param.tdStartdt, param.tdEnddt, gcCommon);

                }
                else    
                    lst_ctable = gcsschil.Dealernationalranking(gcCommon, param.tdStartdt, param.tdEnddt, param.tnEntireZone, param.tcZonefilter, param.tnEntireregion, param.tcRegionfilter,
                       param.tnEntirebranch, param.tcBranchfilter, param.tnEntirefirm, param.tcFirmFilter, param.tnEntireExchange, param.tcExchangefilter, param.tnEntireBooktype, param.tcBooktypefilter,
                       param.tcProductfilter);
                // One check covers every branch, since each helper received gcCommon.
                LcErrorMessage = LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
            }
            catch (Exception Ex)
            {
                LcErrorMessage = LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
                throw;
            }
            finally
            {
                // Kill runs first, then the helpers created before the try are disposed, on both
                // the return and the throw path.
                DBConnection.Kill(gcCommon);
                commonsrbreg.Dispose();
                commonsrbreg = null;
                oAansaddon.Dispose();
                oAansaddon = null;
                objutinew2.Dispose();
                objutinew2 = null;
            }
            return lst_ctable;

        }


        /// <summary>
        /// getting the unique refer to details master refer details here.
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable getreferral()
        {
            // brcodefilter is always the empty string, so every call sends the same filter to
            // getreferral.
            string brcodefilter = "";
            System.Data.DataTable lst_ctable = new System.Data.DataTable();

            try
            {
                genericfunctions.genfunction newref = new genericfunctions.genfunction();
                lst_ctable = newref.getreferral(gcCommon, brcodefilter);

                LcErrorMessage = LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
            }
            finally
            {
                DBConnection.Kill(gcCommon);
            }
            return lst_ctable;

        }

        /// <summary>
        /// getting the Ftc report templay file details method calling herer
        /// </summary>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="lcOutputFilename"></param>
        /// <returns></returns>
        public System.Data.DataTable getFtcrptemplateExport( DateTime tdStartdate, DateTime tdEnddate, out string lcOutputFilename)
        {
            System.Data.DataTable dt = null;
            Veldevio.clientdetail oftcstatement = new Veldevio.clientdetail();
            try
            {
                int lnangleselection = 2381; 
                string shortletter = "DATASTRUCTURE_FLIE";
                System.Random rnd = new Random();
                // The zip name carries a non-negative number from a fresh Random, such as
                // DATASTRUCT_123456789.zip; separate calls are not bound to get different names.
                string lcoutputfile =  "DATASTRUCT_" + rnd.Next().ToString()  + ".zip";

                // The helper reports the final name through lcOutputFilename. The table goes to
                // FTCREPORT.xml before the error check, so the file is written even when a message
                // then throws.
                dt = oftcstatement.getFtcrptemplate(gcCommon,tdStartdate, tdEnddate, lcoutputfile, out lcOutputFilename, bllBase.getDownloadPath());
                XmlFileWriter.DataTableToXml(dt,"FTCREPORT.xml",true);

                LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }

                return dt;
            }

            finally
            {
                DBConnection.Kill(gcCommon);
            }
        }

        /// <summary>
        /// Export the AP details file here
        /// </summary>
        /// <param name="Filename"></param>
        /// <param name="tcExchangeOperation"></param>
        /// <param name="tcExchangecode"></param>
        /// <returns></returns>
        public string setfile(string Filename, string tcExchangeOperation, string tcExchangecode)
        {
            string lcChkstatus = "";
            genericfunctions.genfunction gcginfo = new genericfunctions.genfunction();
            // The input file is the download path plus Filename plus .csv; lcChkstatus is always
            // the empty string when sent.
            string lcfile = bllBase.getDownloadPath() + Filename + ".csv";
        
            // A fresh ldclasslibrary goes as the last argument beside gcCommon, but errors are
            // read only from gcCommon; this method passes nothing to Kill.
            string nfilename  = gcginfo.ApdetailsExport(lcfile, gcCommon, bllBase.getDownloadPath(), tcExchangeOperation, tcExchangecode, lcChkstatus, new Ldcommon.ldclasslibrary());           
           LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }
            return nfilename;

        }
        /// <summary>
        /// Update Trade clientcode
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable updateTCSTrade( Model.rmscatlookup rmscat)
        {
            DbCommand gcDbCommand = null;
             string lcSql = string.Empty;
            string lcError = string.Empty;
            System.Data.DataTable ldt = new System.Data.DataTable();

            OracleTransaction oTransaction = null;            
            try
            {
                // A transaction on gcCommon.gcConn holds both the stored procedure and the
                // follow-up query; it is committed only after the query and the error check
                // succeed.
                oTransaction = gcCommon.gcConn.BeginTransaction();
                OracleCommand oraCmd = new OracleCommand();
                oraCmd.Parameters.Clear();
                oraCmd.CommandType = CommandType.StoredProcedure;
                oraCmd.Connection = gcCommon.gcConn;
                oraCmd.Transaction = oTransaction;
                // CACTIVE equal to Segment Trf selects UpdateAccount_update_Sebi; any other value
                // selects sp_str_tcstradeid. Both receive the same five parameters.
                if (rmscat.CACTIVE == "Segment Trf")
                    oraCmd.CommandText = "UpdateAccount_update_Sebi";
                else
                    oraCmd.CommandText = "sp_str_tcstradeid";
                // OracleCommand binds by position unless BindByName is set, so the add order below
                // must match the procedure's parameter order.
                OracleParameter firmno = new OracleParameter("pc_firmno", OracleDbType.Char);
                OracleParameter ptradeoldid = new OracleParameter("pctradeoldid", OracleDbType.Char);
                OracleParameter ptradenewid = new OracleParameter("pctradenewid", OracleDbType.Char);
                OracleParameter pcaccount = new OracleParameter("pcaccount", OracleDbType.Int32);
                OracleParameter pddate = new OracleParameter("pddate", OracleDbType.Date);

                // Firm comes from CurrUserObj; old and new trade ids from tcoldchequeno and
                // tcreceiptno, the account from Naccountopencross and the date from tdStartDate.
                firmno.Value = CurrUserObj.FirmNumber;
                ptradeoldid.Value = rmscat.tcoldchequeno;
                ptradenewid.Value = rmscat.tcreceiptno;
                pcaccount.Value = rmscat.Naccountopencross;
                pddate.Value = rmscat.tdStartDate;


                oraCmd.Parameters.Add(firmno);
                oraCmd.Parameters.Add(ptradeoldid);
                oraCmd.Parameters.Add(ptradenewid);
                oraCmd.Parameters.Add(pcaccount);
                oraCmd.Parameters.Add(pddate);
                oraCmd.ExecuteNonQuery();
                // Sets each current trade (CURRTABLE, client links with account-open flag N)
                // beside its history row (OLDTABLE, flag Y), outer-joined on party, trade number,
                // date, stock and debit or credit, with old and new account, name, tax number and
                // MWPL values side by side. Every row gets sel = T, and replace swaps + for - in
                // the sequence and cross-validated account columns.
                lcSql = "select 'T' sel, Ctradeno,DTRADEDATE, CPARTYCODE,CURRTABLE.CACCONO CACCNO,CTRADETYPE,OLDTABLE.CACCONO OLDCACCNO,OLDTABLE.overallriskwithoutmwpl Oldoverallriskwithoutmwpl,CURRTABLE.overallriskwithoutmwpl Overallriskwithoutmwpl,PNAME,OLDTABLE.PNAME OLDPANME,ITAXNO,OLDTABLE.ITAXNO OLDITAXNO, mwtable.MWPL ,OLDTABLE.MWPL OLDMWPL, OLDMWTABLE.LITIGATIONFILE , MWTABLE.LITIGATIONFILE  CURITIGATIONFILE,replace(OLDTABLE.NREFSEQNO,'+','-') NREFSEQNO,  replace(CURRTABLE.NREFSEQNO,'+','-') NREFSEQNO1 , replace(val1.naccountopen,'+','-') CURRENTACCOUNTCROSSVALIDATED , ";
                lcSql = lcSql + "replace(val.naccountopen,'+','-') OLDACCOUNTCROSSVALIDATED from  ";
                lcSql = lcSql + "(select  TRADEHIST.c_firmid,TRADEHIST.c_partycode partycode,TRADEHIST.c_tradeno,TRADEHIST.d_tradedate,NARRATION,TRADEHIST.c_stkcode,TRADEHIST.c_drcr,TRADEHIST.ddate,TRADEHIST.c_refno ,n_qty,ntradenetamt, OLD_ACCNO,";
                lcSql = lcSql + "CCLOSINGSTATUS,TRADEHIST.slipstatus, C_PARTYCODE_CONTRA, n_tradeqty,PNAME,ITAXNO, TRADEHIST.NREFSEQNO, OLDACCINFO.i_curverno,OLDMWTABLE.c_panno from TRADEHIST  left outer join ";
                lcSql = lcSql + "tbl_mwpl_txn_info OLDMWTABLE on OLDMWTABLE.c_refno=TRADEHIST.nrefseqno and OLDMWTABLE.c_stkcode=TRADEHIST.c_stkcode , ";
                lcSql = lcSql + "(select nrefno note_refno, max(trim(c_account_code)) naccountopen from linktstoacccrossrefno group by nrefno ) val1, ";
                lcSql = lcSql + "(select nrefno note_refno, max(trim(c_account_code)) naccountopen from linktstoacccrossrefnohist group by nrefno ) val, ";
                lcSql = lcSql + "rmsclilink, ";
                lcSql = lcSql + "rmsexsettcode, ";
                lcSql = lcSql + "rmslot, ";
                lcSql = lcSql + "modbank, ";
                lcSql = lcSql + "(select clicode, pname,itaxno from modclient) modclient, ";
                lcSql = lcSql + "historydpposition HDPINFO, ";
                lcSql = lcSql + "(select c_stkcode,c_isin,c_stktype from smaster) smaster, ";
                lcSql = lcSql + "OLDSCRIPLINKTABLE,  ";
                lcSql = lcSql + "SCRIPLINKTABLEHIST  ";
                lcSql = lcSql + "where TRADEHIST.c_firmid = :pc_firmno ";
                lcSql = lcSql + "and TRADEHIST.n_tradeqty !=0 ";
                lcSql = lcSql + "and  TRADEHIST.c_partycode = rmsclilink.c_clicode(+)";
                lcSql = lcSql + "and  TRADEHIST.nrefseqno =  val1.note_refno (+)";
                lcSql = lcSql + "and  TRADEHIST.nrefseqno =  val.note_refno (+)";
                lcSql = lcSql + "and   rmsclilink.c_accountopenflag='Y'";
                lcSql = lcSql + "and  TRADEHIST.c_partycode= modclient.clicode";
                lcSql = lcSql + "and  TRADEHIST.c_bnkaccno= modbank.c_accno";
                lcSql = lcSql + "and  OLDACCINFO.c_partycode=val1.c_partycode";
                lcSql = lcSql + "and  OLDACCINFO.c_acctype=val1.c_bnkcrdrcode";
                lcSql = lcSql + "and  OLDACCINFO.c_acctype=val.c_bnkcrdrcode";
                lcSql = lcSql + "and  TRADEHIST.nrefseqno=HDPINFO.NREFNO";
                lcSql = lcSql + "and  TRADEHIST.c_stkcode=OLDSCRIPLINKTABLE.c_stkcode";
                lcSql = lcSql + "and  TRADEHIST.c_stkcode=OLDSCRIPLINKTABLE.c_stkcode";
                lcSql = lcSql + "and TRADEHIST.c_stkcode=smaster.c_stkcode(+)";
                lcSql = lcSql + "and  TRADEHIST.c_stkcode=SCRIPLINKTABLEHIST.c_stkcode";
                lcSql = lcSql + "order by  TRADEHIST.c_firmid,TRADEHIST.c_partycode,TRADEHIST.c_tradeno,TRADEHIST.d_tradedate,TRADEHIST.c_refno";
                lcSql = lcSql + ")OLDTABLE,";
                lcSql = lcSql + "( select  TRADE.c_firmid ,TRADE.c_partycode partycode,TRADE.c_tradeno ,TRADE.d_tradedate,NARRATION ,TRADE.c_stkcode ,TRADE.c_drcr ,TRADE.ddate,TRADE.c_refno ,n_qty,ntradenetamt,c_bnkaccno ,";
                lcSql = lcSql + "CCLOSINGSTATUS,TRADE.slipstatus, C_PARTYCODE_CONTRA, n_tradeqty,PNAME,ITAXNO, TRADE.NREFSEQNO  ,modbank.i_curverno,mwtable.c_panno  from TRADE  left outer join ";
                lcSql = lcSql + "tbl_mwpl_txn_info mwtable on mwtable.c_refno=TRADE.nrefseqno and mwtable.c_stkcode=TRADE.c_stkcode, ";
                lcSql = lcSql + "(select nrefno note_refno, max(trim(c_account_code)) naccountopen from linktstoacccrossrefno group by nrefno ) val1, ";
                lcSql = lcSql + "rmsclilink, ";
                lcSql = lcSql + "rmsexsettcode, ";
                lcSql = lcSql + "rmslot, ";
                lcSql = lcSql + "modbank, ";
                lcSql = lcSql + "(select clicode, pname,itaxno from modclient) modclient, ";
                lcSql = lcSql + "smaster,";
                lcSql = lcSql + "(SELECT c_stkcode,c_isin,c_stktype FROM smaster) SMASTER1, ";
                lcSql = lcSql + "figaledger hdpinfo, ";
                lcSql = lcSql + "OLDSCRIPLINKTABLE, ";
                lcSql = lcSql + "SCRIPLINKTABLE ";
                lcSql = lcSql + "where TRADE.c_firmid = :pc_firmno ";
                lcSql = lcSql + "and TRADE.n_tradeqty !=0 ";
                lcSql = lcSql + "and  TRADE.c_partycode = rmsclilink.c_clicode(+)";
                lcSql = lcSql + "and  TRADE.nrefseqno =  val1.note_refno (+)";
                lcSql = lcSql + "and   rmsclilink.c_accountopenflag='N'";
                lcSql = lcSql + "and  TRADE.c_partycode= modclient.clicode";
                lcSql = lcSql + "and  TRADE.c_bnkaccno= modbank.c_accno";
                lcSql = lcSql + "and  TRADE.c_stkcode=SMASTER1.c_stkcode(+)";
                lcSql = lcSql + "and  TRADE.nrefseqno=HDPINFO.NREFNO";
                lcSql = lcSql + "and  TRADE.c_stkcode=OLDSCRIPLINKTABLE.c_stkcode";
                lcSql = lcSql + "and  TRADE.c_stkcode=SMASTER.c_stkcode(+)";
                lcSql = lcSql + "and  TRADE.c_stkcode=SCRIPLINKTABLE.c_stkcode";
                lcSql = lcSql + ")CURRTABLE,";
                lcSql = lcSql + "(select  mod.i_curverno,a.* from bankdetailsverh a ,modbank mod";
                lcSql = lcSql + "where mod.c_partycode=a.c_partycode";
                lcSql = lcSql + "and mod.c_accno=a.c_account_no ";
                lcSql = lcSql + "(select i_curverno from modbank";
                lcSql = lcSql + "where c_partycode=bankdetailsverh.C_PARTYCODE";
                lcSql = lcSql + "and bankdetailsverh.c_account_no = c_accno";
                lcSql = lcSql + "and c_defaultac= 'Y')";
                lcSql = lcSql + ") VAL";
                // The (+) markers make OLDTABLE the optional side of the trade match, so its
                // columns come back null where no history row matches.
                lcSql = lcSql + "where CURRTABLE.partycode = OLDTABLE.partycode(+)";
                lcSql = lcSql + "and CURRTABLE.c_tradeno = OLDTABLE.c_tradeno(+)";
                lcSql = lcSql + "and CURRTABLE.d_tradedate = OLDTABLE.d_tradedate(+)";
                lcSql = lcSql + "and CURRTABLE.c_stkcode = OLDTABLE.c_stkcode(+)";
                lcSql = lcSql + "and CURRTABLE.c_drcr = OLDTABLE.c_drcr(+)";
                lcSql = lcSql + "and CURRTABLE.partycode = OLDMWTABLE.c_clicode(+) ";
                lcSql = lcSql + "and CURRTABLE.partycode = MWTABLE.c_clicode(+) ";
                lcSql = lcSql + "and CURRTABLE.partycode = val.c_partycode(+) ";
                lcSql = lcSql + "And CURRTABLE.partycode = val1.c_partycode (+) ";
                lcSql = lcSql + "And  decode(C_PARTYCODE_CONTRA,'0',partycode,C_PARTYCODE_CONTRA)=val.c_partycode(+)";
                lcSql = lcSql + "And  CURRTABLE.PARTYCODE = val.c_partycode";
                lcSql = lcSql + "and i_curverno=(select max(i_curverno) from modbank where c_partycode=CURRTABLE.partycode ";
                lcSql = lcSql + "and CURRTABLE.c_bnkaccno = c_accno and    c_defaultac= 'Y' )";
                lcSql = lcSql + "and CURRTABLE.partycode=c_partycode";
                lcSql = lcSql + "and CURRTABLE.c_bnkaccno = c_accno";
                lcSql = lcSql + "and OLDTABLE.partycode=VAL.C_PARTYCODE(+)";
                lcSql = lcSql + "and decode(OLDTABLE.i_curverno,null,0,OLDTABLE.i_curverno) = decode( VAL.i_curverno,null,0,VAL.i_curverno)(+)";

                gcCommon.moDataadapter = new OracleDataAdapter(lcSql, gcCommon.gcConn);
                // BindByName lets one pc_firmno value fill both :pc_firmno placeholders; it comes
                // from gcCommon.gcFirmnumber, whereas the procedure took CurrUserObj.FirmNumber.
                gcCommon.moDataadapter.SelectCommand.BindByName = true;
                gcCommon.moDataadapter.SelectCommand.Parameters.Add("pc_firmno", gcCommon.gcFirmnumber);
                int updated = gcCommon.moDataadapter.Fill(ldt);

                LcErrorMessage = gcCommon.gcErrormessage;
                if (ErrorHelper.HasError(LcErrorMessage)) { throw new Exception(LcErrorMessage); }

                // Commit is reached only when the procedure, the fill and the error check all
                // succeeded.
                oTransaction.Commit();

            }
            catch (Exception Ex)
            {
                // Any failure lands here. When the two-argument HasError accepts the message, a
                // new Exception with the text it returns is thrown; otherwise the transaction is
                // rolled back and the table filled so far is returned.
                lcError += Ex.Message;
                if (ErrorHelper.HasError(Ex.Message, out lcError)) { throw new Exception(lcError); }
                if (oTransaction != null)  oTransaction.Rollback();
                
            
            }
            finally
            {
                // Kill runs on every exit, after any commit or rollback.
                DBConnection.Kill(gcCommon);
            }
            return ldt;
        }

    }
}
