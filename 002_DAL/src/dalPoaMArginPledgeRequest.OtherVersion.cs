/*
 * Fetches and saves POA-to-margin-pledge requests for one user, handing both jobs to
 * poainstructions together with an ldclasslibrary object whose connection the constructor sets up.
 * Errors come back in objLD.gcErrormessage and are rethrown after each call. The fetch kills the
 * connection in finally once it has its result.
 */
using System.Linq;
using System;
using System.Data;
using System.Data.Common;
using System.Xml.XPath;
using System.Data.OleDb;
using Model;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Poatoobligation;

namespace DAL
{
    public class dalPoaMArginPledgeRequest
    {
        string strERRStackTrace;
        Microsoft.Practices.EnterpriseLibrary.Data.Database objDB;
        Model.modUser objCurrUser;

        public dalPoaMArginPledgeRequest(Model.modUser currUser)
        {
            _CurrentUser = currUser;
            objLD = new ldclasslibrary();
            string ExeReturnValues = DBConnection.Initconnection(_CurrentUser, objLD, "");
        }

        private modUser _CurrentUser
        {
            get { return objCurrUser; }
            set { objCurrUser = value; }
        }

        ldclasslibrary objLD = null;

        public DataTable getPoatoMarginPledge(DateTime tdPoadate, string tcScripfilter, string tcClientfilter,
                                              DateTime tdMarketdate, string tcPledgeedpcode, string tcPledgeedpid,
                                              int tnAngleselection)
        {
            DataSet objDSpoalist = null;
            DataTable objDTpoalist = new DataTable();

            try
            {
                poainstructions objpoa = new poainstructions();
                objDTpoalist = objpoa.PoatoMarginPledge(tdPoadate, tcScripfilter, tcClientfilter, objLD, tdMarketdate, tcPledgeedpcode, tcPledgeedpid, tnAngleselection);

                strERRStackTrace = objLD.gcErrormessage;
                if (ErrorHelper.HasError(strERRStackTrace))
                {
                    // A "Client details not found" message is not raised; the table is returned as
                    // it came back, so that case reaches the caller as a normal result.
                    if (!strERRStackTrace.Contains("Client details not found"))
                        throw new Exception(strERRStackTrace);
                }

                return objDTpoalist;
            }
            finally
            {
                // Runs after the return value is computed, on success or failure, so this object's
                // connection is killed after each fetch.
                DBConnection.Kill(objLD);
            }
        }

        public string UpdatePoatoMarginPledge(string tcPledgeeDpcode, string tcPledgeeDpid, string tcMarginreqfile,
                                               string tcMachinIP, string tcEntryDoneAt)
        {
            string Result = string.Empty;
            string cErrorMessage = string.Empty;
            poainstructions objpoa = new poainstructions();

            Result = objpoa.UpdatePoatoMarginPledge(objLD, tcPledgeeDpcode, tcPledgeeDpid, tcMarginreqfile, tcMachinIP,
                                                    tcEntryDoneAt, false);

            cErrorMessage = objLD.gcErrormessage;
            // This HasError overload also hands back the message through its out argument, and
            // that returned text is what gets thrown.
            if (ErrorHelper.HasError(cErrorMessage, out cErrorMessage))
                throw new Exception(cErrorMessage);

            return Result;
        }
    }
}
