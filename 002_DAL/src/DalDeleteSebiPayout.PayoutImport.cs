/*
 * Backs several import and export screens: deleting a payout provision journal, updating company
 * issue sizes from an uploaded list, running contract multiplier and account-map scripts, renaming
 * a firm, and producing client annexure, MTF, fund transfer and GST data. Most public methods
 * first log the action through dalLDClassLibrary.OptionHistory. They then do the work through the
 * Enterprise Library database, through Oracle commands on lib.gcConn or a fresh connection, or
 * through helper objects that receive lib. Errors that helpers write into lib.gcErrormessage are
 * checked with ErrorHelper.HasError and raised as exceptions. The constructor sets up lib's
 * connection, and most public methods release it with DBConnection.Kill(lib) in a finally block.
 */
using ftpservertransfer;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Ldcommon;
using genericfunctions;
using Oracle.ManagedDataAccess.Client;
using Model;
using System.IO;

namespace DAL
{
  public  partial class DalDeleteSebiPayout:DalDispose
    {
        /// <summary>
        /// Enterprise Library database for the current user, used for the stored-procedure and
        /// SQL-string calls; InsertSebiPayout fetches it again before use.
        /// </summary>
        private Database gLdDatabase;
        private modUser mUserObj;
        /// <summary>
        /// Last error text copied from lib.gcErrormessage after a helper call, then tested with
        /// ErrorHelper.HasError.
        /// </summary>
        private string gcErrormessage;
        /// <summary>
        /// Shared with every helper call: carries the Oracle connection (gcConn), the firm number,
        /// the data adapter and the error message that helpers fill in.
        /// </summary>
        private ldclasslibrary lib = null;
        /// <summary>
        /// Command shared by InsertSebiPayout, GetFOContractMultiplier and UpdateFirmName; each of
        /// them assigns a new command before using it.
        /// </summary>
        private DbCommand loComm = null;
        /// <summary>
        /// Query text buffer rebuilt from scratch by CheckSymbol, CheckScripCode and
        /// UpdateFirmName.
        /// </summary>
        private string lcQuery = string.Empty;
        private string lcQuery1 = string.Empty;

        /// <summary>
        /// The user must be stored first, because both GetDatabase and Initconnection read
        /// CurrUserObj.
        /// </summary>
        public DalDeleteSebiPayout(Model.modUser vCurrUserObj)
        {
           
            lib = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            gLdDatabase = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, lib, "");
        }

        private Model.modUser CurrUserObj
        {
            get { return mUserObj; }
            set { mUserObj = value; }
        }

