/*
 * Handles email and fax automation: it reads detail rows through an external helper, uploads a
 * file to a server, and saves an email/fax file setting through a stored procedure. The external
 * helpers report failures by setting gcErrormessage on the shared ldclasslibrary instance instead
 * of throwing, so each such call is followed by a check that turns that message into an exception.
 * History entries are written after a successful read and after the save procedure runs.
 */
using ftpservertransfer;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;

using Model;

namespace DAL
{
    public class dalEmailFaxAutomate
    {
        Database dbConApp;
        string gcBkOfficeErrormessage;
        private Model.modUser CurrUserObj { get; set; }
        ldclasslibrary ldCommon = null;

        #region Constructor
        public dalEmailFaxAutomate(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            ldCommon = new ldclasslibrary();
            dbConApp = DBHelper.GetDatabase(CurrUserObj);
            string gcDacomment = DBConnection.Initconnection(CurrUserObj, ldCommon, "");

        }
        #endregion


        #region public methods
        /// <summary>
        /// Passes its arguments unchanged to GetEmailfaxatomatesdetails together with ldCommon,
        /// then raises any error the helper recorded. History is written only when no error was
        /// found.
        /// </summary>
        public DataTable GetEmailfaxatomatesdetails(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            try
            {

                DataTable lcldt_GetEmailfaxatomatesdetails = null;
                GetEmailfaxatomates getEmailfaxatomates = new GetEmailfaxatomates();
                lcldt_GetEmailfaxatomatesdetails = getEmailfaxatomates.GetEmailfaxatomatesdetails(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcBackend, ldCommon);
                // Copied into the field so the error text stays available on the instance after
                // the call.
                gcBkOfficeErrormessage = ldCommon.gcErrormessage;
                if (ErrorHelper.HasError(gcBkOfficeErrormessage))
                {
                    throw new System.Exception(gcBkOfficeErrormessage);

                }
                new dalLDClassLibrary(CurrUserObj).OptionHistory("History", "Get Email fax automates details", 65, "M");
                return lcldt_GetEmailfaxatomatesdetails;

            }
            finally
            {

                // The connection is killed on both the success and the error path.
                DBConnection.Kill(ldCommon);
            }
        }

        public void UploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try
            {
                // The upload reports failure through ldCommon.gcErrormessage, which the next lines
                // check.
                WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, ldCommon);
                // This local hides the gcBkOfficeErrormessage field, so the field keeps its
                // earlier value.
                string gcBkOfficeErrormessage = ldCommon.gcErrormessage;
                if (ErrorHelper.HasError(gcBkOfficeErrormessage))
                {
                    throw new System.Exception(gcBkOfficeErrormessage);

                }
            }
            catch (Exception ex)
            {
                // Callers receive a new exception that carries only the original message text.
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns "Y" on success, or otherwise the exception message.
        /// </summary>
        public string ExProcEmailFaxSave(Model.EmailFaxAutomateParam vGetEmaifaxParam)
        {
            string gcSPReturn = null;
            dbConApp = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCommand = null;

            try
            {
                dbCommand = dbConApp.GetStoredProcCommand("Bpprocemailfaxsave");
                dbConApp.AddInParameter(dbCommand, "icFirmnumber", DbType.String, vGetEmaifaxParam.icFirmnumber);
                dbConApp.AddInParameter(dbCommand, "icemailfaxfile", DbType.String, vGetEmaifaxParam.icemailfaxfile);
                dbConApp.AddInParameter(dbCommand, "icFileDirectory", DbType.String, vGetEmaifaxParam.icFileDirectory);
                dbConApp.AddInParameter(dbCommand, "icuact", DbType.String, vGetEmaifaxParam.icuact);
                int iAffectedRows = dbConApp.ExecuteNonQuery(dbCommand);
                gcSPReturn = "Y";

                // Only the first character of icuact is logged as the action. An empty or null
                // icuact makes this line throw after the procedure has already run, so the catch
                // replaces "Y" with that error message.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("History", "Get Email fax automates details", 65, vGetEmaifaxParam.icuact.Substring(0, 1), "", "", 0, true);

            }
            catch (Exception ex)
            {
                gcSPReturn = ex.Message;

            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }

            return gcSPReturn;
        }
        #endregion
    }
}
