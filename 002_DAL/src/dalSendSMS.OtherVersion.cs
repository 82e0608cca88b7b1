/*
 * Data access for sending SMS: reads an SMS provider's settings and credentials, uploads a file to
 * a server, and records an SMS upload through a log procedure. The constructor initialises the
 * user's connection on an ldclasslibrary and keeps the Database returned by DBHelper. Later calls
 * check that library's gcErrormessage after each database or upload step and throw when
 * ErrorHelper reports an error. The DbCommand is one field used by both SMSProvider and
 * SMSLogWrite, so concurrent calls on one instance would share it.
 */
using System;
using System.Linq;
using System.Text;
using System.ServiceModel;
using Model;
using DAL;
using System.Data;
using LDRakshakDll;
using Microsoft.Practices.EnterpriseLibrary.Data;
using AldeRia.ErrorHandling;
using System.Data.Common;
using FTApiCall;
using Ldcommon;


namespace DAL
{
    public class dalSendSMS
    {
        /// <summary>
        /// Database for the current user, obtained once in the constructor and used by every query
        /// in the class.
        /// </summary>
        Database oraDBRInstance;
        string strErrorm;
        /// <summary>
        /// Error channel for the class: each step reads its gcErrormessage afterwards rather than
        /// relying on an exception.
        /// </summary>
        ldclasslibrary objClient = null;
        Model.modUser objuser = null;
        string cErrm = string.Empty;
        /// <summary>
        /// Shared command field; SMSLogWrite disposes it in finally, SMSProvider does not.
        /// </summary>
        DbCommand ocmd = null;

        public dalSendSMS(Model.modUser currUser)
        {
            objClient = new ldclasslibrary();
            objuser = currUser;
            string str1 = DBConnection.Initconnection(currUser, objClient, "");            
            oraDBRInstance = DBHelper.GetDatabase(objuser);
        }

        


        #region SP_MemberDetailWithFilter

        /// <summary>
        /// Returns the provider row joined with its SMS_AUTH credentials; the LEFT OUTER JOIN keeps
        /// a provider that has no auth row, with its auth columns null. ProviderID is an int, so
        /// the WHERE clause always holds a number, for example 3 gives WHERE SMS_PROV_CODE =3.
        /// </summary>
        public DataSet SMSProvider(int ProviderID)
        {
            DataSet dtSMSProvider = new DataSet();

            StringBuilder strBuilder = new StringBuilder();
            string strGetRecordsQuery = string.Empty;

            string strwhere = string.Format(@"WHERE SMS_PROV_CODE ={0}", ProviderID);


            strBuilder.Append(@"SELECT SMS_PROV_CODE,SMS_PROV_NAME,SMS_UPLOAD_URL,SMS_URL,SMS_STATE_KEY,SMS_REQUEST_URL,SMS_PROV_DESC,SMS_PLUGIN_ASSEMBLY_NAME,SMS_PLUGIN_PROVIDER_CLASS_NAME,
SMS_PLUGIN_NAME,SMS_PLUGIN_VERSION,SMS_AUTH.USER_CODE,SMS_AUTH.SMS_PASSWD,SMS_AUTH.SMS_LIM_CODE,SMS_AUTH.SMS_TYPE,SMS_NEAR_EXPIRY_THRESH,SMS_EXPIRY_DATE FROM SMS_PROVIDERS " +
            "LEFT OUTER JOIN SMS_AUTH ON SMS_PROVIDERS.SMS_PROV_CODE = SMS_AUTH.SMS_PROV_CODE "
          );

            strBuilder.Append(strwhere);

            // QueryCreator receives the SQL and the procedure-name constant together; the command
            // then gets two cursor parameters named by ConstProcedureName before ExecuteDataSet
            // runs.
            string[] strQuery = new string[2] { strBuilder.ToString(), ConstProcedureName.cSp_GetProviderRow.ToString() };
            strGetRecordsQuery = DBHelper.QueryCreator(strQuery);

            ocmd = oraDBRInstance.GetSqlStringCommand(strGetRecordsQuery);
            DBHelper.AddCursor(ref ocmd, ConstProcedureName.cResultCursorSchoolSetting.ToString());
            DBHelper.AddCursor(ref ocmd, ConstProcedureName.cResultCursorProviderRow.ToString());

            dtSMSProvider = oraDBRInstance.ExecuteDataSet(ocmd);
            // The library's error text is checked after the query, so an error it recorded
            // surfaces here as a plain Exception; the method has no catch, so any exception
            // reaches the caller unwrapped.
            strErrorm = objClient.gcErrormessage;
            if (ErrorHelper.HasError(strErrorm))
                throw new Exception(strErrorm);

            #region AuditHistory

            string cActionStr = "Send SMS";
            short lCode = 5555;
            // History is written only for a user whose FirmNumber is not blank.
            if (!string.IsNullOrWhiteSpace(objuser.FirmNumber))
            { new dalLDClassLibrary(objuser).OptionHistory("LDRakshak", cActionStr, lCode, "", "", "", 0, true); }
            #endregion


            return dtSMSProvider;
        }
        #endregion

