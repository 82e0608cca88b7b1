/*
 * Data-access classes for IVR master details, GST and ad hoc client exports, subscription charges
 * and Petra staging reports. Most take the current user and pass a new Ldcommon library handle to
 * DBConnection.Initconnection in the constructor. Their methods then log the call through
 * OptionHistory with a function id and run a library routine, SQL or PL/SQL. Afterwards they read
 * the handle's gcErrormessage and throw if ErrorHelper reports an error. PetraReportdl instead
 * connects on each call with explicit credentials to the reporting database and, for the BO ETL
 * type, first moves the date back to a trading day.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.ServiceModel;

namespace DAL
{
    /// <summary>
    /// Logs an IVR request and reports any error left on the library handle; it reads no rows of
    /// its own.
    /// </summary>
    public class dalIVRmaster : DalDispose
    {
        private Database _DataBase;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _currUserObj;
        /// <summary>
        /// Holds the last error text copied from objLdClass.gcErrormessage after a library call.
        /// </summary>
        private string _cErrorMsg;

        /// <summary>
        /// Library handle shared by every call on this instance; library routines report failures
        /// through its gcErrormessage rather than by throwing.
        /// </summary>
        Ldcommon.ldclasslibrary objLdClass = null;
        /// <summary>
        /// Replaced with a new table on each call, so a table returned earlier is not changed by
        /// later calls.
        /// </summary>
        DataTable ds = null;

        /// <summary>
        /// Constructor which creates connection to the database.
        /// </summary>
        public dalIVRmaster(Model.modUser vCurrUserObj)
        {
            // The handle must exist before Initconnection receives it, and CurrUserObj must be set
            // before GetDatabase reads it.
            objLdClass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            _DataBase = DBHelper.GetDatabase(CurrUserObj);
            // The returned text is ignored here; methods check objLdClass.gcErrormessage instead.
            DBConnection.Initconnection(CurrUserObj, objLdClass, "");
        }

        /// <summary>
        /// Gets or sets the current user details
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        /// <summary>
        /// Get IvrMasterDetails
        /// </summary>
        /// <returns></returns>
        public DataTable GetIvrMasterDetails(string tcCommodityFirmFilter, string tcFilePath, out string tcOutputFile)
        {
            ds = new DataTable();
            String logData = "tcCommodityFirmFilter : " + tcCommodityFirmFilter + "";
            dalLDClassLibrary dalClass = new dalLDClassLibrary(CurrUserObj);
            // Logs the filter under module "IVR" with function id 2400; a filter of "ABC" is
            // logged as "tcCommodityFirmFilter : ABC".
            dalClass.OptionHistory("IVR", logData, 2400, "", "", "", 0, true);
            tcOutputFile = tcFilePath = string.Empty;
            // No library routine runs in this method, so any error found here was left on the
            // handle by earlier work such as Initconnection.
            _cErrorMsg = objLdClass.gcErrormessage;
            if (ErrorHelper.HasError(_cErrorMsg))
            {
                throw new Exception(_cErrorMsg);
            }
            return ds;
        }

    }

    /// <summary>
    /// Runs the GST export and the ad hoc client export for a start and end date, releasing the
    /// library connection after each call.
    /// </summary>
    public class dalSCSIGstExport : DalDispose
    {
        private Database _DataBase;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _currUserObj;
        private string _cErrorMsg;
        Ldcommon.ldclasslibrary objLdClass = null;


        /// <summary>
        /// Constructor which creates connection to the database.
        /// </summary>
        public dalSCSIGstExport(Model.modUser vCurrUserObj)
        {
            objLdClass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            _DataBase = DBHelper.GetDatabase(CurrUserObj);
            string errorMsg = DBConnection.Initconnection(CurrUserObj, objLdClass, "");
        }

        /// <summary>
        /// Gets or sets the current user details
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        /// <summary>
        /// Gets Gstdetails
        /// </summary>
        /// <returns></returns>
        public DataTable GetGstdetails(DateTime tdStartdate, DateTime tdEnddate)
        {
            // Created per call and disposed in the finally block, whether the export succeeds or
            // throws.
            Sydalia.utinew objgstclass = new Sydalia.utinew();
            try
            {
                // Both dates are logged as day-month-four-digit-year text joined by " | ".
                string LogData = "Startdate : " + tdStartdate.ToString("dd-MM-yyyy") + " | " + "Enddate : " + tdEnddate.ToString("dd-MM-yyyy") + " |";
                dalLDClassLibrary dalClass = new dalLDClassLibrary(CurrUserObj);
                // Function id 2669 under ManagementInfo; the ad hoc export below logs 2685 under
                // the same module.
                dalClass.OptionHistory("ManagementInfo", LogData, 2669, "", "", "", 0, true);

                DataTable dt = new DataTable();
                // gstExport uses the shared handle and leaves any failure text on it, which is why
                // the error check follows.
                dt = objgstclass.gstExport(objLdClass, tdStartdate, tdEnddate);
                _cErrorMsg = objLdClass.gcErrormessage;
                if (ErrorHelper.HasError(_cErrorMsg))
                {
                    throw new Exception(_cErrorMsg);
                }
                return dt;
            }
            finally
            {
                // Runs on success and on the thrown error alike; the connection on the handle is
                // killed before the export object is disposed.
                DBConnection.Kill(objLdClass);
                objgstclass.Dispose();
                objgstclass = null;
            }
        }

        //added for Export for Adhoc clients
        /// <summary>
        /// getClientAdhocDtls
        /// </summary>
        /// <returns></returns>
        public DataTable getClientAdhocDtls(DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable dt = new DataTable();
            try
            {
                string LogData = "Startdate : " + tdStartdate.ToString("dd-MM-yyyy") + " | " + "Enddate : " + tdEnddate.ToString("dd-MM-yyyy") + " |";
                dalLDClassLibrary dalClass = new dalLDClassLibrary(CurrUserObj);
                dalClass.OptionHistory("ManagementInfo", LogData, 2685, "", "", "", 0, true);

                string strsql = string.Empty, errormsg = string.Empty;

                // Builds an anonymous PL/SQL block that sets the firm, opens
                // ADHOCBILLINGCLIENT.TXT with mode 'R' from the firm's data location and calls
                // fptdat.getadhocclientdtls for the date range.
                StringBuilder strstrAdhocClntDtls = new StringBuilder();
                strstrAdhocClntDtls.AppendLine("Declare");
                strstrAdhocClntDtls.AppendLine("	cinewerr clplib.err_rt;");
                strstrAdhocClntDtls.AppendLine("	rfpt_layout libsup.lp_pointer;");
                strstrAdhocClntDtls.AppendLine("BEGIN");
                // The firm number is placed in the block as a quoted literal, so it must contain
                // no single quote to keep the block valid.
                strstrAdhocClntDtls.AppendLine("    clplib.setfirm('" + CurrUserObj.FirmNumber + "'); ");
                strstrAdhocClntDtls.AppendLine("	rfpt_layout := libsup.openfile(clplib.cfirm_data,'ADHOCBILLINGCLIENT.TXT','R'); ");
                // The dates travel as dd-MM-yyyy text, so the procedure receives strings rather
                // than date values.
                strstrAdhocClntDtls.AppendLine("	fptdat.getadhocclientdtls('" + tdStartdate.ToString("dd-MM-yyyy") + "'");
                strstrAdhocClntDtls.AppendLine("	, '" + tdEnddate.ToString("dd-MM-yyyy") + "'");
                strstrAdhocClntDtls.AppendLine("	);");
                strstrAdhocClntDtls.AppendLine("END;");

                // The block runs through a fresh dalLDClassLibrary for the current user, which
                // replaces the empty table created above.
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(strstrAdhocClntDtls.ToString(), true);

                // The error is read from this class's handle, not from the dalLDClassLibrary that
                // ran the block.
                errormsg = objLdClass.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                {
                    throw new Exception(errormsg);
                }
                return dt;
            }
            finally
            {
                // Only the connection is released here; this method creates no library object that
                // needs disposing.
                DBConnection.Kill(objLdClass);
            }
        }

    }

    /// <summary>
    /// Reads exchange lookups and posts subscription charges through the cash journal library,
    /// using the connection opened in the constructor.
    /// </summary>
    public class dalSubScrpChg : DalDispose
    {
        private Database _DataBase;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _currUserObj;
        private string _cErrorMsg;
        Ldcommon.ldclasslibrary objLdClass = null;
        DataTable ds = null;

        /// <summary>
        /// Constructor which creates connection to the database.
        /// </summary>
        public dalSubScrpChg(Model.modUser vCurrUserObj)
        {
            objLdClass = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            _DataBase = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, objLdClass, "");
        }

        /// <summary>
        /// Gets or sets the current user details
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        /// <summary>
        /// Gets all fields from lookup table
        /// </summary>
        /// <returns>All Lookup and Description of form D05-EXCHANGE</returns>       
        public DataTable GetLookup()
        {
            string cSql = string.Empty;
            // Returns enabled D05-EXCHANGE rows; nvl treats a null disabled flag as 'F', so such
            // rows are included and only 'T' rows are dropped.
            cSql = "Select Lookup,Description from clplib.lib_lut where formcode = 'D05-EXCHANGE' and nvl(disabled,'F')<> 'T'";
            var CHangeData = new dalLDClassLibrary(CurrUserObj).LD_DataTable(cSql, true);

            if (CHangeData != null && CHangeData.Rows.Count > 0)
                return CHangeData;
            else
                return CHangeData;
        }

        /// <summary>
        /// Charges the subscription charges
        /// </summary>
        /// <returns>Subscription charge data</returns>       
        public DataTable GetSubScrpCharge(DateTime tdTransactiondate, int tnDatasessionid, string tcFilepath, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcSpecialjv, string tcOffsetaccount, DateTime tdJournaldate, string tcSpecialbooktypecode, int tnSpecialvallan, out string tcOutputfile, string tcChargesfilter)
        {
            String LogData = "Transaction Date  : " + tdTransactiondate.ToString("dd-MM-yyyy") + " |";
            string cModuleId = "ManagementInfo";
            int FunctionId = 2590;
            dalLDClassLibrary dalClass = new dalLDClassLibrary(CurrUserObj);
            // Unlike the other logging calls, this one also records the exchange code, special
            // book type code and special vallan number, under function id 2590.
            dalClass.OptionHistory(cModuleId, LogData, FunctionId, "", tcExchcode, tcSpecialbooktypecode, tnSpecialvallan, true);

            tcOutputfile = string.Empty;
            // The caller's tcFilepath is replaced by the download path, so the value passed in is
            // never used.
            tcFilepath = bllBase.getDownloadPath();
            cashandjournal.cashjournal objCash = new cashandjournal.cashjournal();
            // Subscriptionchargesdebit writes the output file name through its out argument and
            // leaves any failure text on the handle.
            ds = objCash.Subscriptionchargesdebit(tdTransactiondate, objLdClass, tnDatasessionid, tcFilepath, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcSpecialjv, tdJournaldate, tcSpecialbooktypecode, tnSpecialvallan, out tcOutputfile, tcChargesfilter);

            _cErrorMsg = objLdClass.gcErrormessage;
            if (ErrorHelper.HasError(_cErrorMsg))
            {
                throw new Exception(_cErrorMsg);
            }
            return ds;
        }

    }

    /// <summary>
    /// Data Access Layer for Petra Report Module
    /// </summary>
    public class PetraReportdl : DalDispose
    {
        /// <summary>
        /// Holds the error text for this report class.
        /// </summary>
        private string _cErrorMsg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Database _currentDatabase;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static OracleDatabase _currentOracleDatabase;

        Ldcommon.ldclasslibrary objLdClass = null;
        Model.modUser _currUserObj = null;
        DataSet _dsTable = null;
        StringBuilder _strSQL = null;

        /// <summary>
        /// constructor which creates connection to the database.
        /// </summary>
        public PetraReportdl(Model.modUser currUser)
        {
            // Opens the library connection for the user; the parameterless constructor skips this,
            // which the report methods do not need since they connect with explicit credentials.
            objLdClass = new Ldcommon.ldclasslibrary();
            _currUserObj = currUser;
            string errorMsg = DBConnection.Initconnection(currUser, objLdClass, "");
        }

        /// <summary>
        /// constructor
        /// </summary>
        public PetraReportdl()
        { }

        /// <summary>
        /// Gets or sets the CurrentDatabase
        /// </summary>
        public static Database currentDatabase
        {
            get { return _currentDatabase; }
            set { _currentDatabase = value; }
        }

        /// <summary>
        /// Gets or sets the CurrentOracleDatabase
        /// </summary>
        public static OracleDatabase currentOracleDatabase
        {
            get { return _currentOracleDatabase; }
            set { _currentOracleDatabase = value; }
        }



        /// <summary>
        /// Get petra report data
        /// </summary>
        /// <returns>Datatable</returns>
        public DataTable GetPetraReport(string UserName, string Password, string Datastring, string Firmno, DateTime TranDate, string EtlType, out string Path, out DateTime TDate)
        {
            // TDate starts as the requested date and changes only in the BO branch, so callers
            // learn the date actually reported.
            TDate = TranDate;
            DbCommand cmd = null;
            DataSet ds = null;
            string path = string.Empty;
            // currentDatabase is local to this call. LastTradeDate opens its own from the same
            // arguments.
            Database currentDatabase = DBConnection.GetDatabase(UserName, Password, Datastring, ReportingDbConstants.ReportingDb);
            ds = new DataSet();
            // Appends the ETL type to a log file in the download folder on every call, with no
            // line break before it.
            File.AppendAllText(string.Format("{0}/LDPetraReportStagingException.txt", bllBase.getDownloadPath()), "EtlType : " + EtlType);
            try
            {
                // A null EtlType throws here, inside the try, so it reaches the caller as a
                // FaultException.
                if (EtlType.Equals(PetraReportConstants.ETLTYPEBO))
                {
                    // The BO search starts from the day before TranDate; a Monday gives Sunday,
                    // weekend days are skipped, so it ends on Friday if that day has a trade date
                    // row.
                    TranDate = LastTradeDate(UserName, Password, Datastring, TranDate.AddDays(-1), Firmno);
                    TDate = TranDate;
                    cmd = currentDatabase.GetStoredProcCommand(PetraReportConstants.USP_STAGING_PETRA_REPORTS);
                    ((OracleCommand)cmd).Parameters.Add(PetraReportConstants.PRO_OUT1, OracleDbType.RefCursor, ParameterDirection.Output);
                    currentDatabase.AddInParameter(cmd, PetraReportConstants.FIRM_NUMBER, DbType.String, Firmno);
                    currentDatabase.AddInParameter(cmd, PetraReportConstants.XTRAN_DATE, DbType.Date, TranDate);
                    // Trade tag 1 marks the BO run; the other branch passes 0 and otherwise builds
                    // the same command with the unchanged date.
                    currentDatabase.AddInParameter(cmd, PetraReportConstants.XtradeTag, DbType.Int32, 1);
                    ds = currentDatabase.ExecuteDataSet(cmd);
                }
                else
                {
                    cmd = currentDatabase.GetStoredProcCommand(PetraReportConstants.USP_STAGING_PETRA_REPORTS);
                    OracleParameter op = ((OracleCommand)cmd).Parameters.Add(PetraReportConstants.PRO_OUT1, OracleDbType.RefCursor, ParameterDirection.Output);
                    currentDatabase.AddInParameter(cmd, PetraReportConstants.FIRM_NUMBER, DbType.String, Firmno);
                    currentDatabase.AddInParameter(cmd, PetraReportConstants.XTRAN_DATE, DbType.Date, TranDate);
                    currentDatabase.AddInParameter(cmd, PetraReportConstants.XtradeTag, DbType.Int32, 0);
                    ds = currentDatabase.ExecuteDataSet(cmd);
                }

                StringBuilder sbuffer = new StringBuilder();
                // Reads the report path from the REPORTS row of clplib.cons; if several rows
                // match, the first is used, and if none match the path stays empty.
                StringBuilder strsql = sbuffer.Append("select path from clplib.cons where catagory='REPORTS'");
                cmd = currentDatabase.GetSqlStringCommand(Convert.ToString(sbuffer));
                DataSet dspath = currentDatabase.ExecuteDataSet(cmd);

                if (dspath != null)
                {
                    // Only the first result table is read, and it must exist for this check.
                    if (dspath.Tables[0].Rows.Count > 0)
                    {
                        path = Convert.ToString(dspath.Tables[0].Rows[0]["PATH"]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including from LastTradeDate or the log write inside the try,
                // reaches the caller as a FaultException carrying only the message text.
                throw new FaultException(ex.Message.ToString());
            }
            // Path is set only once the try block finishes, so on the normal path it is either the
            // read path or empty.
            Path = path;
            // Returns the first table from the staging procedure's cursor, or null when the result
            // has no tables.
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    return ds.Tables[0];

                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get last date for petra report
        /// </summary>
        /// <param name="UserName">username</param>
        /// <param name="Password">password</param>
        /// <param name="DataString">datestring</param>
        /// <param name="dt">date</param>
        /// <returns>DateTime</returns>
        public DateTime LastTradeDate(string UserName, string Password, string DataString, DateTime dt, string Firmno)
        {
            // Marks the start of the trading-date search in the same log file, beginning with a
            // line break.
            File.AppendAllText(string.Format("{0}/LDPetraReportStagingException.txt", bllBase.getDownloadPath()), "\n Bo Report starting here =>" + dt.ToString());
            try
            {
                DataSet ds = null;
                StringBuilder sbMain = new StringBuilder();
                Database currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, ReportingDbConstants.ReportingDb);
                // Lists distinct trade dates, newest first, for branch codes that end with the
                // firm number.
                sbMain.Append("select distinct xdate from trnover where branchcode like :branchcode order by xdate desc");
                DbCommand cmd = currentDatabase.GetSqlStringCommand(Convert.ToString(sbMain));
                // The leading % with the upper-cased firm makes the match a suffix test; firm
                // "ab12" becomes "%AB12", which matches "XAB12".
                currentDatabase.AddInParameter(cmd, "branchcode", DbType.String, "%" + Firmno.ToUpperInvariant());
                ds = currentDatabase.ExecuteDataSet(cmd);

                if (ds != null)
                {
                    // With no rows the xdate test is false, so only Saturdays and Sundays are
                    // stepped over.
                    DataTable dt_2 = ds.Tables[0];
                    // Steps back one day at a time while dt is a Saturday or Sunday or matches no
                    // xdate row. Weekends are always skipped, so a Sunday start ends on Friday at
                    // the earliest. Equality compares the full DateTime, so a time part on dt
                    // never matches a row. A null xdate makes Field<DateTime> throw.
                    while ((dt_2.Rows.Count > 0 ? !dt_2.AsEnumerable().Any((DataRow row) => dt.Equals(row.Field<DateTime>("xdate"))) : false) || dt.DayOfWeek == DayOfWeek.Sunday || dt.DayOfWeek == DayOfWeek.Saturday)
                    {
                        dt = dt.AddDays(-1);
                    }
                }
                // Logs the date the search settled on before returning it.
                File.AppendAllText(string.Format("{0}/LDPetraReportStagingException.txt", bllBase.getDownloadPath()), "\n Bo Report ended here =>" + dt.ToString());

                return dt;
            }
            catch (Exception)
            {

                throw;
            }

        }
    }
}
