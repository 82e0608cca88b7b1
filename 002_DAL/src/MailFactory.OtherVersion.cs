/*
 * Manages Oracle scheduler jobs that send mail by calling back into the web application.
 * checkJobExiste runs a formatted lookup for an upper-cased job name. deleteJob first runs a
 * stored procedure with the job's firm, year, type and name, and only when its output message
 * contains SUCCESSFUL calls DropJob to remove the scheduler job itself. CreateJob builds a
 * message-page URL carrying the user's credentials and job details, then assembles and runs an
 * anonymous PL/SQL block that creates an enabled DBMS_SCHEDULER job whose action requests that
 * URL. Every public method takes the user and fetches its own Database from DBConnection, so no
 * state carries between calls.
 */
#region Using
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web;
using Model;
using Ldcommon;

using System.ServiceModel;
using System.ServiceModel.Description;
using static DAL.Constants;
#endregion

#region NameSpace
namespace DAL
{
    public class MailFactory
    {
        string _sapSID;
        /// <summary>
        /// Each method below declares its own local currentDatabase from DBConnection.GetDatabase,
        /// which hides this static property, so these methods neither read nor set it.
        /// </summary>
        public static Database currentDatabase { get; set; }
        ldclasslibrary consts = null;
        modUser currUser = null;

        #region Constructor
        /// <summary>
        /// Constructor taking currUser as parameter         
        /// </summary>
        /// <param name="currUser"></param>
        /// <returns>--</returns>
        public MailFactory(modUser currUser)
        {
            consts = new Ldcommon.ldclasslibrary();
            this.currUser = currUser;

            // Initconnection is given the new ldclasslibrary and an empty string. The methods
            // below take their own modUser and never read consts or currUser, so the parameterless
            // constructor leaving them null does not affect those methods.
            DBConnection.Initconnection(currUser, consts, "");
        }

        public MailFactory()
        {
           
        }

        #endregion

        #region Method Creation & Modefication

        public DataTable checkJobExiste(modUser modUser, string JobName)
        {
            DataSet currentDataSet = null;

            StringBuilder sbQuery = new System.Text.StringBuilder();

            Database currentDatabase = DBConnection.GetDatabase(modUser);

            // The name is upper-cased with the invariant culture and its single quotes are doubled
            // so it can sit inside a quoted SQL literal in the format string; for example my'job
            // becomes MY''JOB. DropJob upper-cases the same way, so both address the same
            // scheduler name.
            sbQuery.Append(string.Format(Query.checkJobExiste, JobName.ToUpperInvariant().Replace("'", "''")));
            DbCommand dbCMD = currentDatabase.GetSqlStringCommand(Convert.ToString(sbQuery));

            currentDataSet = currentDatabase.ExecuteDataSet(dbCMD);
            return currentDataSet.Tables[0];
        }

        public String deleteJob(modUser modUser,string JobName,string JobType)
        {
            DbCommand dbcmd = null;
            string TransactionNumberTemp = null;
            try
            { 
                Database currentDatabase = DBConnection.GetDatabase(modUser);
                dbcmd = currentDatabase.GetStoredProcCommand(SP.USP_LEFT_ATTENDANCE_SCHEDULE);
                currentDatabase.AddInParameter(dbcmd, "@FirmNumber", System.Data.DbType.String, modUser.FirmNumber);
                // Only the part of FinancialYear before the first '-' is parsed as the integer
                // year; text without a dash is parsed whole, and non-numeric text throws
                // FormatException, which the catch below turns into a FaultException.
                currentDatabase.AddInParameter(dbcmd, "@FinancialYear", System.Data.DbType.Int32, int.Parse(modUser.FinancialYear.Split('-')[0].ToString()));
                currentDatabase.AddInParameter(dbcmd, "@JobType",System.Data.DbType.String, JobType);
                currentDatabase.AddInParameter(dbcmd, "@JobName", System.Data.DbType.String, JobName);
                // Apart from firm, year, JobType and JobName, every input is sent as an empty
                // string, a null or zero.
                currentDatabase.AddInParameter(dbcmd, "@JobDescription", System.Data.DbType.String, string.Empty);
                currentDatabase.AddInParameter(dbcmd, "@StartDate", DbType.DateTime, System.DBNull.Value);
                currentDatabase.AddInParameter(dbcmd, "@StartTime", DbType.DateTime, System.DBNull.Value);
                currentDatabase.AddInParameter(dbcmd, "@EndDate", DbType.DateTime, System.DBNull.Value);
                currentDatabase.AddInParameter(dbcmd, "@RepeatingInterval", DbType.String, string.Empty);
                currentDatabase.AddInParameter(dbcmd, "@RepeatingUnit", DbType.String, string.Empty);
                currentDatabase.AddInParameter(dbcmd, "@StopAfter", DbType.DateTime, System.DBNull.Value);
                currentDatabase.AddInParameter(dbcmd, "@Frequency", DbType.String, string.Empty);
                currentDatabase.AddInParameter(dbcmd, "@BydayWeekDay", DbType.String, string.Empty);
                currentDatabase.AddInParameter(dbcmd, "@ModifiedByUser", DbType.AnsiString, string.Empty);
                currentDatabase.AddInParameter(dbcmd, "@LOCATIONID", DbType.AnsiString, string.Empty);
                currentDatabase.AddInParameter(dbcmd, "@TITLE", DbType.AnsiString, string.Empty);
                currentDatabase.AddInParameter(dbcmd, "@OUTPUT", DbType.Int16, 0);
                // @OUTMSG is read back as text of up to 500 characters; Convert.ToString turns a
                // DBNull result into an empty string, which never contains SUCCESSFUL.
                currentDatabase.AddOutParameter(dbcmd, "@OUTMSG", DbType.AnsiString, 500);

                int intOuput = currentDatabase.ExecuteNonQuery(dbcmd);

                TransactionNumberTemp = Convert.ToString(currentDatabase.GetParameterValue(dbcmd, "@OUTMSG"));
                // string.Contains is an ordinal, case-sensitive match, so a reply spelled
                // Successful would not trigger the drop. The name is trimmed before it is passed
                // on.
                if (TransactionNumberTemp.Contains("SUCCESSFUL"))
                {
                    DropJob(modUser, JobName.Trim());
                }
            }
            catch(Exception ex)
            {
                // Exceptions from the procedure, from int.Parse and from DropJob all end here; the
                // FaultException keeps only the message text, not the inner exception or its
                // stack.
                throw new System.ServiceModel.FaultException(ex.Message.ToString());
            }
            finally
            {
                if(dbcmd!= null)
                {
                    dbcmd.Dispose();
                }
                
            }
            return TransactionNumberTemp;
        }

