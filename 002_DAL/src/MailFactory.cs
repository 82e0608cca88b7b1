/*
 * Manages database scheduler jobs that send mail for a firm. Each public method resolves the
 * user's Database through DBConnection.GetDatabase and stores it in a thread-static field before
 * building commands. Existence is checked against user_scheduler_jobs. Deletion runs the
 * fin_CRUD_job_scheduler procedure and, only when its message reports success, drops the scheduler
 * job itself. Creation builds an anonymous PL/SQL block calling DBMS_SCHEDULER.CREATE_JOB, whose
 * action passes the firm number and a generated mail URL to ld_account.main_mail_Job. CreateJob
 * reads currentuser, which only the modUser constructor sets.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using System.ServiceModel;

namespace DAL
{
    public class MailFactory : DalDispose
    {
        #region Public Declaration

        private string objRijndael;
        /// <summary>
        /// Each thread has its own copy, and every method overwrites it before use, so within one
        /// thread the most recent call's database wins.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [ThreadStatic]
        private static Database m_CurrentDatabase;
        ldclasslibrary ldclass = null;
        modUser currentuser = null;
       
        #endregion

        #region Constructors

        /// <summary>
        /// Builds the helper library and runs DBConnection.Initconnection for this user; CreateJob
        /// later hands the stored user to DALIequateScheduler.
        /// </summary>
        public MailFactory(modUser currUser)
        {
            ldclass = new ldclasslibrary();
            currentuser = currUser;
            DBConnection.Initconnection(currUser, ldclass, "");
        }       

        /// <summary>
        /// Leaves ldclass and currentuser null and skips connection setup.
        /// </summary>
        public MailFactory()
        { 
        
        }

        #endregion

        #region Public Methods

        public static Database currentDatabase
        {
            get { return m_CurrentDatabase; }
            set { m_CurrentDatabase = value; }
        }

        /// <summary>
        /// Compares against the upper-cased name and doubles single quotes, so a name of o'x is
        /// queried as 'O''X'. The result is the first table, with no rows when no job matches.
        /// </summary>
        public DataTable checkJobExiste(modUser modUser, string JobName)
        {
            DataSet ds = null;
            StringBuilder sb = new StringBuilder();
            currentDatabase = DBConnection.GetDatabase(modUser);
            sb.Append(string.Format("select job_name from user_scheduler_jobs  where job_name ='{0}' ", JobName.ToUpperInvariant().Replace("'", "''")));
            DbCommand cmd = currentDatabase.GetSqlStringCommand(Convert.ToString(sb));
            ds = currentDatabase.ExecuteDataSet(cmd);
            return ds.Tables[0];
        }
        /// <summary>
        /// Everything except job name and type goes in as empty, null or fixed values. The
        /// procedure's p_message decides whether the scheduler job is dropped as well. Any
        /// exception is rethrown as a FaultException that carries only the original message.
        /// </summary>
        public string deleteJob(modUser modUser, string JobName, string JobType)
        {
            DbCommand cmd = null;
            string result = null;
            try
            {
                currentDatabase = DBConnection.GetDatabase(modUser);
                cmd = currentDatabase.GetStoredProcCommand("fin_CRUD_job_scheduler");
                currentDatabase.AddInParameter(cmd, "p_firm_number", DbType.String, modUser.FirmNumber);
                // Only the part before the first dash is parsed, so a year text of "10-11" sends
                // 10. A non-numeric prefix throws, and that exception is rewrapped below.
                currentDatabase.AddInParameter(cmd, "p_financial_year", DbType.Int32, int.Parse(modUser.FinancialYear.Split('-')[0].ToString()));
                currentDatabase.AddInParameter(cmd, "p_job_type", DbType.String, JobType);
                currentDatabase.AddInParameter(cmd, "p_job_name", DbType.String, JobName);
                currentDatabase.AddInParameter(cmd, "p_transaction_type", DbType.String, string.Empty);
                currentDatabase.AddInParameter(cmd, "p_job_end_date", DbType.DateTime, DBNull.Value);
                currentDatabase.AddInParameter(cmd, "p_last_run_date", DbType.DateTime, DBNull.Value);
                currentDatabase.AddInParameter(cmd, "p_next_run_date", DbType.DateTime, DBNull.Value);
                currentDatabase.AddInParameter(cmd, "p_schedule_name", DbType.String, string.Empty);
                currentDatabase.AddInParameter(cmd, "p_job_class_name", DbType.String, string.Empty);
                currentDatabase.AddInParameter(cmd, "p_enable", DbType.DateTime, DBNull.Value);
                currentDatabase.AddInParameter(cmd, "p_auto_drop", DbType.String, string.Empty);
                currentDatabase.AddInParameter(cmd, "p_end_run", DbType.String, "2050-01-01");
                currentDatabase.AddInParameter(cmd, "p_repeat_interval", DbType.AnsiString, string.Empty);
                currentDatabase.AddInParameter(cmd, "p_file_name", DbType.AnsiString, string.Empty);
                currentDatabase.AddInParameter(cmd, "p_START_DATE", DbType.AnsiString, string.Empty);
                currentDatabase.AddInParameter(cmd, "p_job_run_status", DbType.Int16, 0);
                // The message is read back as text of up to 500 characters after execution.
                currentDatabase.AddOutParameter(cmd, "p_message", DbType.AnsiString, 500);
                int retval = currentDatabase.ExecuteNonQuery(cmd);
                result = Convert.ToString(currentDatabase.GetParameterValue(cmd, "p_message"));
                // A plain substring test, so the marker may appear anywhere in the message. The
                // name is trimmed before DropJob upper-cases and prefixes it.
                if (result.Contains("SUCCESS-"))
                {
                    //Drop job from Database
                    DropJob(modUser, JobName.Trim());
                }
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message.ToString());
            }
            finally
            {
                // Runs on success and failure alike, so the command is released even when the
                // FaultException is thrown.
                if (cmd != null)
                    cmd.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Calls the scheduler's drop_job with the owner prefix SCHEDULER. and the upper-cased
        /// name. The bare throw keeps the original stack trace.
        /// </summary>
        public void DropJob(modUser modUser, string JobName)
        {
            DbCommand cmd = null;
            try
            {
                currentDatabase = DBConnection.GetDatabase(modUser);
                cmd = currentDatabase.GetStoredProcCommand("dbms_scheduler.drop_job");
                currentDatabase.AddInParameter(cmd, "Job_name", DbType.String, "SCHEDULER." + JobName.ToUpperInvariant());
                int retval = currentDatabase.ExecuteNonQuery(cmd);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns whatever ExecuteNonQuery reports for the PL/SQL block. As a side effect, it
        /// overwrites mailClientParameter.MailURL on the caller's object.
        /// </summary>
        public int CreateJob(modUser modUser, MailClientParameter mailClientParameter)
        {
            StringBuilder sb = new StringBuilder();
            currentDatabase = DBConnection.GetDatabase(modUser);
            int repeatinterval = 1;

            // A non-empty day list becomes ";BYDAY=" plus that list, which only the else branch
            // adds to its repeat_interval.
            string Include_Saturday_Sunday = new DALIequateScheduler(currentuser).InclSatSunJob(mailClientParameter.JobName);
            if (Include_Saturday_Sunday != "") Include_Saturday_Sunday = ";BYDAY=" + Include_Saturday_Sunday;

            // Every query value is URL-encoded. TempUrl is inserted as is, as the host part.
            mailClientParameter.MailURL = String.Format("http://{0}/frmMessageBox.aspx?username={1}&Password={2}&dsn={3}&JobName={4}&jobType={5}&Firm={6}&FinancialYear={7}"
                  , mailClientParameter.TempUrl, System.Web.HttpUtility.UrlEncode(modUser.UserName), System.Web.HttpUtility.UrlEncode(modUser.Password), System.Web.HttpUtility.UrlEncode(modUser.DataString)
                  , System.Web.HttpUtility.UrlEncode(mailClientParameter.JobName), System.Web.HttpUtility.UrlEncode(mailClientParameter.jobType.ToString()),
                  System.Web.HttpUtility.UrlEncode(modUser.FirmNumber), System.Web.HttpUtility.UrlEncode(mailClientParameter.FinancialYear.ToString()));

            // Frequencies other than these three keep the interval of 1.
            if (mailClientParameter.Frequency == "Monthly")
                repeatinterval = 3;           
            else if (mailClientParameter.Frequency == "Quarterly")
                repeatinterval = 6;
            else if (mailClientParameter.Frequency == "Yearly")
                repeatinterval = 12;
            
            // repeatinterval is always 1, 3, 6 or 12 here, so this branch runs for every TRACKER
            // job and for every Daily frequency. For example, a TRACKER job with Monthly frequency
            // gets FREQ=DAILY;INTERVAL=3.
            if ((repeatinterval != 0 && mailClientParameter.jobType.ToString().Equals("TRACKER")) || mailClientParameter.Frequency == "Daily")
            {

                sb.Append("BEGIN ");
                sb.Append(" ");
                sb.Append(string.Format(" DBMS_SCHEDULER.CREATE_JOB ( job_name => '{0}', job_type=>'{1}',", EscapeLiteral(mailClientParameter.JobName), "PLSQL_BLOCK"));
                sb.Append("job_action => '");
                sb.Append("declare x number; ");
                sb.Append("begin ");
                // Quotes are doubled twice because the value sits in a literal inside job_action,
                // which is itself a literal in the outer block. O'X becomes O''''X in the sent
                // text, O''X inside the job action, and O'X when the action runs.
                sb.Append(string.Format("ld_account.main_mail_Job(''{0}''", EscapeLiteral(EscapeLiteral(modUser.FirmNumber.Trim()))));
                sb.Append(",");
                sb.Append("''");
                sb.Append(string.Format("{0}", EscapeLiteral(EscapeLiteral(mailClientParameter.MailURL))));
                sb.Append("''); end;");
                sb.Append("',");
                // A start time of 14:05 gives BYHOUR=14;BYMINUTE=5. Only the time-of-day part of
                // JobStartTime is used here.
                sb.Append(string.Format("repeat_interval => 'FREQ=DAILY;INTERVAL={0};BYHOUR={1};BYMINUTE={2}'", repeatinterval.ToString(), time(Convert.ToDateTime(mailClientParameter.JobStartTime)), Convert.ToDateTime(mailClientParameter.JobStartTime).Minute));
                // The text produced by Convert.ToString must match the mask 'YYYY-MM-DD hh:mi:ss'
                // for to_timestamp to parse it. The same holds for the end date below.
                sb.Append(string.Format(",start_date=> to_timestamp('{0}','YYYY-MM-DD hh:mi:ss')", EscapeLiteral(Convert.ToString(mailClientParameter.JobStartDate))));
                sb.Append(string.Format(",end_date=> to_timestamp('{0}','YYYY-MM-DD hh:mi:ss')", EscapeLiteral(Convert.ToString(mailClientParameter.JobEndDate))));
                sb.Append(",job_class=>'DEFAULT_JOB_CLASS',comments=> 'job created for transaction type [-] user type[-]'");
                // With auto_drop TRUE, the scheduler removes the job once it can no longer run,
                // for example after its end date.
                sb.Append(",auto_drop=> TRUE");
                StringBuilder dr = sb.Append(");");
                StringBuilder eg = sb.Append("END;");
            }
            else
            {
                // The Frequency text is placed directly after FREQ=, so a value such as Weekly
                // yields FREQ=Weekly, followed by the optional BYDAY list.
                StringBuilder sg = sb.Append("BEGIN ");
                StringBuilder sj = sb.Append(" ");
                sb.Append(string.Format(" DBMS_SCHEDULER.CREATE_JOB ( job_name => '{0}', job_type=>'{1}',", EscapeLiteral(mailClientParameter.JobName), "PLSQL_BLOCK"));
                sb.Append("job_action => '");
                sb.Append("declare x number; ");
                sb.Append("begin ");
                sb.Append(string.Format("ld_account.main_mail_Job(''{0}''", EscapeLiteral(EscapeLiteral(modUser.FirmNumber.Trim()))));
                sb.Append(",");
                sb.Append("''");
                sb.Append(string.Format("{0}", EscapeLiteral(EscapeLiteral(mailClientParameter.MailURL))));
                sb.Append("''); end;");
                sb.Append("',");
                sb.Append(string.Format("repeat_interval => 'FREQ={0}" + Include_Saturday_Sunday + ";BYHOUR={1};BYMINUTE={2}'", EscapeLiteral(mailClientParameter.Frequency), time(Convert.ToDateTime(mailClientParameter.JobStartTime)), Convert.ToDateTime(mailClientParameter.JobStartTime).Minute));
                sb.Append(string.Format(",start_date=> to_timestamp('{0}','YYYY-MM-DD hh:mi:ss')", EscapeLiteral(Convert.ToString(mailClientParameter.JobStartDate))));
                sb.Append(string.Format(",end_date=> to_timestamp('{0}','YYYY-MM-DD hh:mi:ss')", EscapeLiteral(Convert.ToString(mailClientParameter.JobEndDate))));
                sb.Append(",job_class=>'DEFAULT_JOB_CLASS',comments=> 'job created for transaction type [-] user type[-]'");
                sb.Append(",auto_drop=> TRUE");
                StringBuilder de = sb.Append(");");
                StringBuilder df = sb.Append("END;");

            }
            // The whole block is sent as a single text command.
            DbCommand cmd = currentDatabase.GetSqlStringCommand(Convert.ToString(sb));
            return currentDatabase.ExecuteNonQuery(cmd);

        }

        private string Link(string Userid, string pwd, string appSource)
        {
            return string.Format("dbms_scheduler.create_credential(credential_name =>'LDDBCRD',username =>'{0}',password=>'{1}_{2}')", appSource, Userid, pwd);
        }
        /// <summary>
        /// "HH" formats a 24-hour, two-digit hour, so 9:30 gives "09".
        /// </summary>
        private string time(DateTime JobStartTime)
        {
            return string.Format("{0:HH}", JobStartTime);
        }


        #endregion

        #region Private Method

        /// <summary>
        /// Returns null for null input. Otherwise each single quote is doubled so the value can sit
        /// inside a quoted literal.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
}
