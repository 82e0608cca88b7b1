/*
 * Fetches job status and report data from the database named "LDDB", connecting with the caller's
 * user name, password and data string and filtering by firm number and, where used, financial
 * year. Most methods call a stored procedure whose rows come back through one Oracle ref cursor
 * output parameter, which ExecuteDataSet loads as the first table. Every public method first calls
 * DBConnection.GetDatabase and stores the result in the thread-static currentDatabase, then builds
 * its command on that Database. Every method except chkJob appends the exception text to
 * Errorlog.txt under bllBase.getDownloadPath() and rethrows. getUkUsReport and getStatement also
 * append their inputs to that file before querying.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;

namespace DAL
{
    /// <summary>
    /// Holds no instance state. The only state is the static database field, so creating a new
    /// instance for each call costs nothing and changes nothing.
    /// </summary>
    public class JobReportDal
    {
        #region DB
        /// <summary>
        /// Each thread gets its own slot, which starts out null on that thread. Reading
        /// currentDatabase before any method on the same thread has assigned it gives null.
        /// </summary>
        [ThreadStatic]
        private static Database database;

        /// <summary>
        /// The backing field is thread-static, so all instances on one thread share one Database. Every method assigns
        /// it from its own credentials before building a command.
        /// </summary>
        public static Database currentDatabase
        {
            get
            {
                return database;
            }

            set
            {
                database = value;
            }
        }
        #endregion

        public JobReportDal()
        {


        }
        /// <summary>
        /// Stamps matching jobs with the database clock, then reads execution time and status for
        /// the job type, firm and year. The update matches JobName as a substring, so "EOD" stamps
        /// every job whose name contains EOD. The select is not filtered by name, so the table can
        /// hold rows for several jobs of that type. There is no try/catch, so errors reach the
        /// caller without a log entry.
        /// </summary>
        public DataTable chkJob(string UserName, string Password, string DataString, string JobName, string jobtype, string FirmNumber, int FinancialYear)
        {
            DataSet dsRes = null;
            StringBuilder strQry = new StringBuilder();

            currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "LDDB");
            // The wildcards are concatenated inside SQL, so JobName stays a bound value. Oracle
            // ignores null in ||, so a null JobName turns the pattern into '%%', which matches
            // every non-null job name.
            strQry.Append("update nsejob set last_execution_time = sysdate where job_name like '%' || :JobName || '%' ");
            DbCommand updCommand = currentDatabase.GetSqlStringCommand(Convert.ToString(strQry));
            currentDatabase.AddInParameter(updCommand, "JobName", DbType.String, JobName);
            currentDatabase.ExecuteNonQuery(updCommand);
            // The builder is reused. Without Clear, the select would be appended after the update
            // text and the second command would fail.
            strQry.Clear();
            strQry.Append("select last_execution_time Exe_date, status Status from nsejob where job_type = :JobType and firm_number = :FirmNumber and financial_year = :FinancialYear ");

            DbCommand sqlstring = currentDatabase.GetSqlStringCommand(Convert.ToString(strQry));
            currentDatabase.AddInParameter(sqlstring, "JobType", DbType.String, jobtype);
            currentDatabase.AddInParameter(sqlstring, "FirmNumber", DbType.String, FirmNumber);
            currentDatabase.AddInParameter(sqlstring, "FinancialYear", DbType.Int32, FinancialYear);
            dsRes = currentDatabase.ExecuteDataSet(sqlstring);
            // A successful select always produces Tables[0], so no matching rows gives an empty
            // table rather than an exception.
            return dsRes.Tables[0];
        }

        /// <summary>
        /// Calls SYF_GETTERMINALCONTRACTBILL with the firm, the financial year as Xcal, and only
        /// the date part of currDate, so any time of day is dropped before the call.
        /// </summary>
        public DataSet getContractReport(string UserName, string Password, string DataString, DateTime currDate, string FirmNumber, int FinancialYear)
        {
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "LDDB");
                DbCommand dbRetriveRecs = currentDatabase.GetStoredProcCommand("SYF_GETTERMINALCONTRACTBILL");
                currentDatabase.AddInParameter(dbRetriveRecs, "Firmnumber", System.Data.DbType.String, FirmNumber);
                currentDatabase.AddInParameter(dbRetriveRecs, "Xcal", System.Data.DbType.Int32, FinancialYear);
                currentDatabase.AddInParameter(dbRetriveRecs, "Curr_Date", System.Data.DbType.Date, currDate.Date);
                // Enterprise Library's AddInParameter has no ref cursor type, so the command is
                // cast to OracleCommand to add the output cursor. The cast throws
                // InvalidCastException if GetDatabase returns a non-Oracle provider.
                Oracle.ManagedDataAccess.Client.OracleParameter op = ((Oracle.ManagedDataAccess.Client.OracleCommand)dbRetriveRecs).Parameters.Add("Retriverecs", Oracle.ManagedDataAccess.Client.OracleDbType.RefCursor, ParameterDirection.Output);
                DataSet ds = currentDatabase.ExecuteDataSet(dbRetriveRecs);
                return ds;
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the original exception with its stack trace after
                // logging, so the caller still sees the failure.
                File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "JobReportDal getContractReport():" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Uses the same connect, bind and cursor pattern as getContractReport, against
        /// SYF_GET_TERMINALCONTRACTFII. The filter type, party code and segment strings are passed
        /// through unchanged to PEARLX_FILTER_TYPE, PARTY and Segment.
        /// </summary>
        public DataSet getContractFii(string UserName, string Password, string DataString, DateTime currDate, string FirmNumber, int FinancialYear, string FilterType, string Code,string segment)
        {
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "LDDB");
                DbCommand dbRetriveRecs = currentDatabase.GetStoredProcCommand("SYF_GET_TERMINALCONTRACTFII");
                currentDatabase.AddInParameter(dbRetriveRecs, "Firmnumber", System.Data.DbType.String, FirmNumber);
                currentDatabase.AddInParameter(dbRetriveRecs, "Xcal", System.Data.DbType.Int32, FinancialYear);
                currentDatabase.AddInParameter(dbRetriveRecs, "Curr_Date", System.Data.DbType.Date, currDate.Date);
                currentDatabase.AddInParameter(dbRetriveRecs, "PEARLX_FILTER_TYPE", System.Data.DbType.String, FilterType);
                currentDatabase.AddInParameter(dbRetriveRecs, "PARTY", DbType.String, Code);
                currentDatabase.AddInParameter(dbRetriveRecs, "Segment", DbType.String, segment);
                Oracle.ManagedDataAccess.Client.OracleParameter op = ((Oracle.ManagedDataAccess.Client.OracleCommand)dbRetriveRecs).Parameters.Add("Retriverecs", Oracle.ManagedDataAccess.Client.OracleDbType.RefCursor, ParameterDirection.Output);
                DataSet ds = currentDatabase.ExecuteDataSet(dbRetriveRecs);
                return ds;
            }
            catch (Exception ex)
            {
                File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "JobReportDal getContractReport():" + ex.Message);
                throw;
            }
        }
        /// <summary>
        /// Returns a settings row for the firm. Only firm_number and fa are read from the firm
        /// table; every other column is a constant written into the SQL text. A firm whose
        /// master_type is not 'MASTER', or whose password is null, yields an empty table rather
        /// than an error.
        /// </summary>
        public DataSet getUkReportConditions(string UserName, string Password, string DataString, string FirmNumber,DateTime currDate)
        {
            DataSet dsRes = new DataSet();
                   
            try
            {
                StringBuilder strQry = new StringBuilder();
                strQry.Append("select firm_number,fa,'0' pan_dmf_enabled");
                strQry.Append(" ,'0' cht_flag,'0' itr_flag,'0' footer_flag,'1' opening_flag,'0' dn_assignment_flag,'0' trade_considered_flag,");
                // currDate is written into the SQL text as a quoted literal, not bound.
                // opening_date therefore comes back as text in dd-MMM-yyyy form, with the month
                // abbreviation taken from the current thread culture.
                strQry.Append(string.Format(" '{0}' opening_date", currDate.Date.ToString("dd-MMM-yyyy")));
                strQry.Append(", 'SNEG_20415' source_code, '07' trantype, '01' buysellflg, 'stdmuni' SETTLEMENT");
                strQry.Append(",'0' QUANTITY_FLAG");
                strQry.Append(",'0' PAN_GP_INSERT_FLAG");
                strQry.Append(",'0' NOOFBULL_FLAG");
                strQry.Append(",'N' AUTO_PROCESS_TRADE_FLAG");
                strQry.Append(",'N' DB_CLIENT_ID_FLAG");
                strQry.Append(",'N' SCRIPWISE_TRADE_FLAG,'N' trade_bhavcopy_flag,'A' PARTY_GROUP_MULTI_FLAG, '0' LOCATION_CODE,'N' IS_USE_BILLING");
                strQry.Append(" from firm where firm_number = :FirmNumber ");
                strQry.Append(" and master_type = 'MASTER' and password is not null ");
                // The connection is opened inside the try, so connection failures are also written
                // to the error log before being rethrown.
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "LDDB");
                DbCommand dbRetriveRecs = currentDatabase.GetSqlStringCommand(strQry.ToString());
                currentDatabase.AddInParameter(dbRetriveRecs, "FirmNumber", DbType.String, FirmNumber);
                dsRes = currentDatabase.ExecuteDataSet(dbRetriveRecs);
            }
            catch (Exception ex)
            {
                File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "bllJobReport getUkReportConditions():" + ex.Message);
                throw;
            }
            // This is reached only after ExecuteDataSet succeeds, because every exception is
            // rethrown. The empty DataSet created at the start is therefore never what gets
            // returned.
            return dsRes;
        }

        /// <summary>
        /// Logs the trade date and both country codes, then calls SYF_GET_PESTCONCATEGORYSEBI. The
        /// trade date is PetraReportdl.LastTradeDate for the day before rptDate, or the day before
        /// today when rptDate is null. LastTradeDate runs twice per call, once for the log and once
        /// for the parameter. The log writes sit outside the try, so a failure there propagates
        /// without the error entry.
        /// </summary>
        public DataSet getUkUsReport(string UserName, string Password, string Datastring, string FirmNumber, string FamilyCountry, string SubgoupCountry, DateTime? rptDate = null)
        {
            DbCommand dbRetriveRecs;

            DataSet dsRes;
            if (rptDate != null)
                File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "bllJobReport getUkUsReport() - rptDate:" + new PetraReportdl().LastTradeDate(UserName, Password, Datastring, rptDate.Value.Date.AddDays(-1), FirmNumber));
            else
                File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "bllJobReport getUkUsReport() - rptDate:" + new PetraReportdl().LastTradeDate(UserName, Password, Datastring, DateTime.Now.Date.AddDays(-1), FirmNumber));
            File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "bllJobReport getUkUsReport() - FamilyCountry:" + FamilyCountry);
            File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "bllJobReport getUkUsReport() - SubgoupCountry:" + SubgoupCountry);            
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, Datastring, "LDDB");
                dbRetriveRecs = currentDatabase.GetStoredProcCommand("SYF_GET_PESTCONCATEGORYSEBI");
                currentDatabase.AddInParameter(dbRetriveRecs, "FIRMNUMBER", System.Data.DbType.String, FirmNumber);
                currentDatabase.AddInParameter(dbRetriveRecs, "I_CUST_COUNTRY", System.Data.DbType.String, FamilyCountry);
                currentDatabase.AddInParameter(dbRetriveRecs, "I_CUST_COUNTRY1", System.Data.DbType.String, SubgoupCountry);
                // This repeats the date choice used in the log lines above. Change both together,
                // or the logged date will differ from the date sent to the procedure.
                currentDatabase.AddInParameter(dbRetriveRecs, "I_PARTY_LEDG_TRADE_DATE", DbType.Date, rptDate != null ? new PetraReportdl().LastTradeDate(UserName, Password, Datastring, rptDate.Value.Date.AddDays(-1), FirmNumber) : new PetraReportdl().LastTradeDate(UserName, Password, Datastring, DateTime.Now.Date.AddDays(-1), FirmNumber));
                Oracle.ManagedDataAccess.Client.OracleParameter op = ((Oracle.ManagedDataAccess.Client.OracleCommand)dbRetriveRecs).Parameters.Add("OUT_RESULT", Oracle.ManagedDataAccess.Client.OracleDbType.RefCursor, ParameterDirection.Output);
                dsRes = new DataSet();
                dsRes = currentDatabase.ExecuteDataSet(dbRetriveRecs);
            }
            catch (Exception ex)
            {
                File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "JobReportDal getUkUsReport():" + ex.Message);
                throw;
            }
            return dsRes;
        }

        /// <summary>
        /// Calls SYF_GET_INTRADAYORDERCOUNT for one firm and client on the date part of rptDate, or
        /// today when rptDate is null. It returns the first table, or null when no DataSet or no
        /// table came back, so callers must handle null as well as zero rows.
        /// </summary>
        public DataTable getOrderReport(string UserName, string Password, string DataString, string FirmNumber, string ClientID, DateTime? rptDate = null)
        {
            try
            {
                currentDatabase = DBConnection.GetDatabase(UserName, Password, DataString, "LDDB");
                DbCommand dbRetriveRecs = currentDatabase.GetStoredProcCommand("SYF_GET_INTRADAYORDERCOUNT");
                DataSet ds = new DataSet();
                currentDatabase.AddInParameter(dbRetriveRecs, "FIRMNUMBER", System.Data.DbType.String, FirmNumber);
                currentDatabase.AddInParameter(dbRetriveRecs, "CL_ID", System.Data.DbType.String, ClientID);
                currentDatabase.AddInParameter(dbRetriveRecs, "RPT_DATE", System.Data.DbType.Date, rptDate != null ? rptDate.Value.Date : DateTime.Now.Date);
                Oracle.ManagedDataAccess.Client.OracleParameter op = ((Oracle.ManagedDataAccess.Client.OracleCommand)dbRetriveRecs).Parameters.Add("RESULT_SET", Oracle.ManagedDataAccess.Client.OracleDbType.RefCursor, ParameterDirection.Output);
                ds = currentDatabase.ExecuteDataSet(dbRetriveRecs);
                if (ds != null) if (ds.Tables.Count > 0) return ds.Tables[0];
            }
            catch (Exception ex)
            {
                // Logs ex.InnerException rather than Message. When there is no inner exception,
                // the null concatenates as empty text and the entry holds only the label.
                File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "JobReportDal getOrderReport():" + ex.InnerException);
                throw;
            }
            return null;
        }
        /// <summary>
        /// Sets CONTRANO on syfxcbill rows for the user's firm with montype 'CASH' that match the
        /// contract date, Exchange, Egroup and vallan. All credentials and the firm number come
        /// from the modUser object.
        /// </summary>
        public void updateContract(Model.modUser mmodeuser, string Exchange, string Egroup, int vallan, string ClientCode, DateTime ContraDate, int ContraNo)
        {
            try
            {
                StringBuilder strQry = new StringBuilder();
                strQry.Append("update syfxcbill set CONTRANO=:ContraNo where CONTRADATE = to_Date(:ContraDate,'dd/MM/yyyy') and Firmnumber=:FirmNumber and montype = 'CASH' and Exchange = :Exchange and Egroup= :Egroup and vallan=:Vallan ");
                currentDatabase = DBConnection.GetDatabase(mmodeuser.UserName, mmodeuser.Password, mmodeuser.DataString, "LDDB");
                DbCommand dbRetriveRecs = currentDatabase.GetSqlStringCommand(strQry.ToString());
                currentDatabase.AddInParameter(dbRetriveRecs, "ContraNo", DbType.Int32, ContraNo);
                // The date travels as 'dd/MM/yyyy' text and is turned back into a date by to_Date
                // with the same mask, so the two formats must change together. to_Date yields
                // midnight, so only CONTRADATE values without a time part match.
                currentDatabase.AddInParameter(dbRetriveRecs, "ContraDate", DbType.String, ContraDate.ToString("dd/MM/yyyy"));
                currentDatabase.AddInParameter(dbRetriveRecs, "FirmNumber", DbType.String, mmodeuser.FirmNumber);
                currentDatabase.AddInParameter(dbRetriveRecs, "Exchange", DbType.String, Exchange);
                currentDatabase.AddInParameter(dbRetriveRecs, "Egroup", DbType.String, Egroup);
                currentDatabase.AddInParameter(dbRetriveRecs, "Vallan", DbType.Int32, vallan);
                int res = currentDatabase.ExecuteNonQuery(dbRetriveRecs);
            }
            catch (Exception ex)
            {
                File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "JobReportDal updateContract():" + ex.InnerException);
                throw;
            }
        }

        /// <summary>
        /// Builds a statement period and calls SYF_GET_LDSTATEMENT, passing FRMDT and TODT as
        /// dd/MM/yyyy strings together with FinYear. When Fromdate is given, issueDate is used
        /// unchanged as the end of the period and frmDt stays at the default DateTime. outFromdate
        /// is assigned only after the procedure has run.
        /// </summary>
        public DataTable getStatement(Model.modUser mmodUser,DateTime issueDate,string Frequency,int FinYear, out DateTime outFromdate,DateTime? Fromdate = null)
        {
            DataTable dt = null;
            DateTime frmDt =new DateTime();
            if (Fromdate == null)
            {
                // When issueDate.Day does not exist in the target month, such as day 31 in a
                // 30-day month, the last day of that month is used instead.
                if (System.DateTime.Now.Day >= issueDate.Day)
                    issueDate = new DateTime(DateTime.Now.Year, System.DateTime.Now.Month, Math.Min(issueDate.Day, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month))).AddDays(-1);
                else
                    issueDate = new DateTime(DateTime.Now.AddMonths(-1).Year, System.DateTime.Now.AddMonths(-1).Month, Math.Min(issueDate.Day, DateTime.DaysInMonth(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month))).AddDays(-1);
                // Example with issue day 10 and today the 15th: issueDate becomes the 9th of this
                // month. Monthly then gives frmDt as the 10th of the previous month, Quarterly the
                // 10th three months back, and Annual the 10th one year back. Any other Frequency
                // string, including null, falls to the monthly result.
                switch (Frequency)
                {
                    case "Monthly": frmDt = issueDate.AddDays(1).AddMonths(-1); break;
                    case "Quarterly": frmDt = issueDate.AddDays(1).AddMonths(-3); break;
                    case "HalfYearly": frmDt = issueDate.AddDays(1).AddMonths(-6); break;
                    case "Annual": frmDt = issueDate.AddDays(1).AddYears(-1); break;
                    default: frmDt = issueDate.AddDays(1).AddMonths(-1); break;
                }
            }
            try
            {
                currentDatabase = DBConnection.GetDatabase(mmodUser.UserName, mmodUser.Password, mmodUser.DataString, "LDDB");
                DbCommand dbRetriveRecs = currentDatabase.GetStoredProcCommand("SYF_GET_LDSTATEMENT");
                File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "bllJobReport getStatement() - mmodUser.FirmNumber:" + mmodUser.FirmNumber);
                File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "bllJobReport getStatement() - issueDate:" + issueDate.ToString("dd/MM/yyyy"));
                File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "bllJobReport getStatement() - FromDate:" + (Fromdate != null ? Fromdate.Value.Date : frmDt.Date).ToString("dd/MM/yyyy"));
                DataSet ds = new DataSet();
                currentDatabase.AddInParameter(dbRetriveRecs, "FIRMNUMBER", System.Data.DbType.String, mmodUser.FirmNumber);
                // FRMDT uses the supplied Fromdate when present; otherwise it uses the computed
                // frmDt.
                currentDatabase.AddInParameter(dbRetriveRecs, "FRMDT", System.Data.DbType.String, Fromdate != null ? Fromdate.Value.Date.ToString("dd/MM/yyyy"): frmDt.Date.ToString("dd/MM/yyyy"));
                currentDatabase.AddInParameter(dbRetriveRecs, "TODT", System.Data.DbType.String, issueDate.ToString("dd/MM/yyyy"));
                currentDatabase.AddInParameter(dbRetriveRecs, "Xcal", System.Data.DbType.Int32, FinYear);
                Oracle.ManagedDataAccess.Client.OracleParameter op = ((Oracle.ManagedDataAccess.Client.OracleCommand)dbRetriveRecs).Parameters.Add("RESULT_SET", Oracle.ManagedDataAccess.Client.OracleDbType.RefCursor, ParameterDirection.Output);
                ds = currentDatabase.ExecuteDataSet(dbRetriveRecs);
                // outFromdate always receives frmDt. When the caller supplied Fromdate, that is
                // the default DateTime, not the supplied value.
                outFromdate = frmDt;
                if (ds != null)
                    if (ds.Tables.Count > 0)
                    {
                        File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "bllJobReport getStatement() - recCount" + ds.Tables[0].Rows.Count.ToString());
                        return ds.Tables[0];
                    }
            }
            catch (Exception ex)
            {
                File.AppendAllText(string.Format(@"{0}Errorlog.txt", bllBase.getDownloadPath()), "JobReportDal getOrderReport():" + ex.Message);
                throw;
            }
            // This is reached only when the procedure returned no DataSet or no table, and dt is
            // still null here.
            return dt;
        }
    }

}
