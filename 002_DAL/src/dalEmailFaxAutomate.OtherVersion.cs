/*
 * Runs the data work for email and fax automation for one user. The constructor sets up the
 * library object, database handle and connection that the methods use. The detail read and the
 * file upload report failure through the library's error text, which they turn into exceptions,
 * and both end by killing the connection. The save call runs a stored procedure and returns either
 * "Success" or the error message as a string instead of throwing.
 */
using ftpservertransfer;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using A;
using Model;

namespace DAL
{
    public class dalEmailFaxAutomate : DalDispose
    {
        private Microsoft.Practices.EnterpriseLibrary.Data.Database currdatabase = null;
        private Model.modUser CurrUserObj;

        /// <summary>
        /// Error text copied from the library object after the detail read.
        /// </summary>
        string Lmsg;

        /// <summary>
        /// Shared with the external routines, which report failure through its gcErrormessage
        /// instead of throwing; also passed to DBConnection to open and kill the connection.
        /// </summary>
        ldclasslibrary lObjldclasslibrary = null;

        public dalEmailFaxAutomate(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

            lObjldclasslibrary = new ldclasslibrary();

            currdatabase = DBHelper.GetDatabase(CurrUserObj);

            DBConnection.Initconnection(CurrUserObj, lObjldclasslibrary, "");
        }

        public System.Data.DataTable GetEmailfaxatomatesdetails(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend)
        {
            try
            {
                DataTable ldtbl = null;

                GetEmailfaxatomates _objGetEmailfaxatomates = new GetEmailfaxatomates();

                ldtbl = _objGetEmailfaxatomates.GetEmailfaxatomatesdetails(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, tcBackend, lObjldclasslibrary);

                // A non-empty error message means the read failed, even though no exception was
                // raised.
                Lmsg = lObjldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(Lmsg))
                {
                    throw new Exception(Lmsg);
                }

                // Option history is written only after a read with no error.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(value.ToToday(), value.ToThisProgram(), 'A', value.ToUser(), "", "", 0, true, 1);

                return ldtbl;
            }
            finally
            {
                // Runs whether the read succeeds or throws.
                DBConnection.Kill(lObjldclasslibrary);
            }
        }

        public void UploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try
            {
                try
                {
                    // Upload failure comes back through gcErrormessage and is checked right after.
                    WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, lObjldclasslibrary);

                    string lcUploadmsg = lObjldclasslibrary.gcErrormessage;

                    if (ErrorHelper.HasError(lcUploadmsg))
                    {
                        throw new Exception(lcUploadmsg);
                    }
                }
                catch (Exception ex)
                {
                    // Rethrowing builds a new exception from the message alone, so the caller gets
                    // no inner exception or original stack trace.
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                DBConnection.Kill(lObjldclasslibrary);
            }
        }

        public string ExProcEmailFaxSave(EmailFaxAutomateParam vGetEmaifaxParam)
        {
            string Retvalue = null;
            currdatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand command = null;
            try
            {
                command = currdatabase.GetStoredProcCommand(value.ToexProcemailfaxupload());

                // The firm number is bound under the parameter name from ToProductcode.
                currdatabase.AddInParameter(command, value.Param.ToProductcode(), System.Data.DbType.String, vGetEmaifaxParam.icFirmnumber);

                currdatabase.AddInParameter(command, value.Param.ToIcemailfaxfile(), System.Data.DbType.String, vGetEmaifaxParam.icemailfaxfile);

                currdatabase.AddInParameter(command, value.Param.ToIcFileDirectory(), System.Data.DbType.String, vGetEmaifaxParam.icFileDirectory);

                currdatabase.AddInParameter(command, value.Param.Toicuact(), System.Data.DbType.String, vGetEmaifaxParam.icuact);

                int Rowaffected = currdatabase.ExecuteNonQuery(command);

                // "Success" does not depend on the row count. If icuact is empty, Substring then
                // throws after the procedure has run, and that message is returned instead.
                Retvalue = "Success";

                //Option History
                new dalLDClassLibrary(CurrUserObj).OptionHistory(value.ToToday(), value.ToThisProgram(), 'A', vGetEmaifaxParam.icuact.Substring(0, 1), "", "", 0, true, 1);
            }
            catch (Exception ex) { Retvalue = ex.Message; }
            finally
            {

                // The command is null when GetStoredProcCommand threw.
                if (command != null) command.Dispose();

            }

            return Retvalue;
        }
    }
}
