/*
 * Provides data access for trading members, voucher series and firm notification settings.
 * `dalTradingMemberMaster` and `dalVouSeriesMaster` each keep the current user and a `Database`
 * resolved from that user. Each write first records an `OptionHistory` entry and then runs an
 * Oracle stored procedure, returning "SUCCESS" or the exception message instead of throwing.
 * `GetEmailfaxatomates` works on a connection owned by the passed `ldclasslibrary`. It fills a
 * `DataTable` through an `OracleDataAdapter` and reports its outcome through that object's
 * `gcErrormessage`, closing the connection whenever it gives up.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using System.Data.OleDb;
using Microsoft.VisualBasic;
using System.Collections.Concurrent;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Web;



namespace DAL
{
    /// <summary>
    /// Trading-member master access: one method builds the list query as text, and the other runs
    /// the insert/update/delete procedure.
    /// </summary>
    public class dalTradingMemberMaster : DAL.DalDispose
    {
        /// <summary>
        /// Set in the constructor and fetched again at the start of `ExProcTradingmemberMast`, so
        /// each write uses the database for the user's current settings.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database DataBase;
        private Model.modUser _CurrUserObj;
        string strResult;

        // variable decleration part
        Ldcommon.ldclasslibrary loldclasslibrary = null;

        /// <summary>
        /// The user is stored first because both `DBHelper.GetDatabase` and
        /// `DBConnection.Initconnection` read it through `CurrUserObj`.
        /// </summary>
        public dalTradingMemberMaster(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this.loldclasslibrary = new Ldcommon.ldclasslibrary();
            DataBase = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, this.loldclasslibrary, "");
        }

        private Model.modUser CurrUserObj
        {
            get { return this._CurrUserObj; }
            set { this._CurrUserObj = value; }
        }

        /// <summary>
        /// Returns SQL text without running it, so the caller must execute it. The query takes the
        /// members for the user's financial year and firm, plus every member whose `FIRM_NO` is
        /// null.
        /// </summary>
        public string getTradingmemberdetails()
        {
            string lcSqlstatement = "";
            // Only the first four characters of `FinancialYear` are compared, so a shorter value
            // makes `Substring` throw here. Single quotes are doubled so the value stays inside
            // the literal.
            lcSqlstatement = lcSqlstatement + @" SELECT A.ICEXCHCODE, A.ICTMCODE, A.ICTMCLICODE, A.ICTMTMNAME FROM LDTRADINGMEMBER A where A.FINANCIAL_YEAR = '" + CurrUserObj.FinancialYear.Substring(0, 4).Replace("'", "''") + @"'";
            // Appending "" turns a null `FirmNumber` into an empty string before `Replace`, so the
            // filter becomes `FIRM_NO = ''` rather than throwing.
            lcSqlstatement = lcSqlstatement + " and FIRM_NO = '" + (CurrUserObj.FirmNumber + "").Replace("'", "''") + @"'";
            // `UNION` also drops duplicate rows between the firm-specific and firm-less halves.
            lcSqlstatement += " UNION SELECT B.ICEXCHCODE, B.ICTMCODE, B.ICTMCLICODE, B.ICTMTMNAME FROM LDTRADINGMEMBER B ";
            lcSqlstatement += " WHERE B.FIRM_NO IS NULL ";

            // The select is logged as history every time the query text is requested, even if the
            // caller never runs it.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CTPCSTBRSD", "SELECT LDTRADINGMEMBER", 1538, "S", "", "", 0, true, 1);
            return lcSqlstatement;
        }
        /// <summary>
        /// Any exception, including one from building the log entry, is caught and its message
        /// returned. Callers must compare the result with "SUCCESS" to detect failure.
        /// </summary>
        public string ExProcTradingmemberMast(Model.TradingMemberParam vGetProcsTradingParam, string UserAction)
        {
            string strResult = null;
            DataBase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand myCommSel = default(DbCommand);
            try
            {
                string strdatalog = "LDPROC_TRADINGMEMBER = '" + vGetProcsTradingParam.icExchcode + "'" +
                     " | ICEXCHCODE = '" + vGetProcsTradingParam.icTmcode + "'" +
                     " | ICTMCODE = '" + vGetProcsTradingParam.icTmclicode + "'" +
                     " | ICTMCLICODE = '" + ((UserAction == "I") ? "INSERT" : (UserAction == "U" ? "UPDATE" : "DELETE")) + "'";
                // Uses the first character of `icuact` as the history action, so an empty `icuact`
                // throws here and the procedure is never called.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CTPCSTBRSD", strdatalog, 1538, vGetProcsTradingParam.icuact.Substring(0, 1), vGetProcsTradingParam.icExchcode, "", 0, true, 1);
                myCommSel = DataBase.GetStoredProcCommand("LDPROC_TRADINGMEMBER");
                // Parameter names are matched to the procedure's arguments by name and must stay
                // identical to them.
                DataBase.AddInParameter(myCommSel, "ICFIRMNUMBER", System.Data.DbType.String, vGetProcsTradingParam.icfirmnumber);
                DataBase.AddInParameter(myCommSel, "INFINANCIALYEAR", System.Data.DbType.String, vGetProcsTradingParam.inFinancialyear);
                DataBase.AddInParameter(myCommSel, "ICEXCHCODE", System.Data.DbType.String, vGetProcsTradingParam.icExchcode);
                DataBase.AddInParameter(myCommSel, "ICTMCODE", System.Data.DbType.String, vGetProcsTradingParam.icTmcode);
                DataBase.AddInParameter(myCommSel, "ICTMCLICODE", System.Data.DbType.String, vGetProcsTradingParam.icTmclicode);
                DataBase.AddInParameter(myCommSel, "ICCLIENTCODE", System.Data.DbType.String, vGetProcsTradingParam.icClientcode);
                DataBase.AddInParameter(myCommSel, "ICUACT", System.Data.DbType.String, vGetProcsTradingParam.icuact);
                // The affected-row count is not checked. Any call that does not throw is reported
                // as "SUCCESS", even one that changed no rows.
                int lnResstatus = DataBase.ExecuteNonQuery(myCommSel);
                strResult = "SUCCESS";

            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }
            finally
            {
                // The command is null when an exception occurred before `GetStoredProcCommand`,
                // hence the check.
                if (myCommSel != null)
                {
                    myCommSel.Dispose();
                }
            }
            return strResult;
        }


    }

    /// <summary>
    /// Voucher-series master access. A single method sends inserts and updates to one procedure and
    /// deletes to another.
    /// </summary>
    public class dalVouSeriesMaster : DAL.DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database DataBase;
        private Model.modUser _CurrUserObj;
        public dalVouSeriesMaster(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            DataBase = DBHelper.GetDatabase(this.CurrUserObj);
        }

        private Model.modUser CurrUserObj
        {
            get { return this._CurrUserObj; }
            set { this._CurrUserObj = value; }
        }
        /// <summary>
        /// `UserAction` picks the procedure: "I" or "U" sends the full series record, and "D" sends
        /// only the key fields. Failures come back as the exception message, and success as
        /// "SUCCESS".
        /// </summary>
        public string ExProcVovSeriesMast(Model.GetVoucharSeriesParam vGetProcVovSeriesMastExeParm, string UserAction)
        {
            string strResult = null;
            DataBase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand myCommSel = default(DbCommand);
            try
            {
                // `UserAction.Substring(0, 1)` throws on an empty action. That exception is caught
                // below, so the method returns its message and no procedure runs.
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory("CTPCSTBRSD", "LDPROC_VOUCHER_SERIES = '" + vGetProcVovSeriesMastExeParm.ICSERIRSCODE + "' | ICUSERACTION = '" + UserAction, 59, UserAction.Substring(0, 1), vGetProcVovSeriesMastExeParm.ICEXCHANGECODE, "", 0, true, 1);
                if (UserAction == "I" || UserAction == "U")
                {
                    myCommSel = DataBase.GetStoredProcCommand("LDPROC_VOUCHER_SERIES");
                    //******* Input variables *******
                    DataBase.AddInParameter(myCommSel, "ICFIRMNUMBER", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICFIRMNUMBER);
                    DataBase.AddInParameter(myCommSel, "ICFINANCIALYEAR", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICFINANCIALYEAR);
                    DataBase.AddInParameter(myCommSel, "ICSERIRSCODE", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICSERIRSCODE);
                    DataBase.AddInParameter(myCommSel, "ICSERIESDESCRIPTION", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICSERIESDESCRIPTION);
                    DataBase.AddInParameter(myCommSel, "ICSERIESBRANCH", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICSERIESBRANCH);
                    DataBase.AddInParameter(myCommSel, "ICSERIESTAG", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICSERIESTAG);
                    DataBase.AddInParameter(myCommSel, "ICSERIESTYPE", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICSERIESTYPE);
                    DataBase.AddInParameter(myCommSel, "IDSERIESDATE", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.IDSERIESDATE);
                    DataBase.AddInParameter(myCommSel, "ICSERIESMONTH", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICSERIESMONTH);
                    DataBase.AddInParameter(myCommSel, "INLASTSERIESNUMBER", System.Data.DbType.Int32, vGetProcVovSeriesMastExeParm.INLASTSERIESNUMBER);
                    DataBase.AddInParameter(myCommSel, "INSERIESCORRELATE", System.Data.DbType.Int32, vGetProcVovSeriesMastExeParm.INSERIESCORRELATE);
                    DataBase.AddInParameter(myCommSel, "ICEXCHANGECODE", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICEXCHANGECODE);
                    DataBase.AddInParameter(myCommSel, "ICBANKCODE", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICBANKCODE);
                    // The action passed to the procedure comes from the parameter object, not from
                    // the `UserAction` argument that chose this branch, so the two must agree.
                    DataBase.AddInParameter(myCommSel, "ICUSERACTION", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICUSERACTION); // I/U/D
                }
                else if (UserAction == "D")
                {
                    // The delete uses a different procedure, keyed by firm, financial year, series
                    // tag and series code only.
                    myCommSel = DataBase.GetStoredProcCommand("LDPROC_VOUCHER_SERIES_MASTER");
                    //******* Input variables *******
                    DataBase.AddInParameter(myCommSel, "ICFIRMNUMBER", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICFIRMNUMBER);
                    DataBase.AddInParameter(myCommSel, "ICFINANCIALYEAR", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICFINANCIALYEAR);
                    DataBase.AddInParameter(myCommSel, "ICSERIESTAG", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICSERIESTAG);
                    DataBase.AddInParameter(myCommSel, "ICSERIRSCODE", System.Data.DbType.String, vGetProcVovSeriesMastExeParm.ICSERIRSCODE);
                }
                // The affected-row count is ignored. Only an exception turns the result into
                // something other than "SUCCESS".
                int lnResstatus = DataBase.ExecuteNonQuery(myCommSel);
                strResult = "SUCCESS";
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }
            finally
            {
                if (myCommSel != null)
                {
                    myCommSel.Dispose();
                }
            }
            return strResult;
        }
    }

    /// <summary>
    /// Reads firm notification settings through a connection supplied and owned by the caller.
    /// </summary>
    public class GetEmailfaxatomates : DAL.DalDispose
    {

        /// <summary>
        /// Of its arguments, only `tcMainstring` and `loldclasslibrary` affect the result. It
        /// returns the filled table, or null with the reason left in
        /// `loldclasslibrary.gcErrormessage`.
        /// </summary>
        public DataTable GetEmailfaxatomatesdetails(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring,
                                      string tcBackend, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string lcSqlstatement = string.Empty;
            string lcColumnstringarr = string.Empty;

            try
            {
                DataTable lodatatable = new DataTable();
                // The connection must already be open; this method never opens it.
                if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Failed to connect to the database.";
                    return null;
                }
                else
                {
                    // Check if 32-bit process is running on 64-bit OS
                    if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                    {
                        // When a 32-bit process runs on a 64-bit OS, the method closes the
                        // caller's connection and returns null before any query runs.
                        loldclasslibrary.gcErrormessage = "Cannot establish a firebird connection from Server process.Use firebird connection from exe instead.";


                        if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loldclasslibrary.gcConn.Close();
                        }
                        return null;

                    }
                }


                lcSqlstatement = " SELECT LDITEM.FIRM_NO, DACC.INOTIFICATION from LDITEM LDITEM  ";
                lcSqlstatement += " INNER JOIN DTL_FIRM_SETTING DACC ON DACC.ICUCC = LDITEM.FIRM_NO LEFT JOIN LDNOTIFICATIONTYPE CNOTI ON DACC.INOTIFICATION=CNOTI.INOTIFICATIONTYPE";
                // The firm number is sent as the bind variable `:FIRMNO` rather than joined into
                // the text. It is added to the adapter below.
                lcSqlstatement = lcSqlstatement + " where LDITEM.FIRM_NO = :FIRMNO";
                lcSqlstatement += " and DACC.INOTIFICATION is not null";
                // `rownum>=0` holds for every row, so it leaves the result unchanged.
                lcSqlstatement += "  and rownum>=0";

                // `tcMainstring` is appended as raw SQL directly after the last condition, so it
                // must begin with its own connector such as " and ...".
                if (tcMainstring != string.Empty)
                {
                    lcSqlstatement += tcMainstring;
                }

                OracleDataAdapter loDataadapter = new OracleDataAdapter(lcSqlstatement, loldclasslibrary.gcConn);
                // A null `gcFirmnumber` is bound as `DBNull`. `FIRM_NO = NULL` matches no row, so
                // the table comes back empty.
                loDataadapter.SelectCommand.Parameters.Add("FIRMNO", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                // The adapter is kept on the shared library object, where other code holding that
                // object can reach it after this call.
                loldclasslibrary.moDataadapter = loDataadapter;
                int lnres = loldclasslibrary.moDataadapter.Fill(lodatatable);
                // The row count is glued to "SUCCESS" without a separator. For example, 3 rows
                // give "SUCCESS3", so callers should test with a prefix match.
                loldclasslibrary.gcErrormessage = "SUCCESS" + lodatatable.Rows.Count.ToString();
                return lodatatable;
            }
            catch (Exception ex)
            {

                // `i` stays 0 unless the stack trace has a "line" match past its first character.
                // Then `i` is parsed from the text beginning six characters after the first
                // "line".
                int i = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line[^\r]*"))
                {
                    if (Conversion.Val(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line[^\r]*").Index) > 0)
                    {
                        i = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6));
                    }

                }

                loldclasslibrary.gcErrormessage = "Exception error message :" + ex.Message + Environment.NewLine + "Exception Function :" + System.Reflection.MethodBase.GetCurrentMethod().Name + "| On Line " + i;
                // On failure the caller's connection is closed, so the caller must reopen it
                // before reusing `loldclasslibrary`.
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                // The user id and login IP address are passed as one concatenated string with no
                // separator.
                loldclasslibrary.WriteToErrorLog("DAL", ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");
                return null;

            }
        }
    }

    
}
