/*
 * Reads audit, operator and bounced-mail data for one user and returns it as DataTables or a
 * status string. The constructor sets up the connection with the user and a shared ldclasslibrary
 * instance. getAuditReport hands its work to utinew with that instance and then reads its error
 * text. The other methods each resolve the database from the user into currentDatabase, build a
 * command and run it. Failures are caught and turned into an empty table, null or an empty string,
 * except a connection failure in getMailFiles.
 */
namespace DAL.Report
{
    using Ldcommon;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;
    using Sydalia;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Text;

    /// <summary>
    /// Data access for the audit report, operator list and bounced mails. currentDatabase is static
    /// and per thread, and each method reassigns it from the current user before use.
    /// </summary>
    public class AuditReportDal : DalDispose
    {
        /// <summary>
        /// Filled only in getAuditReport, from commonclass.gcErrormessage after the audit call.
        /// </summary>
        private string lastErrorMessage;
        [ThreadStatic]
        private static Database mstrCurDB;
        private ldclasslibrary commonclass = null;
        private modUser currentUser = null;

        /// <summary>
        /// Connects with the same commonclass whose error text getAuditReport reads afterwards.
        /// </summary>
        public AuditReportDal(modUser currUser)
        {
            this.commonclass = new ldclasslibrary();
            this.currentUser = currUser;
            string connMessage = DBConnection.Initconnection(currUser, this.commonclass, "");
        }

        public static Database currentDatabase
        {
            get { return mstrCurDB; }
            set { mstrCurDB = value; }
        }

        public DataTable getAuditReport(DateTime stDate, DateTime EndDate, int Selection, string Operator)
        {
            DataTable auditUsukdetails = new DataTable();
            utinew auditLibrary = new utinew();
            try
            {
                // Runs first, on a new dalLDClassLibrary for the same user, with a fixed date
                // range; its return value is not used.
                new dalLDClassLibrary(this.currentUser).OptionHistory("1/1/1900", "1/2/9999", 0x7fa, "",
                    "", "", 0, true, 1);


                // Passes the literal 1 as third argument; Operator and Selection go in the reverse
                // of this method's parameter order.
                auditUsukdetails = auditLibrary.AuditUsukdetails(stDate, EndDate, 1, Operator, Selection, this.commonclass);
                this.lastErrorMessage = this.commonclass.gcErrormessage;
                // Errors come back as text on commonclass, not as exceptions. The throw lands in
                // the catch below, which returns the same table, so the caller gets the same
                // result either way.
                if (ErrorHelper.HasError(this.lastErrorMessage))
                {
                    throw new Exception(this.lastErrorMessage);
                }
                return auditUsukdetails;
            }
            catch (Exception)
            {
                return auditUsukdetails;
            }
        }