        /// <summary>
        /// Writes the history entry before the upload, so it is recorded even when the upload
        /// fails. The upload's outcome is read from the library's error text, and any failure is
        /// rethrown as a new Exception carrying only the message.
        /// </summary>
        public void dalUploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try
            {

                string cActionStr = "Send SMS";
                short lCode = 5555;
                if (!string.IsNullOrWhiteSpace(objuser.FirmNumber))
                {
                    new dalLDClassLibrary(objuser).OptionHistory("LDRakshak", cActionStr, lCode, "", "", "", 0, true);
                }
                ftpservertransfer.WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, objClient);
                string strError = objClient.gcErrormessage;
                if (ErrorHelper.HasError(strError))
                    throw new Exception(strError);
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Registers an uploaded SMS file for the user's firm and financial year. The returned
        /// string is the name of ConstProcedureName.ReturnCode, not a value from the procedure.
        /// History is written here without the FirmNumber check used elsewhere; a null FirmNumber
        /// fails at Trim and comes back as a FaultException.
        /// </summary>
        public string SMSLogWrite(int SMSProvider, string FileName, int lnMessageType ,string DirPaths)
        {

            ASCIIEncoding asciiEncoding = new ASCIIEncoding();
            string str1 = null;
            try
            { 
            ocmd = oraDBRInstance.GetStoredProcCommand(ConstProcedureName.cSp_RegisterSmsLog.ToString());

            oraDBRInstance.AddInParameter(ocmd, ConstProcedureName.cIp_FirmNo.ToString(), DbType.String, objuser.FirmNumber.Trim());
            oraDBRInstance.AddInParameter(ocmd, ConstProcedureName.cip_finyear.ToString(), DbType.String, objuser.FinancialYear);            
            oraDBRInstance.AddInParameter(ocmd, ConstProcedureName.cIp_Opt_MsgTyp.ToString(), DbType.Int32, SMSProvider);
            oraDBRInstance.AddInParameter(ocmd, ConstProcedureName.cIp_MemType.ToString(), DbType.Int32, lnMessageType);
            oraDBRInstance.AddInParameter(ocmd, ConstProcedureName.cp_FileName.ToString(), DbType.String, FileName);
            oraDBRInstance.AddInParameter(ocmd, ConstProcedureName.cp_FilePath.ToString(), DbType.String, DirPaths);

            int ApplyResult = oraDBRInstance.ExecuteNonQuery(ocmd);

            // Set before the error check, but only returned when the check passes.
            str1 = ConstProcedureName.ReturnCode.ToString();
            string error = objClient.gcErrormessage;
            if (ErrorHelper.HasError(error))
                throw new Exception(error);
            string cActionStr = "Insert Send SMS Log";
            short lCode = 5555;
            new dalLDClassLibrary(objuser).OptionHistory("LDRakshak", cActionStr, lCode, "", "", "", 0, true);

            return str1;
            
              }
            catch (Exception ex1)
            {
                throw new FaultException(ex1.Message.ToString());
           }
            finally { if (ocmd != null) ocmd.Dispose(); }
        }


    }
 
}
