using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalClientInformation
    {
        /// <summary>
        /// Wraps clsClientInformation calls for one user. The lookup methods, down to
        /// getClientList, release the connection in a finally block. The detail readers, from
        /// ClientInformation on, leave it open.
        /// </summary>
        private Database DBIntitializeLibObj;
        /// <summary>
        /// Holds only the message from the most recent call. Each method overwrites it and checks
        /// it at once, so nothing carries over between calls.
        /// </summary>
        private string lcErrorMsg;
        private modUser CurrUserObj { get; set; }
        /// <summary>
        /// There is one per instance, created in the constructor and shared by every method.
        /// clsClientInformation reports failures through its gcErrormessage instead of throwing, so
        /// each call is followed by a read of that message.
        /// </summary>
        private ldclasslibrary oldcommondal = null;

        public dalClientInformation(modUser vCurrUserObj)
        {

            // Order matters here: oldcommondal and CurrUserObj must be set before GetDatabase and
            // Initconnection, because both take them.
            oldcommondal = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DBIntitializeLibObj = DBHelper.GetDatabase(CurrUserObj);
            // Connection setup for oldcommondal runs only here, once per instance. Every method
            // below relies on it having run.
            String InitConnection = DBConnection.Initconnection(CurrUserObj, oldcommondal, "");
        }
        /// <summary>
        /// Pattern shared by the lookups down to getClientList: make the call, read gcErrormessage,
        /// and throw it as an Exception if HasError reports an error. The connection is released in
        /// finally on every exit, including that throw.
        /// </summary>
        public DataTable getFirmBehaviour()
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                clsClientInformation objclsClientInformation = new clsClientInformation();
                dt = objclsClientInformation.getFirmbehaviour(oldcommondal);
                // Read straight after the call, since the next call on oldcommondal can replace
                // the message.
                lcErrorMsg = oldcommondal.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dt;
            }
            finally
            {
                // Runs after the return and after any throw. Later calls on this instance pass the
                // same oldcommondal that was handed to Kill here. The constructor setup does not
                // run again.
                DBConnection.Kill(oldcommondal);
            }
        }
        public DataTable getClientCode(string tcClientcode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                clsClientInformation objclsClientInformation = new clsClientInformation();
                dt = objclsClientInformation.getClientCode(tcClientcode, oldcommondal);
                lcErrorMsg = oldcommondal.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dt;
            }
            finally
            {
                DBConnection.Kill(oldcommondal);
            }
        }
        public DataTable getClientCodeTerm(string TermCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                clsClientInformation objclsClientInformation = new clsClientInformation();
                dt = objclsClientInformation.getClientCodeTerminal(TermCode, oldcommondal);
                lcErrorMsg = oldcommondal.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dt;
            }
            finally
            {
                DBConnection.Kill(oldcommondal);
            }
        }
        public DataTable getClientCodeNamedet(string Clientcode, string lcOption)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                clsClientInformation objclsClientInformation = new clsClientInformation();
                dt = objclsClientInformation.getClientCodeNamedet(Clientcode, lcOption, oldcommondal);
                lcErrorMsg = oldcommondal.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dt;
            }
            finally
            {
                DBConnection.Kill(oldcommondal);
            }
        }
        public DataTable getISINCodebyScripCode(string ScripCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                clsClientInformation objclsClientInformation = new clsClientInformation();
                dt = objclsClientInformation.getISINCodebyScripCode(ScripCode, oldcommondal);
                lcErrorMsg = oldcommondal.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dt;
            }
            finally
            {
                DBConnection.Kill(oldcommondal);
            }
        }
        public DataTable getDirectClCodedet(string maincode, string directcode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                clsClientInformation objclsClientInformation = new clsClientInformation();
                dt = objclsClientInformation.getDirectClCodedet(maincode, directcode, oldcommondal);
                lcErrorMsg = oldcommondal.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dt;
            }
            finally
            {
                DBConnection.Kill(oldcommondal);
            }
        }
        public DataTable getBranchCode(string Clientcode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                clsClientInformation objclsClientInformation = new clsClientInformation();
                dt = objclsClientInformation.getBranchCode(Clientcode, oldcommondal);
                lcErrorMsg = oldcommondal.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dt;
            }
            finally
            {
                DBConnection.Kill(oldcommondal);
            }
        }
        /// <summary>
        /// Unlike the other lookups, a null result from getsearchmaster becomes a "No Data Found"
        /// exception, so callers never receive null. A table with zero rows is still returned as
        /// is.
        /// </summary>
        public DataTable getClientList(string lcFilter, string SingleClData = "")
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();
                clsClientInformation objclsClientInformation = new clsClientInformation();
                dt = objclsClientInformation.getsearchmaster(lcFilter, oldcommondal, SingleClData);
                lcErrorMsg = oldcommondal.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                if (dt == null)
                {
                    throw new Exception("No Data Found");
                }
                return dt;
            }
            finally
            {
                DBConnection.Kill(oldcommondal);
            }
        }
        /// <summary>
        /// Reads the general-information DataSet for one client. CurrPos is always set to 0. A
        /// reported error throws, a null DataSet returns null, and a first table with no rows
        /// throws "No Data Found". tcCallingfrom defaults to a single space and is passed through
        /// unchanged. There is no Kill call, so the connection stays with oldcommondal.
        /// </summary>
        public DataSet ClientInformation(int? CurrentRecord, string ccliencode, out int CurrPos, string tcCallingfrom = " ")
        {
            var myDataSet = new DataSet();
            var myDataTable = new DataTable();
            CurrPos = 0;
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataSet = objclsClientInformation.getGeneralInformation(CurrentRecord, ccliencode, oldcommondal, tcCallingfrom);
            lcErrorMsg = oldcommondal.gcErrormessage;
            // The error check comes before the null check. A failure reported alongside a null
            // DataSet therefore throws instead of returning null.
            if (ErrorHelper.HasError(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            if (myDataSet == null)
                return null;
            // Only the first table is tested. Any other tables may be empty and the set is still
            // returned.
            if (!(myDataSet.Tables[0].Rows.Count > 0))
            {
                throw new Exception("No Data Found");
            }

            return myDataSet;
        }

        /// <summary>
        /// Pattern for the detail readers from here to the end: HasErrorNoDet replaces HasError,
        /// there is no null or row-count check, and the connection is not released. When no error
        /// is reported, a null or empty table goes straight to the caller.
        /// </summary>
        public DataTable KRADetailsI(string ccliencode, string cbranchcode)
        {
            DataSet myDataSet = new DataSet();
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getKraDetails(ccliencode, cbranchcode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            // HasErrorNoDet is a different test from the lookups' HasError. Swapping one helper
            // for the other changes which messages turn into exceptions.
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }
        public DataTable KRADetailsII(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataSet myDataSet = new DataSet();
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getKraDetailsII(ccliencode, cbranchcode, cInternalCode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }


        /// <summary>
        /// Same shape as KRADetailsII: client code, branch code and internal code, checked with
        /// HasErrorNoDet.
        /// </summary>
        public DataTable BankDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getBankDetails(ccliencode, cbranchcode, cInternalCode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        /// <summary>
        /// Takes only client and branch codes, like KRADetailsI, SmsDetails, BankandDPDetails and
        /// InstitutionParameter. There is no internal code.
        /// </summary>
        public DataTable GroupingDetails(string ccliencode, string cbranchcode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getGroupingDetails(ccliencode, cbranchcode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        public DataTable DPDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getDpDetails(ccliencode, cbranchcode, cInternalCode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        /// <summary>
        /// Called with client and branch codes only, unlike BankDetails and DPDetails, which also
        /// take cInternalCode.
        /// </summary>
        public DataTable BankandDPDetails(string ccliencode, string cbranchcode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getBankDpOtherDetails(ccliencode, cbranchcode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        /// <summary>
        /// Same three keys as BankDetails. The result comes from getContractInstitution, and its
        /// error is tested with HasErrorNoDet.
        /// </summary>
        public DataTable ContractParameterGrid(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getContractInstitution(ccliencode, cbranchcode, cInternalCode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }
        public DataTable InstitutionParameter(string ccliencode, string cbranchcode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getInstitutionParameter(ccliencode, cbranchcode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        public DataTable MinorandNomineeDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            var myDataTable = new DataTable();
            var objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getminornomineedetail(ccliencode, cbranchcode, cInternalCode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }
        public DataTable SecondHolderDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getfirstholderdetail(ccliencode, cbranchcode, cInternalCode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        public DataTable ThirdHolderDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getsecondholderdetail(ccliencode, cbranchcode, cInternalCode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }



        /// <summary>
        /// UserAction is passed last, after oldcommondal, here and in the other three brokerage
        /// readers and ExtraLeviesDetails. The remaining detail readers take no such argument.
        /// </summary>
        public DataTable JobbingBrokDetails(string ccliencode, string cbranchcode, string cinternalcode, string UserAction)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getjobbingbrokdetail(ccliencode, cbranchcode, cinternalcode, oldcommondal, UserAction);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        public DataTable DeliveryBrokDetails(string ccliencode, string cbranchcode, string cinternalcode, string UserAction)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getdeliverybrokdetail(ccliencode, cbranchcode, cinternalcode, oldcommondal, UserAction);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        public DataTable TurnoverBrokDetails(string ccliencode, string cbranchcode, string cinternalcode, string UserAction)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getturnoverbrokdetail(ccliencode, cbranchcode, cinternalcode, oldcommondal, UserAction);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        public DataTable CarryforwarBrokDetails(string ccliencode, string cbranchcode, string cinternalcode, string UserAction)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getcarryforwardbrokdetail(ccliencode, cbranchcode, cinternalcode, oldcommondal, UserAction);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        public DataTable ExtraLeviesDetails(string ccliencode, string cbranchcode, string cinternalcode, string UserAction)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getextraleviesdetail(ccliencode, cbranchcode, cinternalcode, oldcommondal, UserAction);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        /// <summary>
        /// Takes no UserAction, unlike ExtraLeviesDetails just above, although both share the same
        /// three codes.
        /// </summary>
        public DataTable ExtraChargesDetails(string ccliencode, string cbranchcode, string cinternalcode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getextrachargesdetail(ccliencode, cbranchcode, cinternalcode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        public DataTable SmsDetails(string ccliencode, string cbranchcode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getsmsdetail(ccliencode, cbranchcode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        public DataTable UserdefineDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getuserdefinedetail(ccliencode, cbranchcode, cInternalCode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        public DataTable OtherDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getotherdetails(ccliencode, cbranchcode, cInternalCode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

        public DataTable OtherIncomeDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable myDataTable = new DataTable();
            clsClientInformation objclsClientInformation = new clsClientInformation();
            myDataTable = objclsClientInformation.getotherincomedetails(ccliencode, cbranchcode, cInternalCode, oldcommondal);
            lcErrorMsg = oldcommondal.gcErrormessage;
            if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                throw new Exception(lcErrorMsg);
            return myDataTable;
        }

    }
}
