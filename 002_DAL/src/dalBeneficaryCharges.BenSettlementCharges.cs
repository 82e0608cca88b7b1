/*
 * Runs settlement and turnover charge processing and reads the lookup data it needs: settlement
 * periods, book types and registered-company details. dpcharges is the central entry point. It
 * picks a calculation by OptionName and records an option-history entry. When file generation is
 * requested, it passes each output file to fnExecuteProcedure. When an upload result does not
 * start with "OK", it calls fnReadErrorFile. The query and charge methods share the single ldClass
 * instance: its gcErrormessage is read after each external call and turned into an exception, and
 * its connection is released through DBConnection.Kill in each finally block.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Ldcommon;
using dalvezo;
using Model;
using contract;
using cashandjournal;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    public partial class dalBeneficaryCharges : DalDispose
    {

        /// <summary>
        /// Database handle taken from DBHelper at construction; fnExecuteProcedure replaces it with
        /// the one from DBConnection.GetDatabase before building its commands.
        /// </summary>
        private Database db = null;

        /// <summary>
        /// Current user supplying the firm number and financial year for the queries; the attribute
        /// hides it from the debugger's variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
        /// <summary>
        /// Shared library object holding the connection state and the gcErrormessage checked after
        /// each external call; methods reopen it with DBConnection.Initconnection and release it
        /// with DBConnection.Kill.
        /// </summary>
        Ldcommon.ldclasslibrary ldClass = null;

        /// <summary>
        /// Command kept as a field and reused across fnExecuteProcedure calls; that method disposes
        /// it in its finally block, so between calls it refers to a disposed command.
        /// </summary>
        DbCommand cmd = null;

        #region  Constructor
        /// <summary>
        /// CurrUserObj must be set before Initconnection and GetDatabase, because both receive it.
        /// </summary>
        public dalBeneficaryCharges(modUser vCurrUserObj)
        {
            ldClass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string lcstrSPName = DBConnection.Initconnection(CurrUserObj, ldClass, "");
            db = DBHelper.GetDatabase(CurrUserObj);
        }
        #endregion

        #region  Properties
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal, e.g. it's
        /// becomes it''s; null returns null, which string.Format writes as an empty literal ''.
        /// </summary>
        private static string fnSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// A separate ldclasslibrary instance runs the query, but the shared ldClass is passed in
        /// and its gcErrormessage is checked, so errors surface through ldClass; with no catch,
        /// exceptions propagate unchanged after the connection is killed.
        /// </summary>
        public DataSet FillBenCharge(int tnDatasessionID, int tnAngleSelection)
        {
            DataSet rs = new DataSet();
            try
            {
                Ldcommon.ldclasslibrary ldAdd = new Ldcommon.ldclasslibrary();
                rs = ldAdd.getExchangemaster(tnDatasessionID, tnAngleSelection, ldClass);
                string lcErrorDetails = ldClass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorDetails))
                {
                    throw new Exception(lcErrorDetails);
                }
            }
            finally
            {
                DBConnection.Kill(ldClass);
            }
            return rs;
        }

        /// <summary>
        /// Lists the current firm's settlement periods, renaming TDSSESSIONID and TDSDESC to
        /// DATASESSIONID and DATASESSIONDESC for callers.
        /// </summary>
        public DataTable getBenSettlementCharges()
        {
            DataTable rs = new DataTable();
            string lcErrorDetails = string.Empty;
            try
            {
                StringBuilder vSQL = new StringBuilder();
                vSQL.Append(@" SELECT TDSSESSIONID AS DATASESSIONID, TDSDESC AS DATASESSIONDESC ");
                vSQL.Append(@" FROM SETTLEMENTPERIOD ");
                vSQL.Append(string.Format(" WHERE Firmnumber = '{0}' ", fnSqlText(CurrUserObj.FirmNumber)));

                dalLDClassLibrary dallib = new dalLDClassLibrary(CurrUserObj);
                rs = dallib.LD_DataTable(vSQL.ToString(), true);
                lcErrorDetails = ldClass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorDetails))
                {
                    throw new Exception(lcErrorDetails);
                }
                return rs;
            }
            catch (Exception ex)
            {
                // Only the message is rethrown, so the original exception type and stack trace are
                // not passed on.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldClass);
            }
        }

        /// <summary>
        /// OptionName "01" to "06" selects the calculation; any other value returns an empty
        /// DataSet with _mResult "OK" and both file names empty. The calculation table comes first,
        /// followed by any upload-error tables. Tables added without a name get DataSet default
        /// names such as Table1, so callers should index them by position.
        /// </summary>
        public DataSet dpcharges(BenCharParam vBenChgParam, string OptionName, string OptionType, out string _mResult, out string tcOutputfile, out string JvOutputfile, GetDirPath tcOutputlocation)
        {
            DataSet rsout = new DataSet();
            DataTable rs = new DataTable();
            DataTable rsUploadDetail = new DataTable();
            DataTable rsUploadMasterDetail = new DataTable();
            DataTable rsclientGSTSt = new DataTable();
            string lcErrorDetails = ldClass.gcErrormessage;
            string vDownloadPath = string.Empty;
            _mResult = "OK";
            // Holds the second upload result; only option 01 uses it.
            string lcAllResult = "0";
            JvOutputfile = string.Empty;
            // Branch code passed as 0 to every calculation that takes one.
            int lcBrnchCode = 0;
            string lcRepPath = string.Empty;
            // Created for every option but used only by option 01; it is disposed in the finally
            // block.
            dalvezo.rel objrel = new dalvezo.rel();


            tcOutputfile = "";
            string lcAct_pass = string.Empty;
            short lcOpt = 0;
            try
            {
                // Download folder passed to each calculation; option 02 also uses it as the folder
                // for its XML result files.
                vDownloadPath = bllBase.getDownloadPath();
                if (OptionName == "01")
                {

                    // The date is appended straight after "Selected Settlement" with no space, in
                    // dd-MMM-yyyy form.
                    lcAct_pass = "Selected Settlement" + (vBenChgParam.tdStartdate.ToString("dd-MMM-yyyy"));
                    lcOpt = 2185;

                    dalLDClassLibrary dallibgenexch = new dalLDClassLibrary(CurrUserObj);
                    dallibgenexch.OptionHistory("Turnover Charges ", lcAct_pass, lcOpt, "", "", "", 0, true, 1);
                    // Turnovercharges fills both tcOutputfile and JvOutputfile by ref; when file
                    // generation is requested, the two files are then uploaded in turn.
                    rs = objrel.Turnovercharges(vBenChgParam.tdStartdate, vBenChgParam.tdEnddate, ldClass, lcBrnchCode, vDownloadPath, vBenChgParam.tcSeriescode, vBenChgParam.tcSeriestag,
                                                vBenChgParam.tcExchcode, vBenChgParam.tcNarrationline1, vBenChgParam.tcNarrationline2, vBenChgParam.tcNarrationline3, vBenChgParam.tcNarrationline4,
                                                vBenChgParam.tcSpecialjv, vBenChgParam.tcOffsetaccount, vBenChgParam.tcBroksetoffacc, vBenChgParam.tdJournaldate, vBenChgParam.tcSpecialbooktypecode,
                                                vBenChgParam.tnSpecialvallan, vBenChgParam.tcDematfilter, vBenChgParam.tnAngleSelection, ref tcOutputfile, ref JvOutputfile);

                    lcErrorDetails = ldClass.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorDetails))
                    {
                        throw new Exception(lcErrorDetails);
                    }

                    rsout.Tables.Add(rs);
                    // Only the exact string "Y" triggers uploads; any other value, lowercase "y"
                    // included, skips them and leaves both error tables empty.
                    if (vBenChgParam.tcFileGenerate == "Y")
                    {
                        // A result whose first two characters are not "OK", such as the "ERROR.
                        // ..." string from fnExecuteProcedure's catch, triggers reading the error
                        // table.
                        _mResult = fnExecuteProcedure(tcOutputfile, OptionType, tcOutputlocation, vBenChgParam);
                        if (_mResult.Substring(0, 2) != "OK")
                        {
                            rsUploadDetail = fnReadErrorFile();
                        }

                        lcAllResult = fnExecuteProcedure(JvOutputfile, OptionType, tcOutputlocation, vBenChgParam);
                        if (lcAllResult.Substring(0, 2) != "OK")
                        {
                            rsUploadMasterDetail = fnReadErrorFile();
                        }
                        // Joins both results, e.g. "OK-...\n ,ERROR. ..." when the JV file upload
                        // failed.
                        _mResult = _mResult + "\n ," + lcAllResult;
                    }
                    // Option 01 always returns three tables: the calculation result, the
                    // charge-file errors and the JV-file errors; an error table stays empty when
                    // its upload succeeded or was not run.
                    rsout.Tables.Add(rsUploadDetail);
                    rsout.Tables.Add(rsUploadMasterDetail);
                }
                else if (OptionName == "02")
                {
                    JvOutputfile = tcOutputfile;
                    lcErrorDetails = ldClass.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorDetails))
                        throw new Exception(lcErrorDetails);
                    // The GUID makes each file name unique per call, so concurrent runs cannot
                    // overwrite each other's file; the table is written only when it has rows.
                    string vResultFile = string.Format("{0}TurnOver_{1}.xml", bllBase.getDownloadPath(), Guid.NewGuid().ToString());
                    if (rs != null && rs.Rows.Count > 0)
                        rs.WriteXml(vResultFile, XmlWriteMode.WriteSchema);

                    if (vBenChgParam.tnAngleSelection == 1)
                    {
                        string lcstrSPName = DBConnection.Initconnection(CurrUserObj, ldClass, "");
                        lcErrorDetails = ldClass.gcErrormessage;
                        if (ErrorHelper.HasError(lcErrorDetails))
                            throw new Exception(lcErrorDetails);

                        lcErrorDetails = string.Empty;
                        rsclientGSTSt.TableName = "SCHEMEWISESPANDPCGST";
                        lcErrorDetails = ldClass.gcErrormessage;
                        if (ErrorHelper.HasError(lcErrorDetails))
                            throw new Exception(lcErrorDetails);

                        JvOutputfile = tcOutputfile;
                    }

                    lcAct_pass = "Selected Settlement" + (vBenChgParam.tdStartdate.ToString("dd-MMM-yyyy"));
                    lcOpt = 1629;

                    dalLDClassLibrary dallibgenexch = new dalLDClassLibrary(CurrUserObj);
                    dallibgenexch.OptionHistory("Turnover Charges ", lcAct_pass, lcOpt, "", "", "", 0, true, 1);

                    if (vBenChgParam.tnAngleSelection == 1 && !string.IsNullOrWhiteSpace(JvOutputfile))
                    {
                        if (vBenChgParam.tcFileGenerate == "Y")
                        {
                            _mResult = fnExecuteProcedure(JvOutputfile, OptionType, tcOutputlocation, vBenChgParam);
                            if (_mResult.Substring(0, 2) != "OK")
                            {
                                rsUploadDetail = fnReadErrorFile();
                            }
                        }
                    }
                    else if (vBenChgParam.tnAngleSelection == 2 && !string.IsNullOrWhiteSpace(JvOutputfile))
                    {
                        _mResult = fnExecuteProcedure(JvOutputfile, OptionType, tcOutputlocation, vBenChgParam);
                    }

                    rsout.Tables.Add(rs);
                    if (vBenChgParam.tnAngleSelection == 1)
                        rsout.Tables.Add(rsUploadDetail);
                    // Tables.Add(string) creates an empty table whose name is the full vResultFile
                    // path.
                    DataTable _Ejv = rsout.Tables.Add(vResultFile);
                    string _vResultFile = string.Format("{0}TurnOverCharges_{1}.xml", bllBase.getDownloadPath(), Guid.NewGuid().ToString());
                    // WriteSchema stores the column types inline, so ReadXml with XmlReadMode.Auto
                    // rebuilds typed columns instead of treating every value as a string.
                    rsout.WriteXml(_vResultFile, XmlWriteMode.WriteSchema);
                    // The DataSet is read back from the XML file just written above, and that
                    // copy is what gets returned.
                    if (File.Exists(_vResultFile))
                    {
                        rsout = new DataSet();
                        rsout.ReadXml(_vResultFile, XmlReadMode.Auto);
                    }
                }
                else if (OptionName == "03")
                {
                    // Option 03 runs no calculation: it checks for a pending error, logs option
                    // code 5555 and returns a DataSet with one empty table.
                    lcErrorDetails = ldClass.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorDetails))
                        throw new Exception(lcErrorDetails);
                    lcAct_pass = "Contract Settlement";
                    lcOpt = 5555;
                    dalLDClassLibrary dallibgenexch1 = new dalLDClassLibrary(CurrUserObj);
                    dallibgenexch1.OptionHistory("Turnover Charges ", lcAct_pass, lcOpt, "", "", "", 0, true, 1);

                    if (ErrorHelper.HasError(lcErrorDetails))
                        throw new Exception(lcErrorDetails);
                    rsout.Tables.Add(rsUploadDetail);
                }
                else if (OptionName == "04")
                {
                    contract.exchangecontract objexch = new contract.exchangecontract();
                    // contractcharges also takes the charge type, active-client flag and GST
                    // offset accounts, and fills only tcOutputfile by ref, so just one file is
                    // uploaded.
                    rs = objexch.contractcharges(vBenChgParam.tdStartdate, vBenChgParam.tdEnddate, ldClass, lcBrnchCode, vBenChgParam.tnChargetype, vDownloadPath,
                                                vBenChgParam.tcSeriescode, vBenChgParam.tcSeriestag, vBenChgParam.tcExchcode, vBenChgParam.tcNarrationline1, vBenChgParam.tcNarrationline2, vBenChgParam.tcNarrationline3,
                                                vBenChgParam.tcNarrationline4, vBenChgParam.tcSpecialjv, vBenChgParam.tcOffsetaccount, vBenChgParam.tdJournaldate, vBenChgParam.tcSpecialbooktypecode,
                                                vBenChgParam.tnSpecialvallan, ref tcOutputfile, vBenChgParam.tnActiveclients, vBenChgParam.tcCgstoffsetaccount, vBenChgParam.tcSgstoffsetaccount,
                                                vBenChgParam.tcIgstoffsetaccount, vBenChgParam.tcUgstoffsetaccount, vBenChgParam.tcDematfilter, vBenChgParam.tcServicestate);

                    lcErrorDetails = ldClass.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorDetails))
                        throw new Exception(lcErrorDetails);

                    lcAct_pass = "Selected Series Code " + Convert.ToString(vBenChgParam.tcSeriescode);
                    lcOpt = 2662;

                    dalLDClassLibrary dallibgenexch = new dalLDClassLibrary(CurrUserObj);
                    dallibgenexch.OptionHistory("Turnover Charges ", lcAct_pass, lcOpt, "", "", "", 0, true, 1);

                    if (ErrorHelper.HasError(lcErrorDetails))
                        throw new Exception(lcErrorDetails);
                    rsout.Tables.Add(rs);
                    // Same upload pattern as option 01 but with a single file, so option 04
                    // returns two tables.
                    if (vBenChgParam.tcFileGenerate == "Y")
                    {
                        _mResult = fnExecuteProcedure(tcOutputfile, OptionType, tcOutputlocation, vBenChgParam);
                        if (_mResult.Substring(0, 2) != "OK")
                            rsUploadDetail = fnReadErrorFile();
                    }
                    rsout.Tables.Add(rsUploadDetail);
                }
                else if (OptionName == "05")
                {
                    Bradelin.Ab objadlib = new Bradelin.Ab();
                    rs = objadlib.Spandpc(ldClass, vBenChgParam.tdStartdate, vBenChgParam.tdEnddate, vBenChgParam.tnClearbalance,
                                           vDownloadPath, vBenChgParam.tcSeriescode, vBenChgParam.tcSeriestag, vBenChgParam.tcExchcode, vBenChgParam.tcNarrationline1, vBenChgParam.tcNarrationline2,
                                           vBenChgParam.tcNarrationline3, vBenChgParam.tcNarrationline4, vBenChgParam.tcSpecialjv, vBenChgParam.tcOffsetaccount, vBenChgParam.tdJournaldate,
                                           vBenChgParam.tcSpecialbooktypecode, vBenChgParam.tnSpecialvallan, ref tcOutputfile, vBenChgParam.tcCgstoffsetaccount,
                                         vBenChgParam.tcSgstoffsetaccount, vBenChgParam.tcIgstoffsetaccount, vBenChgParam.tcUgstoffsetaccount, vBenChgParam.tnApplygst, vBenChgParam.tcServicestate,
                                         vBenChgParam.tnExcludePOA, vBenChgParam.tcExchangeFilter);

                    // The error text is captured before the object is disposed and checked
                    // afterwards, so the object is released even when the calculation reported an
                    // error.
                    lcErrorDetails = ldClass.gcErrormessage;
                    objadlib.Dispose();
                    objadlib = null;
                    if (ErrorHelper.HasError(lcErrorDetails))
                        throw new Exception(lcErrorDetails);

                    lcAct_pass = "Selected Series Code " + Convert.ToString(vBenChgParam.tcSeriescode);
                    lcOpt = 2676;
                    dalLDClassLibrary dallibgenexch = new dalLDClassLibrary(CurrUserObj);
                    // This option logs under "Inter Penalty Charges" with code 2676, not under
                    // "Turnover Charges ".
                    dallibgenexch.OptionHistory("Inter Penalty Charges", lcAct_pass, lcOpt, "", "", "", 0, true, 1);

                    if (ErrorHelper.HasError(lcErrorDetails))
                        throw new Exception(lcErrorDetails);
                    rsout.Tables.Add(rs);

                    if (vBenChgParam.tcFileGenerate == "Y")
                    {
                        _mResult = fnExecuteProcedure(tcOutputfile, OptionType, tcOutputlocation, vBenChgParam);
                        if (_mResult.Substring(0, 2) != "OK")
                            rsUploadDetail = fnReadErrorFile();
                    }
                    rsout.Tables.Add(rsUploadDetail);

                }
                else if (OptionName == "06")
                {
                    cashandjournal.cashjournal objcashnjou = new cashandjournal.cashjournal();
                    // AsmVarmargin returns its file name through an out parameter rather than ref
                    // and receives the intercharge flag; an empty string is passed in one argument
                    // position.
                    rs = objcashnjou.AsmVarmargin(vBenChgParam.tdStartdate, vBenChgParam.tdEnddate, vBenChgParam.tnIntercharge, ldClass, lcBrnchCode,
                                                  vDownloadPath, vBenChgParam.tcSeriescode, vBenChgParam.tcSeriestag, vBenChgParam.tcExchcode, vBenChgParam.tcNarrationline1,
                                                  vBenChgParam.tcNarrationline2, vBenChgParam.tcNarrationline3, vBenChgParam.tcNarrationline4, vBenChgParam.tcOffsetaccount,
                                                  out tcOutputfile, "", vBenChgParam.tcSpecialbooktypecode, vBenChgParam.tnSpecialvallan, vBenChgParam.tcSpecialjv);
                    lcErrorDetails = ldClass.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorDetails))
                        throw new Exception(lcErrorDetails);

                    lcAct_pass = "Selected Series Code " + Convert.ToString(vBenChgParam.tcSeriescode);
                    lcOpt = 2719;
                    dalLDClassLibrary dallibgenexch = new dalLDClassLibrary(CurrUserObj);
                    dallibgenexch.OptionHistory("Turnover Charges ", lcAct_pass, lcOpt, "", "", "", 0, true, 1);

                    if (ErrorHelper.HasError(lcErrorDetails))
                        throw new Exception(lcErrorDetails);
                    rsout.Tables.Add(rs);

                    if (vBenChgParam.tcFileGenerate == "Y")
                    {
                        _mResult = fnExecuteProcedure(tcOutputfile, OptionType, tcOutputlocation, vBenChgParam);
                        if (_mResult.Substring(0, 2) != "OK")
                            rsUploadDetail = fnReadErrorFile();
                    }
                    rsout.Tables.Add(rsUploadDetail);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Kill runs here even though fnExecuteProcedure and fnReadErrorFile each end with
                // their own Kill, so it may release a connection that is already released.
                DBConnection.Kill(ldClass);
                objrel.Dispose();
                objrel = null;
            }
            return rsout;
        }

        /// <summary>
        /// Uploads the file to the server under its bare file name, then runs a stored procedure
        /// chosen by OptionType. It returns "OK-..." on success and "ERROR. " plus the message when
        /// any step throws. When OptionType is neither "1" nor "2", it returns null after the
        /// upload has still been done. Callers test the first two characters for "OK".
        /// </summary>
        public string fnExecuteProcedure(string tcOutputfile, string OptionType, GetDirPath tcOutputlocation, BenCharParam vBenChgParam)
        {
            try
            {
                string lcExecuteAllResult = string.Empty;
                string vFinyear = CurrUserObj.FinancialYear;

                // Only the bare name goes to @OrderFile; option 1 also passes the full local path
                // through @upld_prtpt.
                string vFileName = Path.GetFileName(tcOutputfile);
                string lcstrSPName = DBConnection.Initconnection(CurrUserObj, ldClass, "");


                // Upload failures are reported through ldClass.gcErrormessage rather than as an
                // exception, hence the check right after the call.
                ftpservertransfer.WebRequestput.Serverfileupload("", tcOutputfile, vFileName, ldClass);
                lcstrSPName = ldClass.gcErrormessage;
                if (ErrorHelper.HasError(lcstrSPName))
                    throw new Exception(lcstrSPName);

                db = DBConnection.GetDatabase(CurrUserObj);

                if (OptionType == "1")
                {
                    short storedproc = 0;
                    // The WHERE clause keeps only rows with fdcodevalue = 1, so any returned row
                    // yields 1 and selects FTP_ServicechargesJVEjv; no row leaves storedproc at 0,
                    // which selects usp_mcxservice_upload.
                    DataTable dtrChqSettsp = new dalLDClassLibrary(CurrUserObj).LD_DataTable("select isnull(fdcodevalue,0) as FdChequesymbol from ldfirmdefault where fdcodevalue=1 and firmnumber=" + ldClass.gcFirmnumber + "", true);
                    if (dtrChqSettsp != null && dtrChqSettsp.Rows.Count > 0)
                    {
                        storedproc = Convert.ToInt16(dtrChqSettsp.Rows[0]["FdChequesymbol"]);
                        if (storedproc == 0)
                            cmd = db.GetStoredProcCommand("usp_mcxservice_upload");
                        else
                            cmd = db.GetStoredProcCommand("FTP_ServicechargesJVEjv");
                    }
                    else
                        cmd = db.GetStoredProcCommand("usp_mcxservice_upload");

                    db.AddInParameter(cmd, "@firm_number", DbType.String, CurrUserObj.FirmNumber.Trim());
                    db.AddInParameter(cmd, "@finyear", DbType.String, vFinyear);

                    // Only FTP_ServicechargesJVEjv receives the four GST offset accounts;
                    // usp_mcxservice_upload gets the common parameters alone.
                    if (storedproc == 1)
                    {
                        db.AddInParameter(cmd, "@brokeragecgst_offset", DbType.String, vBenChgParam.tcCgstoffsetaccount);
                        db.AddInParameter(cmd, "@brokeragesgst_offset", DbType.String, vBenChgParam.tcSgstoffsetaccount);
                        db.AddInParameter(cmd, "@brokerageigst_offset", DbType.String, vBenChgParam.tcIgstoffsetaccount);
                        db.AddInParameter(cmd, "@brokerageugst_offset", DbType.String, vBenChgParam.tcUgstoffsetaccount);

                    }

                    db.AddInParameter(cmd, "@OrderFile", DbType.String, vFileName);
                    db.AddInParameter(cmd, "@upld_prtpt", DbType.String, tcOutputfile);
                    db.AddInParameter(cmd, "@upld_path", DbType.String, tcOutputlocation.DirPath);
                    // @rt is sent as an input of 0 and is not read back; success is reported
                    // whenever ExecuteNonQuery does not throw.
                    db.AddInParameter(cmd, "@rt", DbType.Int32, 0);
                    db.ExecuteNonQuery(cmd);
                    lcExecuteAllResult = "OK" + "-" + "FTiNExchCst Charges File Upload Successfully";
                    return lcExecuteAllResult;
                }
                else if (OptionType == "2")
                {
                    cmd = db.GetStoredProcCommand("FTP_GstCharges_Upload");
                    db.AddInParameter(cmd, "@OrderFile", DbType.String, vFileName);
                    db.AddInParameter(cmd, "@firm_number", DbType.String, CurrUserObj.FirmNumber.Trim());
                    // Success here also depends only on ExecuteNonQuery not throwing; the @er
                    // output is not inspected before "OK" is returned.
                    db.AddOutParameter(cmd, "@er", DbType.AnsiString, 500);
                    int ldr = db.ExecuteNonQuery(cmd);
                    lcExecuteAllResult = "OK" + "-" + "FTiNCharges File Upload Successfully";
                    return lcExecuteAllResult;
                }
            }
            catch (Exception ex)
            {
                return "ERROR. " + ex.Message;
            }
            finally
            {
                // Because cmd is a field, it is disposed here but stays referenced until the next
                // call replaces it.
                if (cmd != null)
                    cmd.Dispose();
                DBConnection.Kill(ldClass);
            }
            // Reached only when OptionType matches neither "1" nor "2".
            return null;
        }

        /// <summary>
        /// Returns the distinct book types for the firm and exchange with slflag 1, limited to the
        /// codes '01', '02', '1 ' and '2'; the padded and unpadded forms are both listed so either
        /// stored form matches. Each row holds the trimmed code and "code-description".
        /// </summary>
        public DataTable BookType(string ExchCode, string FirmNumber)
        {
            DataTable dtBookType = null;
            string lcErrorDetails = ldClass.gcErrormessage;

            string lcSql = string.Empty;
            try
            {
                lcSql += " select DISTINCT rtrim(LTRIM(limbtype_code)) as limbtype_code,rtrim(LTRIM(limbtype_code)) + '-' + rtrim(LTRIM(limbtype_desc)) as limbtype_desc ";
                lcSql += " from limbalanceaccounttype where 1 = 1 and limbtype_code in ('01','02','1 ','2') and slflag = 1 ";
                lcSql += string.Format(" and firmnumber = '{0}' and exchcd = '{1}'  ", fnSqlText(FirmNumber), fnSqlText(ExchCode));
                string lcstrSPName = DBConnection.Initconnection(CurrUserObj, ldClass, "");
                dalLDClassLibrary dallib = new dalLDClassLibrary(CurrUserObj);
                dtBookType = dallib.LD_DataTable(lcSql, true);
                lcErrorDetails = ldClass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorDetails))
                {
                    throw new Exception(lcErrorDetails);
                }
                return dtBookType;
            }
            finally
            {
                DBConnection.Kill(ldClass);
            }
        }

        /// <summary>
        /// Reads every row of FINANCE_MSTLINK, ordered by erlinenogb, as a line number and a
        /// description cut to 255 characters. dpcharges calls it only after an upload result that
        /// does not start with "OK".
        /// </summary>
        private DataTable fnReadErrorFile()
        {
            StringBuilder SqlStr = new StringBuilder();
            DataTable rsUploadDetail = new DataTable();
            string lcErrorDetails = ldClass.gcErrormessage;
            try
            {
                SqlStr.Append(" SELECT rtrim(ltrim(a.erlinenogb)) as tcLineNo, ");
                SqlStr.Append(" trim(rtrim(ltrim(CONVERT(varchar(255),a.erdescgb)))) as Description ");
                SqlStr.Append(" FROM FINANCE_MSTLINK a ORDER BY erlinenogb ");

                DBConnection.Initconnection(CurrUserObj, ldClass, "");
                dalLDClassLibrary dallib = new dalLDClassLibrary(CurrUserObj);
                rsUploadDetail = dallib.LD_DataTable(SqlStr.ToString(), true);
                lcErrorDetails = ldClass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorDetails))
                {
                    throw new Exception(lcErrorDetails);
                }
                if (rsUploadDetail != null)
                {
                    // Clear empties SqlStr in place and returns that same builder, so the next
                    // Append starts a fresh query.
                    StringBuilder SqlStr1 = SqlStr.Clear();
                    SqlStr.Append(" Select distinct erlinenogb as tclineno from FINANCE_MSTLINK ");
                    string lcstrSPName = DBConnection.Initconnection(CurrUserObj, ldClass, "");
                    DataTable temRs = dallib.LD_DataTable(SqlStr.ToString(), true);
                    lcErrorDetails = ldClass.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorDetails))
                        throw new Exception(lcErrorDetails);
                }
                return rsUploadDetail;
            }

            finally
            {
                DBConnection.Kill(ldClass);

            }
        }

        /// <summary>
        /// Returns the firm's registered-company row for the current financial year: the name cut
        /// to 28 characters, a one-line address, a two-character state code and the registration
        /// number cut to 15 characters.
        /// </summary>
        public DataTable fnRegCompDetails()
        {
            StringBuilder SQlstr = new StringBuilder();
            DataTable rs = new DataTable();
            string lcErrorDetails = string.Empty;
            try
            {
                SQlstr.Append("  SELECT ");
                SQlstr.Append(" left(RTRIM(LTRIM(CONVERT(VARCHAR(100), REGCOMPNAME))),28) as regcompname, ");
                // Under SQL Server's default CONCAT_NULL_YIELDS_NULL setting, any NULL address
                // part makes the whole address_val NULL.
                SQlstr.Append(" (RTRIM(LTRIM(CONVERT(VARCHAR(100), REGCOMPADDLINE1))) + ' ' + RTRIM(LTRIM(CONVERT(VARCHAR(100), REGCOMPADDLINE2))) +  ");
                SQlstr.Append(" ' ' + RTRIM(LTRIM(CONVERT(VARCHAR(100), REGCOMPADDLINE3))) + ' ' +RTRIM(LTRIM(CONVERT(VARCHAR(100), REGCOMPADDLINE4))) + ' City-' +  ");
                SQlstr.Append(" RTRIM(LTRIM(CONVERT(VARCHAR(100), REGCOMPCITY))) + ' State-' + RTRIM(LTRIM(CONVERT(VARCHAR(100), REGCOMPSTATE))) + ' - ' + RTRIM(LTRIM(CONVERT(VARCHAR(100), REGCOMPPIN)))) AS address_val,  ");
                // SQL substring is 1-based, so this takes characters 1 and 2 of the trimmed
                // registration number, e.g. "ABCD..." gives "AB".
                SQlstr.Append(" LTRIM(RTRIM(substring(RTRIM(LTRIM(CONVERT(varchar(100), regcompstcregnum))), 1, 2))) as state_code,  ");
                // LEFT keeps the first 15 characters of the trimmed number, matching the
                // 15-character GSTIN length named in the alias.
                SQlstr.Append(" left(RTRIM(LTRIM(CONVERT(VARCHAR(100), regcompstcregnum))),15) as GSTIN_COMPANY_REGISTRATION_NUMBER from  ");
                SQlstr.Append(" EXCHCOMPMST WHERE firmnumber = ");
                SQlstr.Append(string.Format("  '{0}'", fnSqlText(CurrUserObj.FirmNumber)));
                SQlstr.Append("  and finyear = ");
                SQlstr.Append(string.Format("'{0}'  ", fnSqlText(CurrUserObj.FinancialYear)));

                string lcstrSPName = DBConnection.Initconnection(CurrUserObj, ldClass, "");
                dalLDClassLibrary dallib = new dalLDClassLibrary(CurrUserObj);
                rs = dallib.LD_DataTable(SQlstr.ToString(), true);
                lcErrorDetails = ldClass.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorDetails))
                    throw new Exception(lcErrorDetails);
                return rs;
            }
            finally
            {
                DBConnection.Kill(ldClass);
            }
        }
        #endregion

    }
}
