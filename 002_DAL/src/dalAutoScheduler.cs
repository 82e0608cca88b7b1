/*
 * Inserts a batch of scheduler job rows into TBLSCHEDULERJOBS in one round trip, using Oracle
 * array binding. The constructor stores the current user, resolves a database from it and calls
 * DBConnection.Initconnection with the shared ldclasslibrary instance. InsertData then opens its
 * own connection from DBHelper.GetMyconn for that same user. It turns the list of models into one
 * array per column, binds each array to a named parameter and runs a single INSERT inside a
 * transaction. Failures are logged and rethrown, and DBConnection.Kill runs after every call.
 */
using System;
using System.Collections.Generic;
using Model;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace DAL
{
    public class dalAutoScheduler : DalDispose
    {
        #region Private Variables
        Database myDB = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
        /// <summary>
        /// One instance is handed to DBConnection.Initconnection in the constructor and to
        /// DBConnection.Kill after each insert, and is also used for error logging, so all three
        /// work through the same object.
        /// </summary>
        readonly Ldcommon.ldclasslibrary _objLDClassLib = null;
        #endregion


        /// <summary>
        /// CurrUserObj must be assigned before the DBHelper and DBConnection calls, because they
        /// read the user through it.
        /// </summary>
        public dalAutoScheduler(modUser vCurrUserObj)
        {
            _objLDClassLib = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            myDB = DBHelper.GetDatabase(CurrUserObj);
            string err = DBConnection.Initconnection(CurrUserObj, _objLDClassLib, "");
        }
        private modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }
            set
            {
                _CurrUserObj = value;
            }
        }


        /// <summary>
        /// Each element of lstDetails becomes one row. The method returns "TRUE" only after the
        /// insert has committed; any failure reaches the caller as an exception instead of a
        /// different return value.
        /// </summary>
        public string InsertData(List<ModelIequateScheduler> lstDetails)
        {

            // The connection is opened and the transaction begun before the try block, so the
            // logging and cleanup below cover only the steps after this setup.
            OracleTransaction objTransaction = null;
            OracleCommand oraCmd = new OracleCommand();

            string Conn = DBHelper.GetMyconn(CurrUserObj);

            OracleConnection oraCon = new OracleConnection(Conn);
            oraCon.Open();
            objTransaction = oraCon.BeginTransaction();
            oraCmd.Connection = oraCon;
            oraCmd.Transaction = objTransaction;

            try
            {

                // One list per column. Index i in every list comes from the same element of
                // lstDetails, which is what lets array binding put each row back together.
                List<byte[]> lstjobParam = new List<byte[]>();
                List<string> lstFTPLocation = new List<string>();
                List<string> lstFTPUserName = new List<string>();
                List<string> lstFTPPassword = new List<string>();
                List<string> lstJobStartDate = new List<string>();
                List<string> lstJobStartTime = new List<string>();
                List<string> lstJobType = new List<string>();
                List<int> lstJobInterval = new List<int>();
                List<string> lstJobName = new List<string>();
                List<string> lstOptionName = new List<string>();
                List<string> lstJobEndDate = new List<string>();
                List<string> lstJobEndTime = new List<string>();
                List<int> lstJobFor = new List<int>();
                List<int> lstIsRunJob = new List<int>();
                String Query = string.Empty;

                foreach (var Details in lstDetails)
                {
                    lstjobParam.Add(Details.jobParam);
                    lstFTPLocation.Add(Details.FTPLocation);
                    lstFTPUserName.Add(Details.FTPUserName);
                    lstFTPPassword.Add(Details.FTPPassword);
                    // Dates and times are sent as text. The month abbreviation and the AM/PM
                    // designator come from the current culture, and because hh is a 12-hour clock,
                    // the tt part is what tells morning from afternoon.
                    lstJobStartDate.Add(Details.JobStartDate.ToString("dd-MMM-yyyy"));
                    lstJobStartTime.Add(Details.JobStartTime.ToString("hh:mm tt"));
                    lstJobType.Add(Details.jobtype);
                    lstJobInterval.Add(Details.JobInterval);
                    lstJobName.Add(Details.JobName);
                    lstOptionName.Add(Details.OptionName);
                    lstJobEndDate.Add(Details.JobEndDate.ToString("dd-MMM-yyyy"));
                    lstJobEndTime.Add(Details.JobEndTime.ToString("hh:mm tt"));
                    // Converted with Convert.ToInt32 so the array matches the Int32 type of the
                    // jobFor parameter.
                    lstJobFor.Add(Convert.ToInt32(Details.jobFor));
                    lstIsRunJob.Add(Details.IsRunJob);
                }

                oraCmd.CommandText = "INSERT INTO TBLSCHEDULERJOBS (jobParam,FTPLocation,FTPUserName,FTPPassword,JobStartDate"
                                  + ",JobStartTime,jobtype,JobInterval,JobName,OptionName,JobEndDate,JobEndTime,jobFor,IsRunJob)VALUES"
                                  + " (:jobParam,:FTPLocation,:FTPUserName,:FTPPassword,:JobStartDate,:JobStartTime,:jobtype,:JobInterval"
                                  + ",:JobName,:OptionName,:JobEndDate,:JobEndTime,:jobFor,:IsRunJob)";
                oraCmd.CommandType = CommandType.Text;
                // With BindByName, each parameter is matched to its :name placeholder in the SQL,
                // so the order of the Add calls below does not have to follow the column order.
                oraCmd.BindByName = true;
                // This is the number of rows sent. Every bound array must have this length; each
                // list gets exactly one entry per detail, so all fourteen arrays match.
                oraCmd.ArrayBindCount = Convert.ToInt32(lstIsRunJob.Count);
                OracleParameter jobParam = new OracleParameter("jobParam", OracleDbType.Blob); // BLOB column  
                // Text columns are bound as Char, and each Value below is a string array holding
                // one element per row.
                OracleParameter FTPLocation = new OracleParameter("FTPLocation", OracleDbType.Char);
                OracleParameter FTPUserName = new OracleParameter("FTPUserName", OracleDbType.Char);
                OracleParameter FTPPassword = new OracleParameter("FTPPassword", OracleDbType.Char);
                OracleParameter JobStartDate = new OracleParameter("JobStartDate", OracleDbType.Char);
                OracleParameter JobStartTime = new OracleParameter("JobStartTime", OracleDbType.Char);
                OracleParameter jobtype = new OracleParameter("jobtype", OracleDbType.Char);
                OracleParameter JobInterval = new OracleParameter("JobInterval", OracleDbType.Int32); // Int32 column                  
                OracleParameter JobName = new OracleParameter("JobName", OracleDbType.Char);
                OracleParameter OptionName = new OracleParameter("OptionName", OracleDbType.Char);
                OracleParameter JobEndDate = new OracleParameter("JobEndDate", OracleDbType.Char);
                OracleParameter JobEndTime = new OracleParameter("JobEndTime", OracleDbType.Char);
                OracleParameter jobFor = new OracleParameter("jobFor", OracleDbType.Int32); // Int32 column                  
                OracleParameter IsRunJob = new OracleParameter("IsRunJob", OracleDbType.Int32); // Int32 column   



                // Each Value is a whole array, not a single value; with ArrayBindCount set, the
                // driver takes element i of every array for row i.
                jobParam.Value = lstjobParam.ToArray();
                FTPLocation.Value = lstFTPLocation.ToArray();
                FTPUserName.Value = lstFTPUserName.ToArray();
                FTPPassword.Value = lstFTPPassword.ToArray();
                JobStartDate.Value = lstJobStartDate.ToArray();
                JobStartTime.Value = lstJobStartTime.ToArray();
                jobtype.Value = lstJobType.ToArray();
                JobInterval.Value = lstJobInterval.ToArray();
                JobName.Value = lstJobName.ToArray();
                OptionName.Value = lstOptionName.ToArray();
                JobEndDate.Value = lstJobEndDate.ToArray();
                JobEndTime.Value = lstJobEndTime.ToArray();
                jobFor.Value = lstJobFor.ToArray();
                IsRunJob.Value = lstIsRunJob.ToArray();



                oraCmd.Parameters.Clear();

                oraCmd.Parameters.Add(jobParam);
                oraCmd.Parameters.Add(FTPLocation);
                oraCmd.Parameters.Add(FTPUserName);
                oraCmd.Parameters.Add(FTPPassword);
                oraCmd.Parameters.Add(JobStartDate);
                oraCmd.Parameters.Add(JobStartTime);
                oraCmd.Parameters.Add(jobtype);
                oraCmd.Parameters.Add(JobInterval);
                oraCmd.Parameters.Add(JobName);
                oraCmd.Parameters.Add(OptionName);
                oraCmd.Parameters.Add(JobEndDate);
                oraCmd.Parameters.Add(JobEndTime);
                oraCmd.Parameters.Add(jobFor);
                oraCmd.Parameters.Add(IsRunJob);

                // A single execution inserts every row, and the commit that follows makes them
                // visible together.
                var result = oraCmd.ExecuteNonQuery();
                objTransaction.Commit();
                oraCon.Close();
            }
            catch (Exception ex)
            {
                // Only the message is logged and rethrown; the new exception does not carry the
                // original exception type or stack trace.
                _objLDClassLib.WriteToErrorLog(ex.Message, "", "", "", "", "");
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // Runs on success and on failure, so DBConnection.Kill is always called with the
                // same library instance the constructor passed to Initconnection.
                objTransaction.Dispose();
                oraCmd.Dispose();
                oraCon.Dispose();
                DBConnection.Kill(_objLDClassLib);
            }


            // Reached only when the insert and commit completed without an exception.
            return "TRUE";


        }
    }

}
