/*
 * Offers the unpledge operations as wrappers that record an audit entry through captureWebLog,
 * call a pledgeholding.pledge routine with the shared cldclasslibrary_Obj, and throw when that
 * object's gcErrormessage holds an error. Each public method hands cldclasslibrary_Obj to
 * DBConnection.Kill in a finally block, so the connection object prepared in the constructor has
 * been passed to Kill after the first call, whether that call succeeded or threw. Two
 * captureWebLog overloads build the same key=value text and differ only in how the module ID is
 * chosen.
 */
using System;
using System.Text;
using Model;
using System.Data;
using DAL;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
  /// <summary>
  /// Derives from DalDispose and holds one database handle, the current user and one ldclasslibrary
  /// shared by all methods.
  /// </summary>
  public class dalUnpledgeRequest : DalDispose
    {
        Database cObjDatabase;
        /// <summary>
        /// Hidden from debugger variable windows; the CurrUserObj property exposes the same value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _currUserObj;
        Ldcommon.ldclasslibrary cldclasslibrary_Obj = null;
        public dalUnpledgeRequest(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            // CurrUserObj must be set first because GetDatabase and Initconnection both read it.
            cObjDatabase = DBHelper.GetDatabase(CurrUserObj);
            cldclasslibrary_Obj = new Ldcommon.ldclasslibrary();
            // Prepares cldclasslibrary_Obj for the current user. The returned message is kept only
            // in this local.
            string lcErrormessage = DBConnection.Initconnection(CurrUserObj, cldclasslibrary_Obj, String.Empty);
        }
        public Model.modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        public DataTable GetPledgeDetails()
        {
            DataTable dt = new DataTable();
            try
            {
                string lcErrMsg = string.Empty;
                Ldcommon.ldclasslibrary objldmaster = new Ldcommon.ldclasslibrary();
                // The shared library object carries the connection, while a separate instance
                // makes the call.
                dt = objldmaster.getPledgeemaster(2, 0, "", "", "", "", cldclasslibrary_Obj);
                lcErrMsg = cldclasslibrary_Obj.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }
            }
            finally
            {
                // Runs on success and on the thrown error alike, so the shared library object has
                // been passed to Kill by the time the method returns.
                DBConnection.Kill(cldclasslibrary_Obj);
            }
            return dt;
        }

        private void captureWebLog(string strAgreementNumber, string cpBranch, string cpParty, string cbBranch, string cbParty, string CUSERNAME)
        {
            string REQUEST_INPUTS = string.Format("@VCRN_NO=NULL;@AGREEMENT_NO={0};@PLEDGEE_BRANCH_ID={1};@PLEDGEE_CM_ID={2};@PLEDGOR_BRANCH_ID={3};@PLEDGOR_CM_ID={4};@USER_ID={5}", strAgreementNumber, cpBranch, cpParty, cbBranch, cbParty, CUSERNAME);


            int ModuleID = 1562;
            dalLDClassLibrary objclas = new dalLDClassLibrary(CurrUserObj);
            objclas.OptionHistory("OTHERS", REQUEST_INPUTS, ModuleID, "SYSTEM", "", "", 0, true, 1);
        }
        public DataTable getpledgeSummaryDetails(modPledgeRequestparam param)
        {
            string lcErrMsg = string.Empty;
            pledgeholding.pledge objPledge = new pledgeholding.pledge();
            Ldcommon.ldclasslibrary objRetrieval = new Ldcommon.ldclasslibrary();
            DataTable dt = new DataTable();
            try
            {
                // The audit entry is written before the query, so it exists even when the query
                // then throws.
                captureWebLog(Convert.ToString(param.tnPledgeSerialno), param.BenID, param.BenCode, param.PledgeeID, param.PledgeeCode, "ADMIN");
                StringBuilder sb_params = new StringBuilder();
                // Builds a fragment of @name='value' pairs, with embedded quotes doubled and null
                // turned into an empty string. Pledgesummary receives it as its filter argument.
                sb_params.AppendFormat(" @tcClientCode='{0}'", (param.BenID ?? string.Empty).Replace("'", "''"));

                sb_params.AppendFormat(",@tcClientName='{0}'", (param.BenCode ?? string.Empty).Replace("'", "''"));
                dt = objPledge.Pledgesummary(10, param.tdHoldingupto, param.tdTransferDate, cldclasslibrary_Obj, sb_params.ToString(), param.nEntireBranch, param.FilteredBranch, param.nEntireregion, param.cRegion, param.nEntirezone, param.cZone);
                lcErrMsg = cldclasslibrary_Obj.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }
            }
            finally
            {
                DBConnection.Kill(cldclasslibrary_Obj);
                objPledge.Dispose();
                objPledge = null;
            }
            return dt;

        }

        public string SavepledgeSummaryDetails(string tcXmlFile, modPledgeRequestparam param)
        {
            string strResult = string.Empty;
            string lcErrMsg = string.Empty;
            Ldcommon.ldclasslibrary objldm = new Ldcommon.ldclasslibrary();


            DataTable dt = new DataTable();
            pledgeholding.pledge objpledge = new pledgeholding.pledge();
            try
            {
                // The save's own return value is kept in strResult, but the method returns the
                // gcErrormessage read afterwards.
                strResult = objpledge.SavePledgedetails(cldclasslibrary_Obj, tcXmlFile, param.PledgeeID, param.PledgeeCode, param.tdExecDate, param.tdTransferDate, Convert.ToInt32(param.tnAgreemnetno), Convert.ToInt32(param.tnPledgeSerialno));
                lcErrMsg = cldclasslibrary_Obj.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }
            }
            finally
            {
                DBConnection.Kill(cldclasslibrary_Obj);
                objpledge.Dispose();
                objpledge = null;
                objldm.Dispose();
                objldm = null;
            }
            return lcErrMsg;
        }
        public string SavePledgeResponce(string tcXmlFile, modPledgeRequestparam param)
        {
            string strResult = string.Empty;
            string lcErrMsg = string.Empty;
            Ldcommon.ldclasslibrary objldm = new Ldcommon.ldclasslibrary();

            pledgeholding.pledge objpledge = new pledgeholding.pledge();
            DataTable dt = new DataTable();
            try
            {
                string FormType = param.FormType;
                string strPledgeSerialno = Convert.ToString(param.tnPledgeSerialno);
                string strBenID = param.BenID;
                string strBenCode = param.BenCode;
                string strPledgeeID = param.PledgeeID;
                string strPledgeeCode = param.PledgeeCode;



                string strUserAction;

                // Exactly Reject selects one code for the USER_ID slot of the log, and anything
                // else, including null, selects the other. The unchanged tcUserAction is what goes
                // to the save.
                if (param.tcUserAction == "Reject")
                {
                    strUserAction = "8550";
                }
                else
                    strUserAction = "1816957";

                captureWebLog(FormType, strPledgeSerialno, strBenID, strBenCode, strPledgeeID, strPledgeeCode, strUserAction);


                strResult = objpledge.SavePledgeResponce(cldclasslibrary_Obj, tcXmlFile, param.PledgeeID, param.PledgeeCode, param.BenID, param.BenCode, Convert.ToInt32(param.tnPledgeSerialno), param.tcUserAction);


                lcErrMsg = cldclasslibrary_Obj.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                    throw new Exception(lcErrMsg);
            }
            finally
            {
                DBConnection.Kill(cldclasslibrary_Obj);
                objpledge.Dispose();
                objpledge = null;
                objldm.Dispose();
                objldm = null;
            }
            return lcErrMsg;
        }
        public DataSet getUnpledgeReqDetails(modPledgeRequestparam param)
        {
            string lcErrMsg = string.Empty;
            pledgeholding.pledge objPledge = new pledgeholding.pledge();
            DataSet dt = new DataSet();
            try
            {
                captureWebLog(param.FormType, Convert.ToString(param.tnPledgeSerialno), param.BenID, param.BenCode, param.PledgeeID, param.PledgeeCode, "ADMIN");

                // A FormType of Pledgeorigination selects query 2; any other FormType, including
                // null, selects 1.
                int calltype = (param.FormType == "Pledgeorigination" ? 2 : 1);
                dt = objPledge.UnPledgeInformation(calltype, cldclasslibrary_Obj, param.BenID, param.BenCode, param.PledgeeID, param.PledgeeCode, Convert.ToInt32(param.tnPledgeSerialno));
                lcErrMsg = cldclasslibrary_Obj.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                    throw new Exception(lcErrMsg);
            }
            finally
            {
                DBConnection.Kill(cldclasslibrary_Obj);
                objPledge.Dispose();
                objPledge = null;
            }
            return dt;

        }
        private void captureWebLog(string cupdateType, string strAgreementNumber, string cpBranch, string cpParty, string cbBranch, string cbParty, string CUSERNAME)
        {

            string REQUEST_INPUTS = string.Format("@VCRN_NO=NULL;@AGREEMENT_NO={0};@PLEDGEE_BRANCH_ID={1};@PLEDGEE_CM_ID={2};@PLEDGOR_BRANCH_ID={3};@PLEDGOR_CM_ID={4};@USER_ID={5}", strAgreementNumber, cpBranch, cpParty, cbBranch, cbParty, CUSERNAME);


            // Reject maps to 1609, Pledgeorigination to 1572 and anything else to 1607. For
            // example, a FormType of Pledgeorigination is logged under 1572.
            int ModuleID = (cupdateType == "Reject" ? 1609 : (cupdateType == "Pledgeorigination" ? 1572 : 1607));

            dalLDClassLibrary objclas = new dalLDClassLibrary(CurrUserObj);
            objclas.OptionHistory("OTHERS", REQUEST_INPUTS, ModuleID, "SYSTEM", "", "", 0, true, 1);
        }
        public string UpdateUnpledgerequest(string tcXmlFile, modPledgeRequestparam param)
        {
            string strResult = string.Empty;
            string lcErrMsg = string.Empty;
            Ldcommon.ldclasslibrary objldm = new Ldcommon.ldclasslibrary();

            pledgeholding.pledge objpledge = new pledgeholding.pledge();
            DataTable dt = new DataTable();
            try
            {
                // The last argument fills the USER_ID slot of the logged text.
                captureWebLog(param.FormType, Convert.ToString(param.tnPledgeSerialno), param.BenID, param.BenCode, param.PledgeeID, param.PledgeeCode, "0001-12-14");


                strResult = objpledge.UpdateUnpledgerequest(cldclasslibrary_Obj, tcXmlFile, param.PledgeeID, param.PledgeeCode, param.BenID, param.BenCode, Convert.ToInt32(param.tnPledgeSerialno), param.tdExecDate);
                lcErrMsg = cldclasslibrary_Obj.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }
            }
            finally
            {
                DBConnection.Kill(cldclasslibrary_Obj);
                objpledge.Dispose();
                objpledge = null;
            }
            // Returns the text left in gcErrormessage, which is reached only when ErrorHelper
            // found no error in it.
            return lcErrMsg;
        }
    }
}
