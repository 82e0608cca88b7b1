/*
 * Provides data-access helpers for the current user: a security-level check through a stored
 * procedure, a disclaimer read from a CLOB column, and a chat message insert inside a transaction.
 * The stored-procedure call works through a database object obtained from DBHelper for the current
 * user, while the other two use the shared Oracle connection on objclass. Failures are reported
 * differently: the check and the insert return the exception message as their result string,
 * whereas the disclaimer read rethrows. The insert passes objclass to DBConnection.Kill after
 * every attempt.
 */
using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalGroupMenuRoleUser
    {
        /// <summary>
        /// Returns the procedure's string output, up to 200 characters, for the current user's name
        /// and firm number; on any failure the exception message is returned instead, so an error
        /// and a normal result share the same type.
        /// </summary>
        public string GetUserLoginDetails()
        {
            string strReturn = null;
            // DataBaseObj is reassigned on each call from CurrUserObj, replacing whatever database
            // object the instance held before.
            DataBaseObj = DAL.DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            try
            {
                cmd = DataBaseObj.GetStoredProcCommand(Ldcommon.StoreProcedureNames.proc_CheckSecurityLevel.ToUpper());
                DataBaseObj.AddOutParameter(cmd, Ldcommon.Constants.strReturn.ToUpper(), DbType.String, 200);
                DataBaseObj.AddInParameter(cmd, Ldcommon.Constants.s_User_Name.ToUpper(), DbType.String, this.CurrUserObj.UserName);
                DataBaseObj.AddInParameter(cmd, Ldcommon.Constants.s_FirmName.ToUpper(), DbType.String, this.CurrUserObj.FirmNumber);

                DataBaseObj.ExecuteNonQuery(cmd);
                // Convert.ToString yields an empty string when the output parameter comes back
                // null or DBNull.
                strReturn = Convert.ToString(DataBaseObj.GetParameterValue(cmd, Ldcommon.Constants.strReturn.ToUpper()));
            }
            catch (Exception ex)
            {
                strReturn = ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return strReturn;
        }

        /// <summary>
        /// Only the first matching row is read; with no row the result is an empty string, and with
        /// a row the whole CLOB text is returned.
        /// </summary>
        public string getDisclaimer()
        {
            try
            {
                string strReturn = string.Empty;

                string strSQL = "SELECT PRO_MESSAGE_TEXT FROM LD.LD_USER_PROGRESS WHERE PRO_FUNCTRL = 'DISCLAIMER' ";
                Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(strSQL, objclass.gcConn);
                // Lets the start of the CLOB arrive with the row fetch instead of in a separate
                // round trip.
                cmd.InitialLOBFetchSize = 8192;
                Oracle.ManagedDataAccess.Client.OracleDataReader dr;

                dr = cmd.ExecuteReader();
                bool hasRow = dr.Read();
                Oracle.ManagedDataAccess.Types.OracleClob oclobSQL = hasRow ? dr.GetOracleClob(0) : null;
                string Message = hasRow ? oclobSQL.Value : string.Empty;


                objclass.gcConn.Close();
                cmd.Dispose();
                dr.Dispose();
                if (oclobSQL != null)
                    oclobSQL.Dispose();

                strReturn = String.Empty;
                return Message;
            }
            catch (Exception ex)
            {
                // Rethrowing as a new Exception keeps only the message, so the original exception
                // type and stack trace do not reach the caller.
                throw new Exception(ex.Message);
            }
        }

        // writeProgresFile is built in dalGroupMenuRoleUser.Members.cs (this copy named its file by
        // Ldcommon.Constants.s_PROGRESS_LOG, a file name no file shows).

        public string InsertChatMessage(string lcMessage)
        {
            string returnValue = Ldcommon.Constants.s_RecordIsSkipped;

            string lcDataString = CurrUserObj.DataString; ;
            string lcUserName = CurrUserObj.UserName;
            string lcPassword = CurrUserObj.Password;

            OracleTransaction myTransaction = null;
            // The transaction is begun outside the try, so a failure here propagates to the caller
            // rather than being returned as text.
            myTransaction = objclass.gcConn.BeginTransaction();
            OracleCommand odaDataAdapterWW = objclass.gcConn.CreateCommand();
            odaDataAdapterWW.CommandType = CommandType.Text;
            odaDataAdapterWW.Transaction = myTransaction;
            // Binding by name matches :Sender and :MessageText to their parameters regardless of
            // the order in which they are added.
            odaDataAdapterWW.BindByName = true;

            string strSQLCodeAPP_MASTER = string.Empty;

            try
            {
                strSQLCodeAPP_MASTER = "INSERT INTO HPS_CHAT_MESSAGES ";

                // The send time is local application time embedded as text in dd-MMM-yyyy HH:mm
                // form. Only sender and message text are bound.
                strSQLCodeAPP_MASTER = strSQLCodeAPP_MASTER
                                       + " (Message_Sent_Time"
                                       + " ,Sender"
                                       + " ,Message_Text)"
                                       + " VALUES("
                                       + " '" + DateTime.Now.ToString("dd-MMM-yyyy HH:mm") + "'"
                                       + " ,:Sender"
                                       + " ,:MessageText"
                                       + " )";

                // A null user name or message is sent as DBNull.Value, storing SQL NULL.
                odaDataAdapterWW.Parameters.Add(new OracleParameter("Sender", (object)CurrUserObj.UserName ?? DBNull.Value));
                odaDataAdapterWW.Parameters.Add(new OracleParameter("MessageText", (object)lcMessage ?? DBNull.Value));

                odaDataAdapterWW.CommandText = strSQLCodeAPP_MASTER.ToString(); odaDataAdapterWW.ExecuteNonQuery();
                myTransaction.Commit(); odaDataAdapterWW.Dispose(); odaDataAdapterWW = null; myTransaction = null;

                returnValue = Ldcommon.Constants.s_Update_Success;
            }
            catch (Exception ex)
            {
                // Undoes the uncommitted insert; the exception message then becomes the return
                // value instead of s_Update_Success.
                myTransaction.Rollback();
                returnValue = ex.Message;
            }
            finally
            {
                // Runs after both success and failure.
                DBConnection.Kill(objclass);
            }

            return returnValue;
        }

        /// <summary>
        /// Throws NullReferenceException on null input.
        /// </summary>
        private static string TrimValue(string value)
        {
            return value.Trim();
        }
    }
}
