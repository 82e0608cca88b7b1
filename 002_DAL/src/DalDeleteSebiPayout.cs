using System;
using System.Collections.Generic;
using System.Linq;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Linq.Expressions;
using System.Data.OleDb;
using Model;
using System.IO;
using Prisavex;

using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.Sql;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    /// <summary>
    ///  This class handles all the requets related to sebi payout
    /// </summary>
    public partial class DalDeleteSebiPayout
    {
        #region Class Level Fields

        /// <summary>
        /// All methods share these fields, including cmdinscredebitrecord and the connection held
        /// in moLDclsLlibrary, so one instance should run one method at a time.
        /// </summary>
        private Database oDatabase;
        private string vErrMsg;
        private Model.modUser mCurrUserObj = null;
        Ldcommon.ldclasslibrary moLDclsLlibrary = null;
        private DbCommand cmdinscredebitrecord = null;
        string strSql = string.Empty;
        private string strSQLObj = string.Empty;
        #endregion

        #region Constructor

        /// <summary>
        /// The Enterprise Library database serves the stored procedure and SQL string calls; the
        /// connection prepared in moLDclsLlibrary serves the methods that build OracleCommand
        /// objects directly.
        /// </summary>
        public DalDeleteSebiPayout(modUser vCurrUserObj)
        {
            moLDclsLlibrary = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;

            this.oDatabase = DBHelper.GetDatabase(CurrUserObj);

            vErrMsg = DBConnection.Initconnection(CurrUserObj, moLDclsLlibrary, "");
        }
        #endregion

        #region Public Methods

        private modUser CurrUserObj
        {
            get { return mCurrUserObj; }
            set { mCurrUserObj = value; }
        }

        #region SEBI PAYOUT INTERFACE
        /// <summary>
        /// Insert into SEBI PAYOUT INTERFACE TABLE
        /// </summary>
        public string InsertSebiPayout(DelSebiPayout _listtemp)
        {
            string strcontractno = null;
            oDatabase = DBHelper.GetDatabase(CurrUserObj);
            try
            {
                string vExchangecode = _listtemp.icexchcode;
                // Logged text takes the form SEBIPAYOUT<transaction date dd/MM/yyyy>-<voucher date
                // dd/MM/yyyy>-.
                string strinput = "SEBIPAYOUT" + _listtemp.ictransactiondate.ToString("dd/MM/yyyy")
                    + "-" + _listtemp.icvoucherdate.ToString("dd/MM/yyyy") + "-";

                // History is written before the procedure runs, so an entry exists even when the
                // insert fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("32", strinput, 2369, "032", vExchangecode, _listtemp.icbooktypecode, _listtemp.insettlement, true);

                cmdinscredebitrecord = oDatabase.GetStoredProcCommand("create_sebipayoutadd");
                oDatabase.AddInParameter(cmdinscredebitrecord, "ifirmnumber", DbType.String, _listtemp.icfirmnumber);
                oDatabase.AddInParameter(cmdinscredebitrecord, "icfincode", DbType.String, CurrUserObj.FinancialYear);
                // The exchange code is right-padded to four characters, e.g. "NSE" becomes "NSE ".
                oDatabase.AddInParameter(cmdinscredebitrecord, "icexchcode", DbType.String, _listtemp.icexchcode.PadRight(4, ' '));
                oDatabase.AddInParameter(cmdinscredebitrecord, "icbook_type", DbType.String, _listtemp.icbooktypecode);
                oDatabase.AddInParameter(cmdinscredebitrecord, "insettno", DbType.Int32, _listtemp.insettlement);
                oDatabase.AddInParameter(cmdinscredebitrecord, "icvoucherdate", DbType.Date, _listtemp.icvoucherdate);
                oDatabase.AddInParameter(cmdinscredebitrecord, "ictransactiondate", DbType.Date, _listtemp.ictransactiondate);
                int result = oDatabase.ExecuteNonQuery(cmdinscredebitrecord);
                // Procedure errors are also read from gcErrormessage, so a run that raises no
                // exception can still be treated as failed.
                vErrMsg = moLDclsLlibrary.gcErrormessage;
                if (ErrorHelper.HasError(vErrMsg))
                    throw new Exception(vErrMsg);
                strcontractno = "Record inserted successfully.";
            }
            catch (Exception ex)
            {
                // Failures come back as the message text instead of being thrown; only the exact
                // success string means the row was inserted.
                strcontractno = ex.Message;
            }
            finally
            {
                if (cmdinscredebitrecord != null)
                    cmdinscredebitrecord.Dispose();
            }
            return strcontractno;
        }
        #endregion

        /// <summary>
        /// Sets share capital for each matched scrip in one array-bound update. The input list is
        /// changed in place: matched items end with an empty CRemark and the rest carry a "not
        /// available" remark for the caller to show. If nothing matches, no history, transaction or
        /// update happens and an empty string is returned.
        /// </summary>
        public string CompanyIssueDetails(List<ScripIssueSizeSC> lstScripissueDet, string tcExchangecode, string tcMainfilename, long lnFilesize)
        {
            string cErrormsg = string.Empty;
            
            OracleTransaction objTrans = null;
            OracleCommand ocmd = new OracleCommand();
            ocmd.Connection = moLDclsLlibrary.gcConn;
            string lcErrorMessage = string.Empty;
            long lnTotalCount = 0; long lnRecordstoavailable = 0;

            DateTime ldTransTime = System.DateTime.Now;
            List<string> _ListIntInteger = new List<string>();
            List<double> _ListDecimal = new List<double>();


            // This runs outside the try block, so an exception from CheckScripCode reaches the
            // caller with no rollback or connection kill.
            List<ScripIssueSizeSC> lstScripissuesize = CheckScripCode(lstScripissueDet, tcExchangecode);
            foreach (ScripIssueSizeSC _listtemp in lstScripissuesize)
            {
                // The total counts every input row, and the available count only the matched ones.
                // For example, 50 rows with 47 matches are recorded as 50 and 47 in the import
                // status.
                lnTotalCount = lnTotalCount + 1;
                if (_listtemp.CRemark == "OK")
                {
                    lnRecordstoavailable = lnRecordstoavailable + 1;
                    // Codes are padded to ten characters to match the fixed-width CHAR(10)
                    // binding, e.g. "500325" becomes "500325    ".
                    _ListIntInteger.Add(Convert.ToString(_listtemp.CScripCode).PadRight(10, ' '));
                    _ListDecimal.Add(_listtemp.NCapital);
                    _listtemp.CRemark = "";
                }
                else
                {
                    _listtemp.CRemark = "Scripcode/ISIN " + _listtemp.CScripCode + " Not Available";
                }
            }
            try
            {
                if (_ListIntInteger.Count > 0)
                {
                    string strinput = "PROCESSXBRL" ;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("1442", strinput, 2421, "001", tcExchangecode, "", 0, true);

                    // The transaction starts after the history entry, so a rollback leaves that
                    // entry in place.
                    objTrans = moLDclsLlibrary.gcConn.BeginTransaction();
                    ocmd.Transaction = objTrans;
                    // Setting CAPITAL_UPDATE_FLG to 'U' removes these scrips from the next lookup,
                    // which only selects rows whose flag is 'N' or null. Each scrip is updated
                    // once until its flag is reset.
                    ocmd.CommandText = "update scripmast set CAPITAL_UPDATE_FLG ='U', CH_LHS_CAPITAL = :CH_LHS_CAPITAL WHERE FIRM_NUMBER = :FIRM_NUMBER and SCRIPCODE = :SCRIPCODE";
                    ocmd.CommandType = CommandType.Text;
                    ocmd.BindByName = true;
                    // With array binding, the single ExecuteNonQuery runs the update once per
                    // element. Every bound array must therefore hold exactly this many values.
                    ocmd.ArrayBindCount = Convert.ToInt32(_ListDecimal.Count);
                    OracleParameter prmDec = new OracleParameter("CH_LHS_CAPITAL", OracleDbType.Double, 12);
                    OracleParameter prmStr = new OracleParameter("SCRIPCODE", OracleDbType.Char, 10);
                    OracleParameter prmFirm = new OracleParameter("FIRM_NUMBER", OracleDbType.Char, 10);
                    prmDec.Value = _ListDecimal.ToArray();
                    prmStr.Value = _ListIntInteger.ToArray();
                    // The firm number is repeated once per row because the firm parameter also
                    // needs an array of ArrayBindCount entries.
                    prmFirm.Value = Enumerable.Repeat(Convert.ToString(CurrUserObj.FirmNumber), _ListDecimal.Count).ToArray();
                    ocmd.Parameters.Clear();
                    ocmd.Parameters.Add(prmDec);
                    ocmd.Parameters.Add(prmStr);
                    ocmd.Parameters.Add(prmFirm);
                   int value= ocmd.ExecuteNonQuery();


                   // The import status is written inside the same transaction, so it commits or
                   // rolls back together with the capital update.
                   cErrormsg = new dalLDClassLibrary(CurrUserObj).setFileimpexpstat(ldTransTime, "", tcMainfilename, tcExchangecode, "I", 0, lnTotalCount, lnRecordstoavailable, lnFilesize, ldTransTime);

                    objTrans.Commit();
                    // Callers that compare against this result must use the spelling "Sucess"
                    // exactly.
                    cErrormsg = "Sucess";
                }
                return cErrormsg;
            }
            catch (Exception ex)
            {
                cErrormsg = ex.Message;
                if (objTrans != null)
                {
                    objTrans.Rollback();
                }
            }
            finally
            {
                // This runs on every path, including the one where nothing matched.
                DBConnection.Kill(moLDclsLlibrary);
            }
            return cErrormsg;
        }

        /// <summary>
        /// This is the same flow as CompanyIssueDetails, except that rows are matched through
        /// CheckSymbol and the update filters on the trimmed NSE_SYMBOL, so these values are not
        /// padded.
        /// </summary>
        public string CompanyIssueDetailsforNSE(List<ScripIssueSizeSC> lstScripissueDet, string tcExchangecode, string tcMainfilename, long lnFilesize)
        {
            string cErrormsg = string.Empty;

            OracleTransaction objTrans = null;
            OracleCommand ocmd = new OracleCommand();
            ocmd.Connection = moLDclsLlibrary.gcConn;
            string lcErrorMessage = string.Empty;
            long lnTotalCount = 0; long lnRecordstoavailable = 0;

            DateTime ldTransTime = System.DateTime.Now;
            List<string> _ListIntInteger = new List<string>();
            List<double> _ListDecimal = new List<double>();


            List<ScripIssueSizeSC> lstScripissuesize = CheckSymbol(lstScripissueDet, tcExchangecode);
            foreach (ScripIssueSizeSC _listtemp in lstScripissuesize)
            {
                lnTotalCount = lnTotalCount + 1;
                if (_listtemp.CRemark == "OK")
                {
                    lnRecordstoavailable = lnRecordstoavailable + 1;
                    _ListIntInteger.Add(Convert.ToString(_listtemp.CScripCode));
                    _ListDecimal.Add(_listtemp.NCapital);
                    _listtemp.CRemark = "";
                }
                else
                {
                    _listtemp.CRemark = "Symbol " + _listtemp.CScripCode + " Not Available";
                }
            }
            try
            {
                if (_ListIntInteger.Count > 0)
                {
                    string strinput = "PROCESSXBRL";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("1442", strinput, 2421, "001", tcExchangecode, "", 0, true);

                    objTrans = moLDclsLlibrary.gcConn.BeginTransaction();
                    ocmd.Transaction = objTrans;
                    // TRIM on the column lets unpadded values match symbols stored with trailing
                    // blanks.
                    ocmd.CommandText = "update scripmast set CAPITAL_UPDATE_FLG ='U', CH_LHS_CAPITAL = :CH_LHS_CAPITAL WHERE FIRM_NUMBER = :FIRM_NUMBER and TRIM(NSE_SYMBOL) = :NSE_SYMBOL";
                    ocmd.CommandType = CommandType.Text;
                    ocmd.BindByName = true;
                    ocmd.ArrayBindCount = Convert.ToInt32(_ListDecimal.Count);
                    OracleParameter prmDec = new OracleParameter("CH_LHS_CAPITAL", OracleDbType.Double, 12);
                    OracleParameter prmStr = new OracleParameter("NSE_SYMBOL", OracleDbType.Char, 10);
                    OracleParameter prmFirm = new OracleParameter("FIRM_NUMBER", OracleDbType.Char, 10);
                    prmDec.Value = _ListDecimal.ToArray();
                    prmStr.Value = _ListIntInteger.ToArray();
                    prmFirm.Value = Enumerable.Repeat(Convert.ToString(CurrUserObj.FirmNumber), _ListDecimal.Count).ToArray();
                    ocmd.Parameters.Clear();
                    ocmd.Parameters.Add(prmDec);
                    ocmd.Parameters.Add(prmStr);
                    ocmd.Parameters.Add(prmFirm);
                    int value = ocmd.ExecuteNonQuery();


                    cErrormsg = new dalLDClassLibrary(CurrUserObj).setFileimpexpstat(ldTransTime, "", tcMainfilename, tcExchangecode, "I", 0, lnTotalCount, lnRecordstoavailable, lnFilesize, ldTransTime);

                    objTrans.Commit();
                    cErrormsg = "Sucess";
                }
                return cErrormsg;
            }
            catch (Exception ex)
            {
                cErrormsg = ex.Message;
                if (objTrans != null)
                {
                    objTrans.Rollback();
                }
            }
            finally
            {
                DBConnection.Kill(moLDclsLlibrary);
            }
            return cErrormsg;
        }

        /// <summary>
        /// An item matches only when both its trimmed symbol and its trimmed scrip name equal a
        /// row's. The first such row wins, and its SCRIPCODE replaces CScripCode in the item.
        /// </summary>
        public List<ScripIssueSizeSC> CheckSymbol(List<ScripIssueSizeSC> vScripIssueSize, string tcExchangecode)
        {
            DataTable dt = new DataTable();
            strSql = @" SELECT SCRIPCODE,TRIM(NSE_SYMBOL) SYMBOL,SCRIPNAME
                        FROM SCRIPMAST
                        WHERE FIRM_NUMBER = :FIRM_NUMBER AND EXCHANGE_CODE = :EXCHANGE_CODE"
                      + @" AND NVL(CAPITAL_UPDATE_FLG,'N') = 'N'";

            OracleCommand ocmdSelect = new OracleCommand(strSql, moLDclsLlibrary.gcConn);
            ocmdSelect.BindByName = true;
            ocmdSelect.Parameters.Add("FIRM_NUMBER", OracleDbType.Char).Value = moLDclsLlibrary.gcFirmnumber;
            ocmdSelect.Parameters.Add("EXCHANGE_CODE", OracleDbType.Char).Value = tcExchangecode;
            moLDclsLlibrary.moDataadapter = new OracleDataAdapter(ocmdSelect);
            int vnfetch = moLDclsLlibrary.moDataadapter.Fill(dt);
            foreach (ScripIssueSizeSC _listtemp in vScripIssueSize)
            {
                DataRow dr = dt.AsEnumerable()
                             .Where(row => row.Field<string>("SYMBOL").Trim() == _listtemp.CScripCode.Trim() && row.Field<string>("SCRIPNAME").Trim() == _listtemp.CScripName.Trim() )
                             .FirstOrDefault();

                if (dr != null)
                {
                    _listtemp.CRemark = "OK";
                    _listtemp.CScripCode = dr.Field<string>("SCRIPCODE");
                }
                else
                    _listtemp.CRemark = "NotOK";
            }
            return vScripIssueSize;
        }

        /// <summary>
        /// Items are changed in place: each gets CRemark "OK" or "NotOK", and matched items get the
        /// table's padded SCRIPCODE and a scaled capital. Running this twice on the same list
        /// scales the capital twice.
        /// </summary>
        public List<ScripIssueSizeSC> CheckScripCode(List<ScripIssueSizeSC> vScripIssueSize, string tcExchangecode)
        {
            DataTable dt = new DataTable();
            strSql = @"SELECT SCRIPCODE,NVL(ISIN_CODE,'') ISIN_CODE
                       FROM SCRIPMAST
                       WHERE FIRM_NUMBER = :FIRM_NUMBER AND EXCHANGE_CODE = :EXCHANGE_CODE"
                     + @" AND NVL(CAPITAL_UPDATE_FLG,'N') = 'N'";
            OracleCommand ocmdSelect = new OracleCommand(strSql, moLDclsLlibrary.gcConn);
            ocmdSelect.BindByName = true;
            ocmdSelect.Parameters.Add("FIRM_NUMBER", OracleDbType.Char).Value = moLDclsLlibrary.gcFirmnumber;
            ocmdSelect.Parameters.Add("EXCHANGE_CODE", OracleDbType.Char).Value = tcExchangecode;
            moLDclsLlibrary.moDataadapter = new OracleDataAdapter(ocmdSelect);
            int vnfetch = moLDclsLlibrary.moDataadapter.Fill(dt);
            foreach (ScripIssueSizeSC _listtemp in vScripIssueSize)
            {
                // Converting to Int32 drops leading zeros and blanks before padding, e.g.
                // "0500325" becomes "500325    ". A non-numeric code throws FormatException here.
                DataRow[] dr = dt.Select("SCRIPCODE = '" + Convert.ToString(Convert.ToInt32(_listtemp.CScripCode)).PadRight(10,' ') + "'");
                if (dr == null)
                {
                   _listtemp.CRemark = "NotOK";
                    continue;
                }
                else if (dr.Count() == 0)
                {
                    _listtemp.CRemark = "NotOK";
                }
                else
                {
                    _listtemp.CRemark = "OK";
                    // Only positive capital is scaled, e.g. 12.5 becomes 1250000. Zero or negative
                    // values pass through unchanged.
                    if (_listtemp.NCapital > 0)
                        _listtemp.NCapital = _listtemp.NCapital * 100000;

                    _listtemp.CScripCode = dr[0].Field<string>("SCRIPCODE");
                }
                
            }
            return vScripIssueSize;
        }

        public string GetFOContractMultiplier(string tcfilename, string tcExchangecode, GetDirPath tcOutputlocation)
        {
            string tcErrormsg = string.Empty;
            DataTable dt = new DataTable();
            string lcLongMsg = string.Empty;
            string lcDownloadPath = string.Empty;
            try
            {
                lcDownloadPath = bllBase.getDownloadPath();
                // The file must be on the server before the procedure runs, because the procedure
                // receives only a file name and a directory.
                ftpservertransfer.WebRequestput.Serverfileupload("", lcDownloadPath + tcfilename, tcfilename, moLDclsLlibrary);
                vErrMsg = moLDclsLlibrary.gcErrormessage;
                if (ErrorHelper.HasError(vErrMsg))
                    throw new Exception(vErrMsg);
               
                string strinput = "GET FO CONTRACT MULTPLIER";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("1442", strinput, 1584, "001", tcExchangecode, "", 0, true);
                
                cmdinscredebitrecord = oDatabase.GetStoredProcCommand("SET_FRZ_FOCONTRACT");
                oDatabase.AddInParameter(cmdinscredebitrecord, "ifirmnumber", DbType.String, CurrUserObj.FirmNumber);
                oDatabase.AddInParameter(cmdinscredebitrecord, "ifincode", DbType.String, CurrUserObj.FinancialYear);
                oDatabase.AddInParameter(cmdinscredebitrecord, "ifilename", DbType.String, tcfilename);
                oDatabase.AddInParameter(cmdinscredebitrecord, "ipath", DbType.String, tcOutputlocation.DirPath);
                oDatabase.AddInParameter(cmdinscredebitrecord, "iexchangecode", DbType.String, tcExchangecode);
                oDatabase.ExecuteNonQuery(cmdinscredebitrecord);
                tcErrormsg = "Sucess";
            }
            catch (Exception ex)
            {
                tcErrormsg = ex.Message;
                ErrorHelper.HasError(tcErrormsg);
                // Any failure is rethrown carrying only the message text. A normal return is
                // always "Sucess".
                throw new Exception(tcErrormsg);
            }
            finally
            {

                DBConnection.Kill(moLDclsLlibrary);
            }
            return tcErrormsg;
        }

        #region

        public string UpdateFirmName(string tcoldfirmname, string tcnewfirmname)
        {
            string tcErrormsg = string.Empty;
            try
            {
                string strinput = "FIRM CHANGE NAME";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("1442", strinput, 719, "042", "", "", 0, true);
                // Every SETTPARTY row whose name equals the old name exactly is renamed.
                strSql = @"UPDATE SETTPARTY SET FIRM_NAME = :NEWFIRMNAME WHERE 
                          FIRM_NAME = :OLDFIRMNAME";
                cmdinscredebitrecord = oDatabase.GetSqlStringCommand(strSql);
                oDatabase.AddInParameter(cmdinscredebitrecord, "NEWFIRMNAME", DbType.String, tcnewfirmname.ToString());
                oDatabase.AddInParameter(cmdinscredebitrecord, "OLDFIRMNAME", DbType.AnsiStringFixedLength, tcoldfirmname.ToString());
                oDatabase.ExecuteNonQuery(cmdinscredebitrecord);
                // "ok" is returned whether or not any row was changed.
                tcErrormsg = "ok";
            }
            catch (Exception ex)
            {
                tcErrormsg = ex.Message;
                if (tcErrormsg != null) return tcErrormsg;
            }
            return tcErrormsg;
        }
        /// <summary>
        /// Returns the annexure table, or an empty table when the failure message does not count as
        /// an error under ErrorHelper.HasError.
        /// </summary>
        public DataTable GetClientAnnexure(string tcExchangeCode)
        {
            string tcErrmsg = string.Empty;
            DataTable dtAnnex = new DataTable();
            try
            {
                string strinput = "Kyc Annexure Process";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("1442", strinput, 1373, "032", "", "", 0, true);
                Inspection.Inspectionofbooksofaccounts objbook = new Inspection.Inspectionofbooksofaccounts();
                dtAnnex = objbook.getKycannexure(tcExchangeCode,moLDclsLlibrary);
            }
            catch (Exception ex)
            {
                tcErrmsg = ex.Message;
                if (ErrorHelper.HasError(tcErrmsg)) throw new Exception(tcErrmsg);
            }
            return dtAnnex;
        }

        ///Parameters
        ///tcExchange: Exchange Code
        ///tcfilename: FileName
        ///tblSebimtf: Sebi MTF table Name
        public bool GetSebiMtfdata(string tcExchange, string tcfilename, string tcOperation, out DataTable tblSebimtf)
        {
            bool lcflag = false;
            string cErrormsg = string.Empty;
            string cLongMsg = string.Empty;
            // The out table is assigned before any work, so callers never receive null.
            tblSebimtf = new DataTable();
            try
            {
                string strinput = "Get SEBI MTF";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("1442", strinput, 2556, "001", "", "", 0, true);
                cLongMsg = bllBase.getDownloadPath();
                genericfunctions.genfunction objfunction = new genericfunctions.genfunction();
                // The file path is the download directory joined with the file name, with no
                // separator added between them.
                lcflag = objfunction.ImpSEBIMTF(moLDclsLlibrary, tcExchange, cLongMsg + tcfilename, ref tblSebimtf, tcOperation);
                cErrormsg = moLDclsLlibrary.gcErrormessage;
                if (ErrorHelper.HasError(cErrormsg))
                    throw new Exception(cErrormsg);
            }
            catch (Exception ex)
            {
                cErrormsg = ex.Message;
                if (ErrorHelper.HasError(cErrormsg)) throw new Exception(cErrormsg);
            }
            return lcflag;
        }

        /// <summary>
        /// Each flag equal to 1 runs its own export procedure, and each procedure commits
        /// separately. A failure in the second export does not undo the first. The result is "ok"
        /// or a message starting with "Some Error: ".
        /// </summary>
        public string UpdateCheckSQL(int CheckAccountGroup, int CheckAccount, string Path, GetDirPath tcOutputLocation)
        {
            string tcCrDrFile = @"EXITSQL.TXT";
            // Both files are uploaded on every call, whatever the flags are.
            ftpservertransfer.WebRequestput.Serverfileupload("", Path + @"\" + tcCrDrFile, tcCrDrFile, moLDclsLlibrary);
            tcCrDrFile = @"SCRITY.TXT";
            ftpservertransfer.WebRequestput.Serverfileupload("", Path + @"\" + tcCrDrFile, tcCrDrFile, moLDclsLlibrary);

            string strtag = string.Empty;
            string strpaycontrol = string.Empty;
            string strctable = string.Empty;
            string strconnection = string.Empty;
            strconnection = DBHelper.GetMyconn(CurrUserObj);

            OracleConnection myocon = new OracleConnection(strconnection);
            myocon.Open();

            OracleConnection myocon2 = new OracleConnection(strconnection);
            myocon2.Open();

            OracleTransaction myTrans = null;
            myTrans = myocon.BeginTransaction();

            OracleTransaction myTrans2 = null;
            myTrans2 = myocon2.BeginTransaction();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = myocon2;

            vErrMsg = moLDclsLlibrary.gcErrormessage;
            if (ErrorHelper.HasError(vErrMsg))
            {
                throw new Exception(vErrMsg);
            }

            try
            {
                if (CheckAccountGroup == 1)
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = myTrans;
                    cmd.CommandText = "ACC.GROUPS";
                    OracleParameter _firmNumber = new OracleParameter("tcFirmNumber", OracleDbType.Char, 10);
                    _firmNumber.Value = CurrUserObj.FirmNumber;
                    cmd.Parameters.Add(_firmNumber);
                    // Parameter sizes are fixed: firm 10, financial year 9, and the other values
                    // 100 characters.
                    OracleParameter _finYear = new OracleParameter("tcFinYear", OracleDbType.Char, 9);
                    _finYear.Value = CurrUserObj.FinancialYear;
                    cmd.Parameters.Add(_finYear);
                    OracleParameter _country = new OracleParameter("tcCountry", OracleDbType.Char, 100);
                    _country.Value = CurrUserObj.Country;
                    cmd.Parameters.Add(_country);
                    OracleParameter _fileName = new OracleParameter("tcFileName", OracleDbType.Char, 100);
                    _fileName.Value = @"EXITSQL.TXT";
                    cmd.Parameters.Add(_fileName);
                    OracleParameter _location = new OracleParameter("tcExportlocation", OracleDbType.Char, 100);
                    _location.Value = tcOutputLocation.DirPath;
                    cmd.Parameters.Add(_location);
                    cmd.ExecuteNonQuery();
                    myTrans.Commit();
                }
                // The parameters are cleared so the second procedure does not receive the first
                // one's values.
                cmd.Parameters.Clear();

                if (CheckAccount == 1)
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = myTrans2;
                    cmd.CommandText = "sb_mis_ae.checker";
                    OracleParameter _firmNumber = new OracleParameter("tcFirmNumber", OracleDbType.Char, 10);
                    _firmNumber.Value = CurrUserObj.FirmNumber;
                    cmd.Parameters.Add(_firmNumber);
                    OracleParameter _finYear = new OracleParameter("tcFinYear", OracleDbType.Char, 9);
                    _finYear.Value = CurrUserObj.FinancialYear;
                    cmd.Parameters.Add(_finYear);
                    OracleParameter _country = new OracleParameter("tcCountry", OracleDbType.Char, 100);
                    _country.Value = CurrUserObj.Country;
                    cmd.Parameters.Add(_country);
                    OracleParameter _fileName = new OracleParameter("tcFileName", OracleDbType.Char, 100);
                    _fileName.Value = @"SCRITY.TXT";
                    cmd.Parameters.Add(_fileName);
                    OracleParameter _location = new OracleParameter("tcExportlocation", OracleDbType.Char, 100);
                    _location.Value = tcOutputLocation.DirPath;
                    cmd.Parameters.Add(_location);
                    cmd.ExecuteNonQuery();
                    myTrans2.Commit();
                }

                cmd.Dispose();
                strpaycontrol = "ok";
                return strpaycontrol;

            }
            catch (Exception ex)
            {
                strpaycontrol = "Some Error: " + ex.Message;
                if (myTrans != null && !(myocon.State == ConnectionState.Open))
                    myTrans = null;
                if (myTrans2 != null && !(myocon2.State == ConnectionState.Open))
                    myTrans2 = null;
            }
            finally
            {
                // Both connections are closed on every path once the try block has been entered.
                if (myocon != null)
                {
                    myocon.Close();
                    myocon.Dispose();
                    myTrans = null;
                }
                if (myocon2 != null)
                {
                    myocon2.Close();
                    myocon2.Dispose();
                    myTrans2 = null;
                }
            }
            return strpaycontrol;

        }

        public DataSet GetFundsTransferDet(string tcFiletouse, int tnchkClientbocode, string tcFilepath, string tcPySeriescode, string tcPySeriestag, string tcReSeriescode, string tcReSeriestag, string tcJvSeriescode, string tcJvSeriestag, DateTime dtTransactiondate, string tcExchange, int tnPurpose)
        {
            string vErrmsg = string.Empty;
            DataSet _dtflds = new DataSet();
            Prisavex.Dravano objFunTrans = null;

            // History is logged before the export runs, so a failed export still leaves an entry.
            string strinput = "Export Fund Transfer file for Asian bank on pay out date " + dtTransactiondate.ToString("dd/MM/yyyy") + " Account Enabled";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("1442", strinput, 1328, "032", "", "", 0, true);
           
                objFunTrans = new Dravano();
                _dtflds = objFunTrans.AsianRepyExport(moLDclsLlibrary, new AldeRia.ldclasslibrary(), tcFiletouse, tnchkClientbocode, tcFilepath, tcPySeriescode, tcPySeriestag, tcReSeriescode, tcReSeriestag, tcJvSeriescode, tcJvSeriestag, dtTransactiondate, tcExchange, tnPurpose);
                // The export reports failure through gcErrormessage, which is turned into an
                // exception here. This method has no try block, so that exception reaches the
                // caller.
                vErrmsg = moLDclsLlibrary.gcErrormessage;

                if (ErrorHelper.HasError(vErrmsg))
                {
                    throw new Exception(vErrmsg);
                }
            
            return _dtflds;
        }
         public DataSet GetGstDetails(string tcExchange, DateTime tdTransDate, DateTime tdStartDate, DateTime tdEndDate, string tcoptionType)
        {
            string tcErrormsg = string.Empty;

            DataSet _dtgst = new DataSet();

            Indusindbank.IndusInd objIndInd;
           
            // The option type only selects the history text: a single transaction date for one
            // option, a start and end period for any other.
            if (tcoptionType == "Suntek Format")
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Suntek format GST export on" + tdTransDate.ToString("dd/MM/yyyy") + "Account Enabled", 2660, "I");
            else
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Suntek format GST export for the period from" + tdStartDate.ToString("dd/MM/yyyy") + "To" + tdEndDate.ToString("dd/MM/yyyy") + "Account Enabled", 2660, "I");
            // Any failure here is swallowed, so the caller gets an empty DataSet with no message.
            try
            {
                objIndInd = new Indusindbank.IndusInd();
                _dtgst = objIndInd.SuntekExport(bllBase.getDownloadPath(), tcExchange, tdTransDate, tdStartDate, tdEndDate, tcoptionType,moLDclsLlibrary);
                tcErrormsg = moLDclsLlibrary.gcErrormessage;
                if (ErrorHelper.HasError(tcErrormsg))
                {
                    throw new Exception(tcErrormsg);
                }
            }
            catch (Exception)
            {
            }
            
            return _dtgst;
        }
        #endregion


        #endregion
    }
}