        /// <summary>
        /// Removes the job through the scheduler's drop procedure, invoked as a stored procedure
        /// with one named argument. No trimming happens here; deleteJob trims before calling.
        /// </summary>
        public void DropJob(modUser modUser, string JobName)
        {
            DbCommand dbcmd = null;
            try
            {
                Database currentDatabase = DBConnection.GetDatabase(modUser);
                dbcmd = currentDatabase.GetStoredProcCommand("DBMS_SCHEDULER.drop_job");
                currentDatabase.AddInParameter(dbcmd, "job_name", DbType.String, JobName.ToUpperInvariant());
                int intOuput = currentDatabase.ExecuteNonQuery(dbcmd);
            }
            catch (Exception ex)
            {
                // throw; rethrows the caught exception unchanged, keeping its original stack
                // trace.
                throw;
            }          
            
        }

        /// <summary>
        /// Returns what ExecuteNonQuery reports for the PL/SQL block. The URL is built first
        /// because both block forms embed it in job_action, and repeatInterval is chosen from
        /// Frequency before the branch that shapes repeat_interval.
        /// </summary>
        public int CreateJob(modUser modUser, MailClientParameter mailClientParameter)
        {
            StringBuilder sb = new StringBuilder();

            Database currentDatabase = DBConnection.GetDatabase(modUser);
            int repeatInterval = 1;
            // The URL is stored back on mailClientParameter, so the caller sees it after the call.
            // Each query value is URL-encoded, so spaces, & or = in the user name, password, data
            // string or job name cannot split the query string; TempUrl is used unencoded as the
            // base.
            mailClientParameter.MailURL = string.Format("{0}/frmMessageBox.aspx?Username={1}&Password={2}&DataSource={3}&JobName={4}&JobType={5}&FirmNo={6}&FinYear={7}",
                mailClientParameter.TempUrl,
                HttpUtility.UrlEncode(modUser.UserName),
                HttpUtility.UrlEncode(modUser.Password),
                HttpUtility.UrlEncode(modUser.DataString),
                HttpUtility.UrlEncode(mailClientParameter.JobName),
                HttpUtility.UrlEncode(mailClientParameter.jobType.ToString()),
                HttpUtility.UrlEncode(modUser.FirmNumber),
                HttpUtility.UrlEncode(mailClientParameter.FinancialYear.ToString()));
            // Maps the frequency to a minute count: HOURLY gives 3, DAILY 6, WEEKLY 12, and any
            // other value, CUSTOM included, keeps the starting 1. The match is case-sensitive.
            switch (mailClientParameter.Frequency)
            {
                case ("HOURLY"):
                    repeatInterval = 3;
                    break;
                case ("DAILY"):
                    repeatInterval = 6;
                    break;
                case ("WEEKLY"):
                    repeatInterval = 12;
                    break;
            }

            // repeatInterval is 1, 3, 6 or 12 here and never 0, so the minutely form is chosen
            // when the job type's text equals ReportingJobs.REPORTING_MAIL_PROCESSOR or Frequency
            // is CUSTOM. Example: a DAILY reporting job yields freq=MINUTELY;interval=6, a CUSTOM
            // job of another type yields interval=1, and a WEEKLY job of another type takes the
            // else branch with freq=WEEKLY.
            if ((repeatInterval != 0 && (mailClientParameter.jobType).ToString().Equals("ReportingJobs.REPORTING_MAIL_PROCESSOR")) || mailClientParameter.Frequency == "CUSTOM")
            {
                sb.Append("BEGIN");
                sb.Append("\n");
                sb.Append("DBMS_SCHEDULER.create_job(");
                sb.Append(string.Format("job_name => '{0}',job_type => '{1}',", (mailClientParameter.JobName ?? string.Empty).Replace("'", "''"), "PLSQL_BLOCK"));
                // The URL sits in a literal nested inside the job_action literal, so each single
                // quote is doubled twice: a' in the URL becomes a'''' in the statement text.
                sb.Append(string.Format("job_action => 'BEGIN BASE_PKG.pe_http_call_synchronous(''{0}''); end;',", mailClientParameter.MailURL.Replace("'", "''''")));
                // The start is the JobStartDate text as a TIMESTAMP literal plus an interval built
                // from JobStartTime's hour and minute, neither zero-padded: a start time of 14:05
                // gives '00 14:5' and 09:30 gives '00 9:30'.
                sb.Append(string.Format("start_date=> TIMESTAMP'{0}' + interval '00 {1}:{2}' hour to minute,",
                        Convert.ToString(mailClientParameter.JobStartDate).Replace("'", "''"), GetHour(Convert.ToDateTime(mailClientParameter.JobStartTime)), Convert.ToDateTime(mailClientParameter.JobStartTime).Minute));
                sb.Append(string.Format("end_date=> TIMESTAMP'{0}',", Convert.ToString(mailClientParameter.JobEndDate).Replace("'", "''")));
                sb.Append(string.Format("repeat_interval=> 'freq=MINUTELY;interval={0}',", repeatInterval.ToString()));
                sb.Append(string.Format("{0}{1}{2}", "enabled => ", "true", Environment.NewLine));
                sb.Append(string.Format("{0}", ");"));
                sb.Append("END;");
            }
            else
            {
                sb.Append("BEGIN");
                sb.Append("\n");
                sb.Append("DBMS_SCHEDULER.create_job(");
                sb.Append(string.Format("job_name => '{0}',job_type => '{1}',", (mailClientParameter.JobName ?? string.Empty).Replace("'", "''"), "PLSQL_BLOCK"));
                sb.Append(string.Format("job_action => 'BEGIN BASE_PKG.pe_http_call_synchronous(''{0}''); END;',", mailClientParameter.MailURL.Replace("'", "''''")));
                sb.Append(string.Format("start_date=> TIMESTAMP'{0}' + interval '00 {1}:{2}' hour to minute,",
                        Convert.ToString(mailClientParameter.JobStartDate).Replace("'", "''"), GetHour(Convert.ToDateTime(mailClientParameter.JobStartTime)), Convert.ToDateTime(mailClientParameter.JobStartTime).Minute));
                sb.Append(string.Format("end_date=> TIMESTAMP'{0}',", Convert.ToString(mailClientParameter.JobEndDate).Replace("'", "''")));
                // Here Frequency itself names the scheduler frequency, quote-doubled; a null
                // Frequency becomes an empty freq value.
                sb.Append(string.Format("repeat_interval=> 'freq={0}',", (mailClientParameter.Frequency ?? string.Empty).Replace("'", "''")));
                sb.Append(string.Format("{0}{1}{2}", "enabled => ", "true", Environment.NewLine));
                sb.Append(string.Format("{0}", ");"));
                sb.Append("END;");
            }


            DbCommand dbCMD = currentDatabase.GetSqlStringCommand(Convert.ToString(sb));
            return currentDatabase.ExecuteNonQuery(dbCMD);
        }

        /// <summary>
        /// The format placeholders take processIdName as {0}, continuousRunJobBody as {1} and
        /// jobScript as {2}, an order that differs from the parameter list.
        /// </summary>
        private string GetScript(string continuousRunJobBody, string jobScript, string processIdName)
        {
            return string.Format(Query.GetScript, processIdName, continuousRunJobBody, jobScript);
        }

        /// <summary>
        /// The % prefix makes H a one-specifier custom format, since a lone H would be read as a
        /// standard format string; it gives the 24-hour hour without a leading zero, so 09:30 gives
        /// 9 and 14:05 gives 14.
        /// </summary>
        private string GetHour(DateTime startTime)
        {
            return string.Format("{0:%H}", startTime);
        }

        #endregion
    }
    #endregion
}
