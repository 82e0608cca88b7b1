/*
 * Returns the email register for a date range, narrowed by the client, branch, region, zone and
 * firm filters in a modSMSDetailReportparam. The constructor opens a connection on a new
 * ldclasslibrary. getEmailregister records an option-history entry, runs
 * commonregister.Register.getEmailregister on that connection and turns gcErrormessage into an
 * exception. A catch block rethrows only the errors that ErrorHelper recognises. Kill runs in
 * finally.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalEmailLogReg
    {
        Database _Database = null;
        string msResult;
        Model.modUser _CurrUserObj;
        Ldcommon.ldclasslibrary _ldclass = null;
        public dalEmailLogReg(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            _Database = DBHelper.GetDatabase(CurrUserObj);
            _ldclass = new Ldcommon.ldclasslibrary();
            string msResult = DBConnection.Initconnection(vCurrUserObj, _ldclass);
        }

        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public DataTable getEmailregister(Model.modSMSDetailReportparam param)
        {
            DataTable DataResult = new DataTable();

            try
            {
                commonregister.Register objscl = new commonregister.Register();

                dalLDClassLibrary objApp = new dalLDClassLibrary(CurrUserObj);
                objApp.OptionHistory("FOSREP", "OPTION=Email Log Report", 2683, "FOSREP", "", "", 0, true);

                // Each nEntire flag is converted with Convert.ToInt16. Its filter list is sent
                // only when the flag is 0; for example, nEntireBranch 0 passes FilteredBranch,
                // while 1 passes an empty string. cFirm is sent only when it differs from the
                // user's FirmNumber.
                DataResult = objscl.getEmailregister(0, Convert.ToDateTime(param.FromDate), Convert.ToDateTime(param.ToDate), _ldclass,
                                                         Convert.ToInt16(param.nEntireClient), Convert.ToInt16(param.nEntireClient) == 0 ? param.cClients : string.Empty, Convert.ToInt16(param.nEntireBranch), Convert.ToInt16(param.nEntireBranch) == 0 ? param.FilteredBranch : string.Empty,
                                                        Convert.ToInt16(param.nEntireregion), Convert.ToInt16(param.nEntireregion) == 0 ? param.cRegion : string.Empty, Convert.ToInt16(param.nEntirezone), Convert.ToInt16(param.nEntirezone) == 0 ? param.cZone : string.Empty,
                                                        param.cFirm != CurrUserObj.FirmNumber ? param.cFirm : string.Empty);
                msResult = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(msResult))
                {
                    throw new Exception(msResult);
                }
                return DataResult;

            }
            catch (Exception ex)
            {
                // Every exception from the try block ends up here, conversion failures included.
                // When HasError accepts the message, the text from its out parameter is rethrown.
                // Otherwise the exception is dropped and execution reaches the final return.
                if (ErrorHelper.HasError(ex.Message, out msResult))
                    throw new Exception(msResult);

            }
            finally
            {
                DBConnection.Kill(_ldclass);
            }
            // Reached only when the catch block did not rethrow. The table then holds whatever had
            // been assigned before the failure, or the empty table created at the start.
            return DataResult;
        }
    }
}