        /// <summary>
        /// Resolves the folder to an absolute path ending in a separator and resolves folder plus
        /// file name, requiring the second to lie strictly inside the first, else it throws. It
        /// returns the unresolved concatenation, with no separator added. Example: folder
        /// "/data/dl/" and name "a.csv" give "/data/dl/a.csv", which passes. The name "../x"
        /// resolves to "/data/x" and throws. The folder "/data/dl" with "a.csv" gives
        /// "/data/dla.csv", which is outside "/data/dl/" and also throws.
        /// </summary>
        private static string GetFileInFolder(string tcFolder, string tcFilename)
        {
            string lcFolder = Path.GetFullPath(string.IsNullOrEmpty(tcFolder) ? "." : tcFolder);
            // The trailing separator makes the prefix test compare whole folder names, so
            // "/data/dl2/x" cannot pass for folder "/data/dl".
            if (!lcFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lcFolder += Path.DirectorySeparatorChar;
            string lcFull = Path.GetFullPath(tcFolder + tcFilename);
            // The length test rejects an empty or "." file name, which resolves to the folder
            // itself.
            if (!lcFull.StartsWith(lcFolder, StringComparison.OrdinalIgnoreCase) || lcFull.Length == lcFolder.Length)
                throw new Exception("Invalid file name: " + tcFilename);
            return tcFolder + tcFilename;
        }

        /// <summary>
        /// Logs the option history under a voucher key built from both dates, then runs
        /// pr_delpayoutcompjournal for the firm, year, voucher date, transaction date and
        /// settlement. It returns "SUCCESS" or the exception message and never throws to the
        /// caller.
        /// </summary>
        public string InsertSebiPayout(Model.DelSebiPayout _listtemp)
        {
            string msg = null;
            gLdDatabase = DBHelper.GetDatabase(CurrUserObj);

            try
            {
                string tcexch = _listtemp.icexchcode;
                // Key layout is "Payout provision <transaction date>|BNKPAY|<voucher date>|", with
                // both dates in dd-MMM-yy form.
                string tcvoucherkey = "Payout provision " + _listtemp.ictransactiondate.ToString("dd-MMM-yy") + "|BNKPAY|" + _listtemp.icvoucherdate.ToString("dd-MMM-yy") + "|";
                dalLDClassLibrary moLDcls = new dalLDClassLibrary(CurrUserObj);
                moLDcls.OptionHistory("General segment", tcvoucherkey, 2369, "PRO", tcexch, _listtemp.icbooktypecode, _listtemp.insettlement, true, 1);

                loComm = gLdDatabase.GetStoredProcCommand("pr_delpayoutcompjournal");
                gLdDatabase.AddInParameter(loComm, "ifirmnumber", DbType.String, _listtemp.icfirmnumber);
                gLdDatabase.AddInParameter(loComm, "itrans_year", DbType.String, CurrUserObj.FinancialYear);
                gLdDatabase.AddInParameter(loComm, "itrans_sdate", DbType.Date, _listtemp.icvoucherdate);
                gLdDatabase.AddInParameter(loComm, "itransaction_date", DbType.Date, _listtemp.ictransactiondate);
                gLdDatabase.AddInParameter(loComm, "isettlement", DbType.Int32, _listtemp.insettlement);

                int i = gLdDatabase.ExecuteNonQuery(loComm);
                // The check reads lib's error text; a failing procedure call itself throws and
                // lands in the catch below.
                gcErrormessage = lib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                msg = "SUCCESS";
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            finally
            {
                // Runs on success and failure alike, so the command is disposed and lib's
                // connection released either way.
                if (loComm != null)
                    loComm.Dispose();
                DBConnection.Kill(lib);
            }
            return msg;
        }

        /// <summary>
        /// Validates the rows with CheckScripCode, then writes every matched capital into
        /// issue_size in one array-bound UPDATE inside a transaction, and records the import status
        /// before committing. It returns "OK", an empty string when no code matched, or the
        /// exception message. The caller's row objects are changed in place: matched rows get an
        /// empty remark and unmatched rows get a "not configured" message.
        /// </summary>
        public string CompanyIssueDetails(List<Model.ScripIssueSizeSC> lstScripissueDet, string tcExchangecode,
            string tcMainfilename, long lnFilesize)
        {
            string lcErrmsg = string.Empty;
            OracleTransaction otran = null;
            // The command uses lib.gcConn, the connection opened by the constructor.
            OracleCommand ocmd = new OracleCommand();
            ocmd.Connection = lib.gcConn;

            string lcmsg = string.Empty;
            long lnprocesscount = 0;
            long lnsuccesscount = 0;
            DateTime ldexportdate = DateTime.Now;
            List<string> lcScripcode = new List<string>();
            List<double> lnIssuesize = new List<double>();

            try
            {
            // Exceptions from CheckScripCode, such as a non-numeric code, are outside the inner
            // catch; only the finally runs and the exception reaches the caller.
            List<Model.ScripIssueSizeSC> lstScripissueSize =
                CheckScripCode(lstScripissueDet, tcExchangecode);
            foreach (var _lstScripissueSize in lstScripissueSize)
            {
                lnprocesscount++;
                if (_lstScripissueSize.CRemark == "SUCCESS")
                {
                    lnsuccesscount++;
                    // CScripCode now holds the stored SCRIP_CD that CheckScripCode found; PadRight
                    // keeps it at 10 characters to match the Char(10) bind.
                    lcScripcode.Add(Convert.ToString(_lstScripissueSize.CScripCode).PadRight(10, ' '));
                    lnIssuesize.Add(_lstScripissueSize.NCapital);
                    // Success clears the remark so that only failed rows carry text back to the
                    // caller.
                    _lstScripissueSize.CRemark = "";
                }

                else
                {
                    _lstScripissueSize.CRemark = "Scripcode :" + _lstScripissueSize.CScripCode + " not configured in LD";

                }
            }
            try
            {

                // With no matched codes, nothing is logged or written and the method returns an
                // empty string.
                if (lcScripcode.Count > 0)
                {
                    string lcformname = "Company Issuesize details update";
                    dalLDClassLibrary moLDcls = new dalLDClassLibrary(CurrUserObj);
                    moLDcls.OptionHistory("Company Issue Size details", lcformname, 2421, "EXP", tcExchangecode,
                        "", 0, true, 1);

                    otran = lib.gcConn.BeginTransaction();

                    ocmd.Transaction = otran;

                    ocmd.CommandText = "update issue_size set i_issue_size=:i_issue_size " +
                     " where firm_number=:firm_number" +
                     " and scrip_cd=:lcScripcode ";
                    ocmd.CommandType = CommandType.Text;
                    ocmd.BindByName = true;
                    ocmd.ArrayBindCount = Convert.ToInt32(lnIssuesize.Count);

                    OracleParameter lnIssueSize = new OracleParameter("i_issue_size", OracleDbType.Double, 12);

                    var p_o_scrip_cd =
                        new OracleParameter("lcScripcode", OracleDbType.Char, 10);

                    var p_firm_number = new OracleParameter("firm_number", OracleDbType.Char);

                    lnIssueSize.Value = lnIssuesize.ToArray();
                    p_o_scrip_cd.Value = lcScripcode.ToArray();
                    p_firm_number.Value = Enumerable.Repeat(CurrUserObj.FirmNumber, lnIssuesize.Count).ToArray();

                    // BindByName is set, so the parameters are matched to :names and the order of
                    // the Add calls does not matter.
                    ocmd.Parameters.Clear();
                    OracleParameter olp_1 = ocmd.Parameters.Add(lnIssueSize);
                    OracleParameter olp_2 = ocmd.Parameters.Add(p_o_scrip_cd);
                    ocmd.Parameters.Add(p_firm_number);
                    // A code with no issue_size row for the firm simply updates nothing; no row is
                    // inserted and no error is raised.
                    Int32 lcResult = ocmd.ExecuteNonQuery();

                    // Records the import with lnprocesscount as all rows read and lnsuccesscount
                    // as the rows matched, for example 10 and 7.
                    string lcUpdateStatus = new dalLDClassLibrary(CurrUserObj).setFileimpexpstat(ldexportdate, "CI",
                        tcMainfilename, tcExchangecode, "IMP", 0, lnprocesscount, lnsuccesscount, lnFilesize,
                        ldexportdate);
                    // The commit happens only after both the update and the status call have
                    // returned.
                    otran.Commit();
                    lcmsg = "OK";
                }
                return lcmsg;
            }
            catch (System.Exception excep)
            {
                lcmsg = excep.Message;
                if ((otran != null))
                {
                    // otran is still null if the failure came before BeginTransaction, for example
                    // in OptionHistory, so there is nothing to roll back.
                    otran.Rollback();
                }
            }
            }
            finally
            {
                DBConnection.Kill(lib);
            }
            return lcmsg;
        }

        /// <summary>
        /// Same flow as CompanyIssueDetails, but rows are matched by symbol and scrip code and
        /// updated by the stored scrip code, with no padding of codes.
        /// </summary>
        public string CompanyIssueDetailsforNSE(List<Model.ScripIssueSizeSC> lstScripissueDet, string tcExchangecode,
            string tcMainfilename, long lnFilesize)
        {
            string lcErrmsg = string.Empty;
            OracleTransaction otran = null;
            OracleCommand ocmd = new OracleCommand();
            ocmd.Connection = lib.gcConn;

            string lcmsg = string.Empty;
            long lnprocesscount = 0;
            long lnsuccesscount = 0;
            DateTime ldexportdate = DateTime.Now;
            List<string> lcScripcode = new List<string>();
            List<double> lnIssuesize = new List<double>();

            try
            {
            // CheckSymbol matches the row's CScripCode against SYMBOL and its CScripName against
            // scrip_cd.
            List<Model.ScripIssueSizeSC> lstScripissueSize =
              CheckSymbol(lstScripissueDet, tcExchangecode);
            foreach (var _lstScripissueSize in lstScripissueSize)
            {
                lnprocesscount++;
                if (_lstScripissueSize.CRemark == "SUCCESS")
                {
                    lnsuccesscount++;
                    // Holds the stored scrip code set by CheckSymbol, which is bound against the
                    // scrip_cd column in the update below.
                    lcScripcode.Add(Convert.ToString(_lstScripissueSize.CScripCode));
                    lnIssuesize.Add(_lstScripissueSize.NCapital);
                    _lstScripissueSize.CRemark = "";
                }
                else
                {
                    _lstScripissueSize.CRemark = "Scripcode :" + _lstScripissueSize.CScripCode + " not configured in LD";

                }
            }
            try
            {

                // The lnsuccesscount gate is equivalent to testing the collected code list, since
                // both grow together.
                if (lnsuccesscount > 0)
                {
                    string lcformname = "Company Issuesize details update";
                    dalLDClassLibrary moLDcls = new dalLDClassLibrary(CurrUserObj);
                    moLDcls.OptionHistory("Company Issue Size details", lcformname, 2421, "EXP", tcExchangecode,
                        "", 0, true, 1);

                    otran = lib.gcConn.BeginTransaction();

                    ocmd.Transaction = otran;

                    ocmd.CommandText = "update issue_size set i_issue_size=:i_issue_size " +
                     " where firm_number=:firm_number" +
                     " and scrip_cd=:lcScripcode ";
                    ocmd.CommandType = CommandType.Text;
                    ocmd.BindByName = true;
                    // One UPDATE runs per matched row, binding the unpadded stored codes collected
                    // above.
                    ocmd.ArrayBindCount = Convert.ToInt32(lnIssuesize.Count);

                    OracleParameter lnIssueSize = new OracleParameter("i_issue_size", OracleDbType.Double, 12);

                    var p_o_scrip_cd =
                        new OracleParameter("lcScripcode", OracleDbType.Char, 10);

                    var p_firm_number = new OracleParameter("firm_number", OracleDbType.Char);

                    lnIssueSize.Value = lnIssuesize.ToArray();
                    p_o_scrip_cd.Value = lcScripcode.ToArray();
                    p_firm_number.Value = Enumerable.Repeat(CurrUserObj.FirmNumber, lnIssuesize.Count).ToArray();
                    ocmd.Parameters.Clear();
                    ocmd.Parameters.Add(lnIssueSize);
                    ocmd.Parameters.Add(p_o_scrip_cd);
                    ocmd.Parameters.Add(p_firm_number);
                    Int32 lcResult = ocmd.ExecuteNonQuery();

                    string lcUpdateStatus = new dalLDClassLibrary(CurrUserObj).setFileimpexpstat(ldexportdate, "CI",
                        tcMainfilename, tcExchangecode, "IMP", 0, lnprocesscount, lnsuccesscount, lnFilesize,
                        ldexportdate);
                    otran.Commit();
                    lcmsg = "OK";
                }
                // Returns "OK" after the commit, or an empty string when nothing matched.
                return lcmsg;
            }
            catch (System.Exception excep)
            {
                lcmsg = excep.Message;
                if ((otran != null))
                {
                    // Rolls back only when the transaction was actually begun.
                    otran.Rollback();
                }
            }
            }

            finally
            {
                DBConnection.Kill(lib);
            }
            return lcmsg;
        }

        /// <summary>
        /// Loads the capital, symbol and scrip_cd rows for lib's firm and the exchange, taken from
        /// the latest trans_year of each symbol. For each input row it takes the first table row
        /// where SYMBOL equals the trimmed CScripCode and scrip_cd equals the trimmed CScripName. A
        /// match sets "SUCCESS" and replaces CScripCode with the stored code; otherwise the remark
        /// is "MissingScripCode". The same list is returned, changed in place. A null code or name,
        /// or a null scrip_cd in the table, makes Trim throw.
        /// </summary>
        public System.Collections.Generic.List<ScripIssueSizeSC> CheckSymbol(List<Model.ScripIssueSizeSC> vScripIssueSize, string tcExchangecode)
        {
            var ldt = new DataTable();
            // nvl turns a missing symbol into 'fd' in the result, but such rows are dropped by the
            // subquery below anyway.
            lcQuery = "select distinct(nvl(n_listed_capital,0)*1) n_listed_capital,nvl(symbol,'fd') symbol,scrip_cd from isincodes s";

            lcQuery = lcQuery + " where s.firm_number=:firm_number and s.exch = :exch";

            lcQuery = lcQuery + " and trans_year in  (select max(trans_year) from isincodes s1 ";
            // The correlated subquery keeps, for each firm, exchange and symbol, only rows from
            // the highest trans_year. Rows with a null symbol fail s1.symbol = s.symbol, so their
            // max is null and they are excluded.
            lcQuery = lcQuery + " where s1.firm_number=s.firm_number and s.exch=s1.exch and s1.symbol = s.symbol) ";
            var loAdapter = new OracleDataAdapter(lcQuery, lib.gcConn);
            loAdapter.SelectCommand.BindByName = true;
            loAdapter.SelectCommand.Parameters.Add("firm_number", OracleDbType.Char).Value = lib.gcFirmnumber;
            loAdapter.SelectCommand.Parameters.Add("exch", OracleDbType.Char).Value = tcExchangecode;
            // The adapter is stored on lib before Fill, so lib holds the last adapter used.
            lib.moDataadapter = loAdapter;
            lib.moDataadapter.Fill(ldt);


            foreach (var _vScripIssueSize in vScripIssueSize)
            {
                var dr = ldt.AsEnumerable().Where(_ => _.Field<string>("SYMBOL").Trim() == _vScripIssueSize.CScripCode.Trim()
                    && _.Field<string>("scrip_cd").Trim() == _vScripIssueSize.CScripName.Trim()).FirstOrDefault();
                if (dr != null)
                {
                    _vScripIssueSize.CRemark = "SUCCESS";
                    _vScripIssueSize.CScripCode = dr.Field<string>("SCRIP_CD");
                }

                else
                {
                    _vScripIssueSize.CRemark = "MissingScripCode";
                }
            }

            return vScripIssueSize;
        }

        /// <summary>
        /// Same lookup as CheckSymbol, but keyed on scrip_cd with the latest trans_year per
        /// scrip_cd. Each input code is normalised to an integer padded to 10 characters, so
        /// "00532" becomes "532" followed by seven spaces. A non-numeric or null-to-int failing
        /// code throws. On a match the row is marked "SUCCESS", a positive NCapital is multiplied
        /// by 100000, and CScripCode becomes the stored SCRIP_CD; otherwise the remark is
        /// "MissingScripCode".
        /// </summary>
        public System.Collections.Generic.List<ScripIssueSizeSC> CheckScripCode(List<Model.ScripIssueSizeSC> vScripIssueSize, string tcExchangecode)
        {
            var ldt = new DataTable();
            lcQuery = "select distinct(nvl(n_listed_capital,0)*100) n_listed_capital,scrip_cd from isincodes s";

            lcQuery = lcQuery + " where s.firm_number=:firm_number and s.exch = :exch";

            lcQuery = lcQuery + " and trans_year in  (select max(trans_year) from isincodes s1 ";
            lcQuery = lcQuery + " where s1.firm_number=s.firm_number and s.exch=s1.exch and s1.scrip_cd=s.scrip_cd) ";
            var loAdapter = new OracleDataAdapter(lcQuery, lib.gcConn);
            loAdapter.SelectCommand.BindByName = true;
            loAdapter.SelectCommand.Parameters.Add("firm_number", OracleDbType.Char).Value = lib.gcFirmnumber;
            loAdapter.SelectCommand.Parameters.Add("exch", OracleDbType.Char).Value = tcExchangecode;
            lib.moDataadapter = loAdapter;
            int rcount = lib.moDataadapter.Fill(ldt);
            foreach (var _vScripIssueSize in vScripIssueSize)
            {
                // The filter value is built from an integer, so the literal in the
                // DataTable.Select expression contains only digits and spaces.
                DataRow[] lrFoundrows = ldt.Select("scrip_cd='" + Convert.ToString(Convert.ToInt32(_vScripIssueSize.CScripCode)).PadRight(10, ' ') + "'");
                if (lrFoundrows == null)
                {
                    _vScripIssueSize.CRemark = "MissingScripCode";
                }
                else
                {
                    if (lrFoundrows.Count() == 0)
                    {
                        _vScripIssueSize.CRemark = "MissingScripCode";
                    }
                    else
                    {
                        _vScripIssueSize.CRemark = "SUCCESS";
                        // Example: an NCapital of 12.5 becomes 1,250,000; zero or negative values
                        // are left unchanged.
                        if (_vScripIssueSize.NCapital > 0)
                            _vScripIssueSize.NCapital = _vScripIssueSize.NCapital * 100000;
                        // If several rows share the padded code, the first one returned by Select
                        // is used.
                        _vScripIssueSize.CScripCode = lrFoundrows[0].Field<string>("SCRIP_CD");
                    }
                }
            }

            return vScripIssueSize;
        }
        /// <summary>
        /// Uploads the named file from the download folder, logs the action, and runs the contract
        /// multiplier procedure, which returns a message file name, a number and an output path. It
        /// downloads the message file and then the output file, and returns "message|number|path".
        /// Any failure is raised again as a new Exception carrying the message.
        /// </summary>
        public string GetFOContractMultiplier(string tcfilename, string tcExchangecode, GetDirPath tcOutputlocation)
        {
            string tcmessage = string.Empty;
            var lrabtable = new DataTable();
            string download_path1 = string.Empty;
            string download_path;
            try
            {
                download_path = bllBase.getDownloadPath();
                // GetFileInFolder rejects names that would leave the download folder before the
                // upload is attempted.
                WebRequestput.Serverfileupload("", GetFileInFolder(download_path, tcfilename), tcfilename, lib);
                gcErrormessage = lib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                string tcformname = "Contract Multiplier";
                dalLDClassLibrary moLDcls = new dalLDClassLibrary(CurrUserObj);
                moLDcls.OptionHistory("General segment", tcformname, 1584, "EXP", tcExchangecode, "", 0, true, 1);
                // The two branches differ only in the procedure name; NSE uses
                // pr_contractmultiplier_NSE.
                if (tcExchangecode == "NSE")
                {
                    loComm = gLdDatabase.GetStoredProcCommand("pr_contractmultiplier_NSE");
                    gLdDatabase.AddInParameter(loComm, "ifirmnumber", DbType.String, CurrUserObj.FirmNumber);
                    gLdDatabase.AddInParameter(loComm, "itrans_year", DbType.String, CurrUserObj.FinancialYear);
                    gLdDatabase.AddInParameter(loComm, "ifilename", DbType.String, tcfilename);
                    gLdDatabase.AddInParameter(loComm, "idirpath", DbType.String, tcOutputlocation.DirPath);
                    gLdDatabase.AddInParameter(loComm, "iexch", DbType.String, tcExchangecode);
                    gLdDatabase.AddOutParameter(loComm, "omessage", DbType.AnsiString, 2000);
                    gLdDatabase.AddOutParameter(loComm, "outputfilename1", DbType.Int32, 500);
                    gLdDatabase.AddOutParameter(loComm, "outputfilepath", DbType.AnsiString, 2000);
                }
                else
                {
                    loComm = gLdDatabase.GetStoredProcCommand("pr_contractmultiplier");
                    gLdDatabase.AddInParameter(loComm, "ifirmnumber", DbType.String, CurrUserObj.FirmNumber);
                    gLdDatabase.AddInParameter(loComm, "itrans_year", DbType.String, CurrUserObj.FinancialYear);
                    gLdDatabase.AddInParameter(loComm, "ifilename", DbType.String, tcfilename);
                    gLdDatabase.AddInParameter(loComm, "idirpath", DbType.String, tcOutputlocation.DirPath);
                    gLdDatabase.AddInParameter(loComm, "iexch", DbType.String, tcExchangecode);
                    gLdDatabase.AddOutParameter(loComm, "omessage", DbType.AnsiString, 2000);
                    gLdDatabase.AddOutParameter(loComm, "outputfilename1", DbType.Int32, 500);
                    gLdDatabase.AddOutParameter(loComm, "outputfilepath", DbType.AnsiString, 2000);
                }

                int i = gLdDatabase.ExecuteNonQuery(loComm);
                string arrmessage = Convert.ToString(gLdDatabase.GetParameterValue(loComm, "omessage"));
                int outputfile = Convert.ToInt32(gLdDatabase.GetParameterValue(loComm, "outputfilename1"));
                string outputfilepath = Convert.ToString(gLdDatabase.GetParameterValue(loComm, "outputfilepath"));
                // omessage is treated as a file name to fetch into the download folder; a blank
                // value skips both downloads.
                if (!String.IsNullOrWhiteSpace(arrmessage))
                {
                    WebRequestput.Serverfiledownload("", arrmessage, "", bllBase.getDownloadPath() + arrmessage, lib);
                    gcErrormessage = lib.gcErrormessage;
                    // The output file is fetched only when the first download reports a status
                    // starting with "OK"; any other status blanks arrmessage, so the caller sees
                    // an empty first field.
                    if (!String.IsNullOrWhiteSpace(gcErrormessage) && gcErrormessage.Substring(0, 2) == "OK")
                    {
                        WebRequestput.Serverfiledownload("", outputfilepath, "", bllBase.getDownloadPath() +
                            outputfilepath, lib);
                        gcErrormessage = lib.gcErrormessage;
                        if (ErrorHelper.HasError(gcErrormessage))
                            throw new Exception(gcErrormessage);

                    }
                    else
                        arrmessage = "";


                }
                // Example: a blank omessage with outputs 0 and "" gives "|0|".
                tcmessage = "" + arrmessage + "|" + outputfile.ToString() + "|" + outputfilepath;

            }
            catch (System.Exception excep)
            {
                // Both paths rethrow, so the return below is reached only on success.
                tcmessage = excep.Message;
                if (ErrorHelper.HasError(tcmessage))
                    throw new Exception(tcmessage);
                throw new Exception(tcmessage);

            }
            finally
            {

                DBConnection.Kill(lib);

            }
            return tcmessage;
        }


        /// <summary>
        /// The first argument is used as the firm_number key, not as a name. The literal value
        /// "PHILIP" instead calls Makesegmentzero(lib) and returns "SUCCESS" or "FAIL" without
        /// logging. Any other value logs the option and sets firmmasters.firm_name for that firm
        /// number. Failures come back as the exception message; a null new name fails at ToString
        /// and is returned the same way.
        /// </summary>
        public string UpdateFirmName(string tcoldfirmname, string tcnewfirmname)
        {
            string tcMessage = string.Empty;

            try
            {
                if (tcoldfirmname == "PHILIP")
                {
                    Galvetro.Kotakaddon moobj = new Galvetro.Kotakaddon();
                    bool lcresult = moobj.Makesegmentzero(lib);
                    gcErrormessage = lib.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);
                    // The return inside try still runs the finally, so lib's connection is
                    // released on this path too.
                    return lcresult ? "SUCCESS" : "FAIL";
                }
                else
                {
                    string tcformname = "FirmName";
                    dalLDClassLibrary moLDcls = new dalLDClassLibrary(CurrUserObj);
                    moLDcls.OptionHistory("General segment", tcformname, 719, "EXP", "", "", 0, true, 1);
                    lcQuery =
                        "update firmmasters set firm_name=:firm_name" +
                        " where firm_number=:firm_number";
                    loComm = gLdDatabase.GetSqlStringCommand(lcQuery);
                    gLdDatabase.AddInParameter(loComm, "firm_name", DbType.String, tcnewfirmname.ToString());
                    // AnsiStringFixedLength binds the key as fixed-length text for comparison with
                    // the firm_number column.
                    gLdDatabase.AddInParameter(loComm, "firm_number", DbType.AnsiStringFixedLength, tcoldfirmname.ToString());
                    gLdDatabase.ExecuteNonQuery(loComm);
                    tcMessage = "SUCCESS";
                }
            }
            catch (System.Exception excep)
            {
                tcMessage = excep.Message;
                if (tcMessage != null)
                    return tcMessage;
            }
            finally
            { DBConnection.Kill(lib); }
            return tcMessage;


        }
        #region ClientAnnexure
        /// <summary>
        /// Logs the action, then asks the inspection helper for the KYC annexure table of the
        /// exchange, using lib's connection. An error in lib is thrown and rethrown when HasError
        /// flags it; an exception it does not flag is swallowed and the table held at that point is
        /// returned, which is the empty new table if the helper never returned.
        /// </summary>
        public DataTable GetClientAnnexure(string tcExchangeCode)
        {
            string tcmessage = string.Empty;
            DataTable dtTable = new DataTable();
            var inspectionofbooksofaccountsbll = new Inspection.Inspectionofbooksofaccounts();

            try
            {
                string tcformname = "Client Annexure";
                dalLDClassLibrary moLDcls = new dalLDClassLibrary(CurrUserObj);
                moLDcls.OptionHistory("General segment", tcformname, 1373, "EXP", "", "", 0, true, 1);

                dtTable = inspectionofbooksofaccountsbll.getKycannexure(tcExchangeCode, lib);
                tcmessage = lib.gcErrormessage;
                if (ErrorHelper.HasError(tcmessage))
                    throw new Exception(tcmessage);

            }
            catch (System.Exception excep)
            {
                tcmessage = excep.Message;
                if (ErrorHelper.HasError(tcmessage))
                    throw new Exception(tcmessage);
            }//end of trycatch
            finally
            {
                DBConnection.Kill(lib);
                // The helper is disposed after lib's connection is released.
                inspectionofbooksofaccountsbll.Dispose();

                inspectionofbooksofaccountsbll = null;
            }

            return dtTable;
        }
        #endregion
        #region sebimtf import

        /// <summary>
        /// Logs the action, resolves the file inside the download folder, and hands it to
        /// ImpSEBIMTF along with the exchange and operation. The helper's boolean result is
        /// returned and its table comes back through tblSebimtf.
        /// </summary>
        public bool GetSebiMtfdata(string tcExchange, string tcfilename, string tcOperation, out DataTable tblSebimtf)
        {
            bool lnRetValue = false;
            string lcMessage = string.Empty;
            string download_path = string.Empty;
            // Assigning the out table first means the caller always gets a table, even when an
            // exception is raised before the helper runs.
            tblSebimtf = new DataTable();
            try
            {
                string tcformname = "Sebi MTF";
                dalLDClassLibrary moLDcls = new dalLDClassLibrary(CurrUserObj);
                moLDcls.OptionHistory("Company Issue Size details", tcformname, 2556, "EXP", "", "", 0, true, 1);

                download_path = bllBase.getDownloadPath();
                genfunction genfunctionbll = new genfunction();
                lnRetValue = genfunctionbll.ImpSEBIMTF(lib, tcExchange, GetFileInFolder(download_path, tcfilename), out tblSebimtf,
                    tcOperation);
                lcMessage = lib.gcErrormessage;
                if (ErrorHelper.HasError(lcMessage))
                    throw new Exception(lcMessage);
            }
            catch (System.Exception excep)
            {
                lcMessage = excep.Message;
                if (ErrorHelper.HasError(lcMessage))
                    throw new Exception(lcMessage);
            }//end of trycatch
            finally
            {
                DBConnection.Kill(lib);
            }
            return lnRetValue;
        }
        #endregion

        /// <summary>
        /// Uploads CsCm6.sql and C6Trans.sql from the outbound folder under Path, joined with
        /// backslashes. It then runs pr_InitializeAccountGroupMaps when CheckAccountGroup is 1 and
        /// pr_filedataimport when CheckAccount is 1, each on its own connection and transaction.
        /// The method returns "OK", or the text "Error while updating CS/CM - " followed by the
        /// exception message.
        /// </summary>
        public string UpdateCheckSQL(Int32 CheckAccountGroup, Int32 CheckAccount, string Path,
            GetDirPath tcOutputLocation)
        {

            string filename = "CsCm6.sql";
            ftpservertransfer.WebRequestput.Serverfileupload("",  Path + "\\outbound\\" + filename,filename,lib);
            filename = "C6Trans.sql";
            ftpservertransfer.WebRequestput.Serverfileupload("", Path + "\\outbound\\" + filename, filename, lib);

            // This throw happens before any connection is opened.
            gcErrormessage = lib.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
            {
                throw new Exception(gcErrormessage);
            }



            string lcmessage = String.Empty;
            string lcScript = string.Empty;
            string lcConnstr = string.Empty;
            string loadtype = string.Empty;

            // These connections come from DBHelper.GetMyconn rather than lib.gcConn, so their
            // transactions are separate from lib's connection.
            lcConnstr = DBHelper.GetMyconn(CurrUserObj);
            OracleConnection conn1 = new OracleConnection(lcConnstr);
            conn1.Open();

            OracleConnection conn2 = new OracleConnection(lcConnstr);
            conn2.Open();

            OracleTransaction trn1 = null;
            trn1 = conn1.BeginTransaction();

            OracleTransaction trn2 = null;
            trn2 = conn2.BeginTransaction();

            OracleCommand cmd = new OracleCommand();
            cmd.Connection = conn2;

            try
            {
                // Any value other than 1 skips this step; the same holds for CheckAccount below.
                if (CheckAccountGroup == 1)
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Connection = conn1;
                    cmd.Transaction = trn1;
                    cmd.CommandText = "pr_InitializeAccountGroupMaps";
                    OracleParameter firm_number =
                        new OracleParameter("ifirmnumber", OracleDbType.Char, 10);
                    firm_number.Value = CurrUserObj.FirmNumber;
                    cmd.Parameters.Add(firm_number);
                    OracleParameter finyear = new OracleParameter("ifinyear", OracleDbType.Char, 9);
                    finyear.Value = CurrUserObj.FinancialYear;
                    cmd.Parameters.Add(finyear);
                    OracleParameter ieffcountry = new OracleParameter("ieffcountry", OracleDbType.Char, 100);
                    ieffcountry.Value = CurrUserObj.Country;
                    cmd.Parameters.Add(ieffcountry);
                    OracleParameter p_ifilepath = new OracleParameter("ifilepath", OracleDbType.Char, 100);
                    p_ifilepath.Value = "CsCm6.sql";
                    cmd.Parameters.Add(p_ifilepath);
                    OracleParameter p_idirpath = new OracleParameter("idirpath", OracleDbType.Char, 100);
                    p_idirpath.Value = tcOutputLocation.DirPath;
                    cmd.Parameters.Add(p_idirpath);
                    int j = cmd.ExecuteNonQuery();
                    // This commit stands on its own, so a later failure in pr_filedataimport does
                    // not undo the account group maps.
                    trn1.Commit();
                }
                // Clearing runs on every path, so the second procedure never receives the first
                // one's parameters.
                cmd.Parameters.Clear();
                if (CheckAccount == 1)
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Connection = conn2;
                    cmd.Transaction = trn2;
                    cmd.CommandText = "pr_filedataimport";

                    OracleParameter firm_number = new OracleParameter("ifirmnumber", OracleDbType.Char, 10);
                    firm_number.Value = CurrUserObj.FirmNumber;
                    cmd.Parameters.Add(firm_number);
                    OracleParameter finyear = new OracleParameter("ifinyear", OracleDbType.Char, 9);
                    finyear.Value = CurrUserObj.FinancialYear;
                    cmd.Parameters.Add(finyear);
                    OracleParameter ieffcountry = new OracleParameter("ieffcountry", OracleDbType.Char, 100);
                    ieffcountry.Value = CurrUserObj.Country;
                    cmd.Parameters.Add(ieffcountry);
                    OracleParameter p_ifilepath = new OracleParameter("ifilepath", OracleDbType.Char, 100);
                    p_ifilepath.Value = "C6Trans.sql";
                    cmd.Parameters.Add(p_ifilepath);
                    OracleParameter p_idirpath = new OracleParameter("idirpath", OracleDbType.Char, 100);
                    p_idirpath.Value = tcOutputLocation.DirPath;
                    cmd.Parameters.Add(p_idirpath);
                    int j = cmd.ExecuteNonQuery();
                    trn2.Commit();
                }

                cmd.Dispose();
                lcmessage = "OK";
                return lcmessage;
            }
            catch (Exception ex)
            {
                lcmessage = "Error while updating CS/CM - " + ex.Message;
                // On failure the transaction references are dropped; the connections themselves
                // are closed in the finally block.
                if ((trn1 != null | conn1.State == ConnectionState.Open))
                    trn1 = null;

                if ((trn2 != null | conn2.State == ConnectionState.Open))
                    trn2 = null;
            }
            finally
            {
                // Both connections are closed and disposed whatever the outcome, and lib's
                // connection is released as well.
                if ((conn1 != null))
                {
                    conn1.Close();

                    conn1.Dispose();
                    trn1 = null;
                }
                if ((conn2 != null))
                {
                    conn2.Close();
                    conn2.Dispose();
                    trn2 = null;
                }
                DBConnection.Kill(lib);
            }

