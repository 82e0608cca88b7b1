/*
 * A data-access layer for one firm: it reads transaction types, pledgees, the next cheque number
 * and trading dates from Oracle, forwards client, branch, product, bank and beneficiary lookups to
 * Ldcommon.ldclasslibrary, and runs ad-hoc SQL and a digital-document stored procedure. Most
 * methods share one pattern: build SQL from _viewState values (firm number, financial year) and
 * run it through the shared loCommon helper, or hand loCommon to a Ldcommon method. They then copy
 * loCommon.gcErrormessage into the lcErrormessage field and throw if it reports an error. Every
 * method passes loCommon to DBConnection.Kill in a finally block, so this happens on success and
 * on failure alike.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalLDClassLibrary
    {
        #region Processing Methods
        /// <summary>
        /// Returns each transaction type code that appears at least once in Trans for the current
        /// firm, with its Transtype name. The distinct subquery makes a code used in many Trans
        /// rows come back once. None of the parameters shape the query; only _viewState.FirmNumber
        /// does.
        /// </summary>
        public DataTable GetNarrationDetails(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            DataTable ldt_ret = null;
            try
            {


                string lcSqlCursor = "";
                lcSqlCursor = lcSqlCursor + "Select b.Transtypecode,b.Transtype from ";
                lcSqlCursor = lcSqlCursor + "Transtype b inner join ";
                lcSqlCursor = lcSqlCursor + "(Select Distinct Transtypecode from Trans ";
                lcSqlCursor = lcSqlCursor + "where FIRMNO=" + this._viewState.FirmNumber + ") a on (a.Transtypecode=b.Transtypecode)";

                // The error state is read from loCommon after the call rather than caught, so a
                // failed query still returns here and is only turned into an exception by the
                // check below.
                ldt_ret = loCommon.Ld_Datatable(lcSqlCursor);

                lcErrormessage = loCommon.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return ldt_ret;
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
        }
        /// <summary>
        /// tcMainstring has two roles. The exact, case-sensitive value "NEW" selects the
        /// schema-only query. Any other value is appended as raw SQL, together with tcstring,
        /// inside the firm-filtered subquery.
        /// </summary>
        public DataTable GetPledgeeDetails(string tcMainstring, string tcstring)
        {
            DataTable ldt_ret = null;
            try
            {


                string lcStr = "";
                if ((tcMainstring == "NEW"))
                {
                    lcStr = string.Empty;
                    lcStr += " Select Distinct Pledgeeid,Bankcode,Payee from Pledgee ";
                    // 1=0 matches no row, so the caller gets an empty table that still carries the
                    // Pledgeeid, Bankcode and Payee columns.
                    lcStr += " Where 1=0 ";
                    lcStr = lcStr + " and firmno=" + this._viewState.FirmNumber + " Order By 1 Desc ";
                    ldt_ret = loCommon.Ld_Datatable(lcStr);
                }
                else
                {
                    lcStr = string.Empty;
                    lcStr += " select distinct PLEDGEEID,BANKCODE,PAYEE from ( Select a.PLEDGEEID,a.BANKCODE,a.PAYEE from PLEDGEE a ";
                    lcStr = lcStr + " where a.FIRMNO = " + _viewState.FirmNumber + "  ";
                    // Both fragments are pasted straight after the FIRMNO condition, so each must
                    // start with its own connector (for example " and ..."). Blank or whitespace
                    // fragments are skipped.
                    if (!string.IsNullOrWhiteSpace(tcstring))
                        lcStr += tcstring;
                    if (!string.IsNullOrWhiteSpace(tcMainstring))
                        lcStr += tcMainstring;
                    // The outer distinct removes duplicate pledgee rows, and "Order By 1 desc"
                    // sorts on PLEDGEEID, newest id first.
                    lcStr += " ) b Order By 1 desc ";
                    ldt_ret = loCommon.Ld_Datatable(lcStr);
                }

                lcErrormessage = loCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);

                return ldt_ret;
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
        }

        /// <summary>
        /// Proposes the next cheque number for a client and series (PLEDGEEID_I) within the current
        /// financial year. Both codes must parse as long; anything else, including null, throws
        /// before any SQL is built.
        /// </summary>
        public DataTable getLastChequeNo(string ClientCode, string SeriesTag)
        {
            DataTable ldt_ret = null;
            try
            {
                ldt_ret = new DataTable();

                long lnClientCode, lnSeriesTag;
                if (!long.TryParse(ClientCode, out lnClientCode) || !long.TryParse(SeriesTag, out lnSeriesTag))
                    throw new Exception("Invalid Client Code Or Series");

                string lcStr = string.Empty;

                // MAX+1 is taken per CHEQUEPAYEE/PAYEE group, so several payees give several rows.
                // For example, one payee with cheques 101 to 105 gives a single row with CHEQUENO
                // 106. CREDIT is always the constant 0.
                lcStr += " SELECT NVL(MAX(a.CHEQUENO),0)+1 CHEQUENO, a.CHEQUEPAYEE PAYEETOBEPRINTED, 0 CREDIT, b.PAYEE ";
                lcStr += " FROM CHEQUE a left join PLEDGEE b ";
                lcStr += " on (a.FIRMNO = b.FIRMNO AND a.PLEDGEEID_I = b.PLEDGEEID) ";
                lcStr = lcStr + " WHERE a.FIRMNO = " + this._viewState.FirmNumber + " AND a.CLIENTCODE = " + lnClientCode + " AND a.PLEDGEEID_I = " + lnSeriesTag
                    + " AND a.FINYEAR = " + this._viewState.FinancialYear.Substring(0, 4) + "  GROUP BY a.CHEQUEPAYEE, b.PAYEE ";

                ldt_ret = loCommon.Ld_Datatable(lcStr);
                lcErrormessage = loCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);

                // With GROUP BY, a client with no cheques yields no rows at all rather than a row
                // with NVL's 0. This block supplies the starting row instead: CHEQUENO 1, CREDIT
                // 0, and both payee columns null.
                if (ldt_ret != null && ldt_ret.Rows.Count == 0 && ldt_ret.Columns.Contains("CHEQUENO") && ldt_ret.Columns.Contains("CREDIT"))
                {
                    DataRow ldr_New = ldt_ret.NewRow();
                    ldr_New["CHEQUENO"] = 1;
                    ldr_New["CREDIT"] = 0;
                    ldt_ret.Rows.Add(ldr_New);
                }

                return ldt_ret;
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
        }
        /// <summary>
        /// Lists clients through Ldcommon.ldclasslibrary. When tcPreFinYear is non-blank and
        /// differs from the current year, the view state is switched to that year and the
        /// connection is re-initialised, so the list comes from the other year's data.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend, string tcPreFinYear = "")
        {
            DataTable ldt_ret = null;
            try
            {
                string CurFinYr = this._viewState.FinancialYear;
                if (!String.IsNullOrWhiteSpace(tcPreFinYear))
                    if (tcPreFinYear != this._viewState.FinancialYear)
                    {

                        string lcString = this._viewState.DataString;
                        this._viewState.FinancialYear = tcPreFinYear;
                        string lcconn = DBConnection.Initconnection(this._viewState, loCommon, "");
                    }
                ldt_ret = new DataTable();

                string lcstring = string.Empty;
                Ldcommon.ldclasslibrary loAddon = new Ldcommon.ldclasslibrary();
                ldt_ret = loAddon.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, tcBackend, loCommon);
                // After the delegate returns, the original year is written back to both loCommon
                // and _viewState, so later calls on this instance see the current year again.
                loCommon.gcFinancialyear = CurFinYr;
                this._viewState.FinancialYear = CurFinYr;
                lcErrormessage = loCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);


                return ldt_ret;
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
        }
        /// <summary>
        /// Forwards to getBranchmaster with the shared loCommon; the only local logic is turning
        /// loCommon's error message into an exception.
        /// </summary>
        public DataTable GetBranchMaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            DataTable ldt_ret = null;
            try
            {
                ldt_ret = new DataTable();
                Ldcommon.ldclasslibrary lcAddon = new Ldcommon.ldclasslibrary();
                ldt_ret = lcAddon.getBranchmaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcBackend, loCommon);
                lcErrormessage = loCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                return ldt_ret;
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
        }
        /// <summary>
        /// Same forwarding pattern as GetBranchMaster, for the product master. This overload takes
        /// no backend argument.
        /// </summary>
        public DataTable GetProductMaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            DataTable ldt_ret = null;
            try
            {

                ldt_ret = new DataTable();
                Ldcommon.ldclasslibrary lcmaster = new Ldcommon.ldclasslibrary();
                ldt_ret = lcmaster.getProductmaster(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, loCommon);
                lcErrormessage = loCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                return ldt_ret;
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
        }
        /// <summary>
        /// Unlike most methods here, success means the message begins with "OK". Any other prefix
        /// throws, and a message shorter than two characters makes Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DataTable getsetupparameters(int tnDatasessionid, int tnAngleselection)
        {
            DataTable ldt_ret = null;
            try
            {
                ldt_ret = loCommon.getsetupparameters(tnDatasessionid, tnAngleselection);

                lcErrormessage = loCommon.gcErrormessage;
                if (lcErrormessage.Substring(0, 2) != "OK")
                    throw new Exception(lcErrormessage);

                return ldt_ret;
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
        }
        /// <summary>
        /// Calls the database function GETLASTTRADEDDATEFCN for the firm with a date and a day
        /// count, and returns the first cell of the one-row DUAL result as a string.
        /// </summary>
        public string LastTradedDate(DateTime date, int NoofDays)
        {
            DataTable ldt_ret = null;
            try
            {
                // The date is written as an Oracle ANSI DATE literal in yyyy-MM-dd form, so the
                // time of day and the server's date settings play no part.
                string lcSql = "SELECT GETLASTTRADEDDATEFCN (" + this._viewState.FirmNumber + ", DATE '" + date.ToString("yyyy-MM-dd") + "', " + NoofDays + ") FROM DUAL";
                ldt_ret = loCommon.Ld_Datatable(lcSql);
                lcErrormessage = loCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(ODBCError.ErrorList(lcErrormessage + " "));
                }

                // If the query yields no row, Rows[0] throws IndexOutOfRangeException rather than
                // returning an empty string.
                return ldt_ret.Rows[0][0].ToString();
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
        }
        /// <summary>
        /// Fetches the beneficiary master with fixed arguments: session 0, alias "LD" and empty
        /// filter strings. Only the selection mode can be chosen, and it defaults to 1. Success is
        /// judged by the same "OK" prefix rule as getsetupparameters.
        /// </summary>
        public DataTable getBenMaster(int tnAngleselection = 1)
        {
            DataTable ldt_ret = new DataTable();
            try
            {
                Ldcommon.ldclasslibrary lcAddon = new Ldcommon.ldclasslibrary();
                ldt_ret = lcAddon.getBenmaster(tnAngleselection, 0, "LD", "", "", "", loCommon);
                string lcerrormessage = loCommon.gcErrormessage;
                if (lcerrormessage.Substring(0, 2) != "OK")
                    throw new Exception(lcerrormessage);
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
            return ldt_ret;

        }
        /// <summary>
        /// Forwards to getClientbankdetails with the shared loCommon and raises loCommon's error
        /// message, if any, as an exception.
        /// </summary>
        public DataTable getClientBankDetails(int tnAngleselection, int tnDatasessionid, string tcDbfAlias, string tcMainString, string tcSubString)
        {
            DataTable ldt_ret = null;
            try
            {
                Ldcommon.ldclasslibrary lcAddon = new Ldcommon.ldclasslibrary();

                ldt_ret = lcAddon.getClientbankdetails(tnAngleselection, tnDatasessionid, tcDbfAlias, tcMainString, tcSubString, loCommon);
                lcErrormessage = loCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);


                return ldt_ret;
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
        }
        /// <summary>
        /// The result is inverted relative to the name: true means the setting is absent or blank.
        /// For example, a key present with the value "  " returns true.
        /// </summary>
        public bool ConfigAppSetting(string Params)
        {
            if ((System.Configuration.ConfigurationManager.AppSettings[Params] != null) && !string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings[Params]))
                return false;
            else
                return true;
        }
        /// <summary>
        /// Registers a file with the UTILITIES.DIGITALDOC_SP procedure. Params must hold at least
        /// six entries: [1] source file, [2] record type (Int16 text), [3] file path, [4] effect
        /// date, [5] firm code. It connects with the login, password and key from app settings
        /// rather than the current user's, although pc_user still comes from _viewState.UserName.
        /// </summary>
        public String CallCdslExport(List<String> Params)
        {
            if (ConfigAppSetting("CdslExportPath") || ConfigAppSetting("Login_ID") || ConfigAppSetting("LoginPassword") || ConfigAppSetting("Key"))
                throw new Exception("Mandatory Settings In Config File Is Missing");
            string lcString = string.Empty;
            OracleTransaction lco_Txn = null;
            try
            {
                string lc_Acccode = string.Empty;
                int ln_User_Id = 1;
                string mainSql = string.Empty;

                mainSql = DBHelper.QueryCreator("ESIGN_Verification_SP2", "FIRMCODE = " + Params[5]);
                modUser lo_View = new modUser();
                lo_View.UserName = System.Configuration.ConfigurationManager.AppSettings["Login_ID"];
                lo_View.Password = System.Configuration.ConfigurationManager.AppSettings["LoginPassword"];
                lo_View.DataString = System.Configuration.ConfigurationManager.AppSettings["Key"];
                Database db = DBConnection.GetDatabase(lo_View);
                DbCommand cmd = null;
                cmd = db.GetSqlStringCommand(mainSql);
                // The two cursor parameters make the query return two tables. The first gives the
                // origin account code (pcorigin), and the second gives the user id, which stays 1
                // when that table has no rows.
                DBHelper.AddCursor(ref cmd, " tABATMSTCDS");
                DBHelper.AddCursor(ref cmd, " tcminacune");
                DataSet ds = db.ExecuteDataSet(cmd);
                if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                    lc_Acccode = ds.Tables[0].Rows[0][0].ToString();
                if (ds != null && ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                    ln_User_Id = Convert.ToInt16(ds.Tables[1].Rows[0][0].ToString());

                    // This check runs on every call, not only when the user-id row was found; the
                    // preceding if covers just the line after it. File.Copy is called without
                    // overwrite, so it throws if the export folder already holds a file of that
                    // name.
                    if (File.Exists(Params[1]))
                    {
                        File.Copy(Params[1], System.Configuration.ConfigurationManager.AppSettings["CdslExportPath"] + "\\" + Path.GetFileName(Params[1]));
                        // Once copied, only the bare file name is sent as pc_newfname, since the
                        // file now sits in the configured export folder.
                        Params[1] = Path.GetFileName(Params[1]);
                    }
                cmd = db.GetStoredProcCommand("UTILITIES.DIGITALDOC_SP");
                db.AddOutParameter(cmd, "po_err", DbType.AnsiString, 5000);
                db.AddOutParameter(cmd, "po_error", DbType.Int32, 5000);
                db.AddInParameter(cmd, "pn_user", DbType.Int16, ln_User_Id);
                db.AddInParameter(cmd, "pc_dbf_alias", DbType.String, "Dbf_Con_Rms");
                db.AddInParameter(cmd, "pc_filepath", DbType.String, Params[3]);
                db.AddInParameter(cmd, "pc_newfname", DbType.String, Params[1]);
                db.AddInParameter(cmd, "pc_user", DbType.String, _viewState.UserName);
                db.AddInParameter(cmd, "pool", DbType.String, DateTime.Today.ToString("yyyy-MM-dd"));
                db.AddInParameter(cmd, "ptime", DbType.String, DateTime.Now.ToString("11/11/1111 hh:mm:ss"));
                db.AddInParameter(cmd, "pcorigin", DbType.String, lc_Acccode);
                db.AddInParameter(cmd, "pcrecordtype", DbType.Int16, Convert.ToInt16(Params[2]));
                db.AddInParameter(cmd, "pcdocument", DbType.String, "CDSL_ESIGN");
                db.AddInParameter(cmd, "pctablename", DbType.String, "");
                db.AddInParameter(cmd, "pnkeyvalue", DbType.Int16, 0);
                db.AddInParameter(cmd, "pceffectdate", DbType.String, Params[4]);
                db.AddInParameter(cmd, "pcexternalreference", DbType.String, "CDSL_ESIGN");
                db.AddInParameter(cmd, "pnexternalreferenceno", DbType.Int16, 0);
                db.AddInParameter(cmd, "pcdataprovider", DbType.String, "NSDL");
                // The ref cursor outputs are added on the Oracle command directly, so db must be
                // an Oracle-backed database or this cast throws InvalidCastException.
                OracleParameter p_Cur1 = ((OracleCommand)cmd).Parameters.Add("po_rejmst", OracleDbType.RefCursor, System.Data.ParameterDirection.Output);
                OracleParameter p_Cur2 = ((OracleCommand)cmd).Parameters.Add("po_rejtran", OracleDbType.RefCursor, System.Data.ParameterDirection.Output);
                ds = db.ExecuteDataSet(cmd);
                lcString = Convert.ToString(db.GetParameterValue(cmd, "po_err"));
                int ln_po_error = Convert.ToInt32(db.GetParameterValue(cmd, "po_error"));
                // The procedure reports success through po_error. Any value below 1 is treated as
                // failure, and the text in po_err becomes the exception message.
                if (ln_po_error < 1)
                    throw new Exception(lcString);

            }
            catch (Exception ex)
            {
                // The message and stack trace are logged before rethrowing, because the new
                // exception below carries only a message.
                bllBase.FileWrite("Error_cdsl_call_logs.txt",ex.Message +Environment.NewLine+ ex.StackTrace);
                if (lco_Txn != null && lco_Txn.Connection != null)
                    lco_Txn.Rollback();
                String lcstring = string.Empty;
                // If ErrorHelper recognises the message, its translated text in lcstring is
                // thrown; otherwise the raw message is.
                if (ErrorHelper.HasError(ex.Message, out lcstring))
                    throw new Exception(lcstring);
                else
                    throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
            return "";
        }
        /// <summary>
        /// Same shape as LastTradedDate, but GETNEXTTRADEDDATEFCN receives no firm number, and "
        /// here " rather than a single space is appended before the error text is passed to
        /// ODBCError.ErrorList.
        /// </summary>
        public string NextTradedDate(DateTime date, int NoofDays)
        {
            DataTable ldt_ret = null;
            try
            {
                ldt_ret = loCommon.Ld_Datatable("SELECT GETNEXTTRADEDDATEFCN (DATE '" + date.ToString("yyyy-MM-dd") + "', " + NoofDays + ") FROM DUAL");
                lcErrormessage = loCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(ODBCError.ErrorList(lcErrormessage + " here "));
                }

                return ldt_ret.Rows[0][0].ToString();
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
        }
        /// <summary>
        /// Runs the given SQL on a database obtained from DBHelper with the current view state
        /// rather than through loCommon, and returns the affected-row count from ExecuteNonQuery.
        /// </summary>
        public int UpdateRecord(string lcSql)
        {
            try
            {
                Database Db = DBHelper.GetDatabase(_viewState);
                DbCommand cmd = Db.GetSqlStringCommand(lcSql);
                int result = Db.ExecuteNonQuery(cmd);
                return result;
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
        }
        #endregion
        /// <summary>
        /// Runs one statement on loCommon's open connection inside its own transaction, committing
        /// right after ExecuteNonQuery. gcConn must already be open, or BeginTransaction throws.
        /// </summary>
        public int OraExecute(string lcSqlstring)
        {
            int result = 0;
            try
            {
                OracleTransaction ora_rans = null;
                ora_rans = loCommon.gcConn.BeginTransaction();
                OracleCommand ora_Comm = new OracleCommand();
                ora_Comm = new OracleCommand();
                ora_Comm.CommandType = CommandType.Text;
                ora_Comm.Connection = loCommon.gcConn;
                ora_Comm.Transaction = ora_rans;
                ora_Comm.CommandText = lcSqlstring;
                result = ora_Comm.ExecuteNonQuery();
                ora_rans.Commit();
            }
            catch (Exception ex)
            {
                // Only the message is carried forward, so callers lose the original exception type
                // and stack trace.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(loCommon);
            }
            return result;
        }

    }
}