        public DataTable getOperator()
        {
            try
            {
                // Reassigned on each call because the field is per thread and may hold another
                // user's database.
                currentDatabase = DBConnection.GetDatabase(this.currentUser);
                string sqlQuery = "Description_new";
                DbCommand sqlStringCommand = currentDatabase.GetSqlStringCommand(Convert.ToString(sqlQuery));
                // Returns the first result table, or null if anything fails.
                return currentDatabase.ExecuteDataSet(sqlStringCommand).Tables[0];
            }
            catch (Exception)
            {
                return null;
            }
        }
        public string seveBounceMail(BounceEmails vBounceEmails, char UserAction)
        {
            DbCommand command = null;
            DataSet outDS = null;
            try
            {
                outDS = new DataSet();
                currentDatabase = DBConnection.GetDatabase(this.currentUser);
                command = currentDatabase.GetStoredProcCommand("proc_bouncemails");
                currentDatabase.AddInParameter(command, "@TransectionId", DbType.String, vBounceEmails.Transectionid);
                currentDatabase.AddInParameter(command, "@BounceReasonCode", DbType.Int32, vBounceEmails.Bouncereason);
                currentDatabase.AddInParameter(command, "@FAILEDTOMailID", DbType.String, vBounceEmails.Failedto);
                currentDatabase.AddInParameter(command, "@SUBJECT", DbType.String, vBounceEmails.Mailsubject);
                currentDatabase.AddInParameter(command, "@Status", DbType.String, vBounceEmails.Status);
                // The single char is sent as a one-character string parameter.
                currentDatabase.AddInParameter(command, "@Useraction", DbType.String, UserAction);
                currentDatabase.AddOutParameter(command, "@ErrorMessage", DbType.String, 500);
                int i = currentDatabase.ExecuteNonQuery(command);
                return Convert.ToString(currentDatabase.GetParameterValue(command, "@ErrorMessage"));
            }
            catch
            {

            }
            finally
            {
                // Runs on success and on failure, so the command is disposed after the output
                // value has been read.
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return string.Empty;

        }
        /// <summary>
        /// Completion callback for an asynchronous non-query. AsyncState must be the Database that
        /// started it, or the cast throws. The result of EndExecuteNonQuery is not passed on.
        /// </summary>
        public void Callback(IAsyncResult result)
        {

            Database db1 = (Database)result.AsyncState;

            // Get results from executing the procedure...     
            db1.EndExecuteNonQuery(result);

        }
        public DataTable getBounceMails()
        {
            DataTable dtBounce = new DataTable();
            try
            {
                currentDatabase = DBConnection.GetDatabase(this.currentUser);
                StringBuilder strQuery = new StringBuilder("");
                // ORDER BY (SELECT 1) numbers rows in whatever order the server returns them, so
                // SrNo is not tied to any column.
                strQuery.Append(@"select row_number() over(order by (select 1)) as SrNo, MailDetails.TransectionId,BounceReason.Description,FailedTo,TimeReceipt,Subject,Status 
                                   From ( ");
                strQuery.Append(@" Select TransectionId,BounceReasonCode,FAILEDTOMailID,TIMERECEIPTMailSend,SUBJECT,Status from MAILDETAILSMV ");
                strQuery.Append(@" union all ");
                // Keeps only each FILENAME's rows at its latest ACTIVATIONDATE. For example, if
                // file A has rows dated d1 and d2, only the d2 rows remain. UNION ALL keeps any
                // duplicates between this source and MAILDETAILSMV.
                strQuery.Append(@" Select DISTINCT TransectionId,BounceReasonCode,FAILEDTOMailID,TIMERECEIPTMailSend,SUBJECT,Status  
                                   from maildetails MD inner join ( SELECT FILENAME, MAX(ACTIVATIONDATE) AS MAXDATETIME FROM MAILDETAILS  GROUP BY FILENAME ) TempMD 
                                   On MD.FILENAME = TempMD.FILENAME AND MD.ACTIVATIONDATE = TempMD.MAXDATETIME ");
                // The inner join drops mails whose BounceReasonCode has no BounceReason row.
                strQuery.Append(@" ) MailDetails inner join BounceReason on MailDetails.BounceReasonCode=BounceReason.BounceReasonCode");
                DbCommand dbCom = currentDatabase.GetSqlStringCommand(strQuery.ToString());
                DataSet outDs = new DataSet();
                outDs = currentDatabase.ExecuteDataSet(dbCom);
                return outDs.Tables[0];
            }
            catch (Exception)
            {
                return dtBounce;
            }
        }
        public DataTable getMailFiles(List<string> lstTransection)
        {
            DataTable lstMailFiles = new DataTable();
            // Outside the try, so a connection failure here reaches the caller, unlike in the
            // other methods.
            currentDatabase = DBConnection.GetDatabase(this.currentUser);
            try
            {
                StringBuilder strQuery = new StringBuilder("");
                strQuery.Append(@" Select DISTINCT TransectionId,FILENAME
                                   from MAILDETAILS ");
                strQuery.Append(@" where TransectionId In ");

                // An empty list becomes one empty string so the IN list is never empty. For
                // example, [] gives "IN (@TransectionId0)" bound to "", while three ids give three
                // numbered parameters.
                List<string> values = lstTransection.Count > 0 ? lstTransection : new List<string> { string.Empty };
                List<string> paramNames = new List<string>();
                for (int i = 0; i < values.Count; i++)
                {
                    paramNames.Add("@TransectionId" + i);
                }
                strQuery.Append(string.Format("({0}) ", string.Join(",", paramNames)));
                DbCommand dbCom = currentDatabase.GetSqlStringCommand(strQuery.ToString());
                for (int i = 0; i < values.Count; i++)
                {
                    // Binds each value to the parameter name at the same index, so the ids are
                    // never concatenated into the SQL.
                    currentDatabase.AddInParameter(dbCom, paramNames[i], DbType.String, values[i]);
                }
                DataSet outDs = new DataSet();
                outDs = currentDatabase.ExecuteDataSet(dbCom);
                return outDs.Tables[0];
            }
            catch (Exception)
            {
                return lstMailFiles;
            }
        }
    }
}