            return lcmessage;
        }

        #region Fundtransfer details
        /// <summary>
        /// Logs a fund transfer export for the transaction date, then passes all series codes,
        /// tags, file settings and purpose to AsianRepyExport along with lib and a new
        /// ldclasslibrary. An error text in lib becomes an exception. With no catch block, any
        /// exception reaches the caller after the connection is released and the helper disposed.
        /// </summary>
        public System.Data.DataSet GetFundsTransferDet(string tcFiletouse, int tnchkClientbocode, string tcFilepath, string tcPySeriescode, string tcPySeriestag, string tcReSeriescode, string tcReSeriestag, string tcJvSeriescode, string tcJvSeriestag, DateTime dtTransactiondate, string tcExchange, int tnPurpose)
        {
            string lcmessage = String.Empty;
            DataSet ldataset = new DataSet();
            Prisavex.Dravano prisavexbll = new Prisavex.Dravano();
            try
            {

                new dalLDClassLibrary(CurrUserObj).OptionHistory("General segment", "Asian Bank " + dtTransactiondate.ToString("dd-MMM-yy") + "- Fund transfer file export", 1328, "EXP", "", "", 0, true, 1);
                ldataset = prisavexbll.AsianRepyExport(lib, new Ldcommon.ldclasslibrary(), tcFiletouse, tnchkClientbocode, tcFilepath, tcPySeriescode, tcPySeriestag, tcReSeriescode, tcReSeriestag, tcJvSeriescode, tcJvSeriestag, dtTransactiondate, tcExchange, tnPurpose);
                lcmessage = lib.gcErrormessage;
                if (ErrorHelper.HasError(lcmessage))
                {
                    throw new Exception(lcmessage);
                }


            }
            finally
            {
                DBConnection.Kill(lib);
                prisavexbll.Dispose();
                prisavexbll = null;
            }
            return ldataset;
        }

        #endregion

        /// <summary>
        /// Logs a GST computation entry whose text depends on the option, then builds the export
        /// DataSet from QuavetiaExport using the download folder and all three dates. An error text
        /// in lib becomes an exception, which is rethrown to the caller.
        /// </summary>
        public DataSet GetGstDetails(string tcExchange, DateTime tdTransDate, DateTime tdStartDate, DateTime tdEndDate,
            string tcoptionType)
        {
            string lcmessage = string.Empty;
            DataSet ldataset = new DataSet();
            Pritalixbank.PritaLix pritalixbankbll = new Pritalixbank.PritaLix();
            // Option "C" describes a single transaction date; any other option describes the
            // period from start date to end date.
            if (tcoptionType == "C")
                new dalLDClassLibrary(CurrUserObj).OptionHistory("GST Computaion for " + tdTransDate.ToString("dd-MMM-yy") + "- GST Computation file export",
                    2660, "IMP");
            else
                new dalLDClassLibrary(CurrUserObj).OptionHistory("GST Computaion for period " + tdStartDate.ToString("dd-MMM-yy") + " - "
                    + tdEndDate.ToString("dd-MMM-yy") + "- GST Computation file export", 2660, "IMP");
            try
            {
                ldataset = pritalixbankbll.QuavetiaExport(bllBase.getDownloadPath(), tcExchange, tdTransDate,
                    tdStartDate, tdEndDate, tcoptionType, lib);
                lcmessage = lib.gcErrormessage;
                if (ErrorHelper.HasError(lcmessage))
                {
                    throw new Exception(lcmessage);
                }
            }
            catch (System.Exception excep)
            {
                throw excep;
            }
            finally
            {
                // The connection is released and the helper disposed before the DataSet is
                // returned or the exception leaves the method.
                DBConnection.Kill(lib);
                pritalixbankbll.Dispose();
                pritalixbankbll = null;
            }
            return ldataset;
        }


    }


}
