/*
 * Wraps queries for client master data for the active user: lookups by client code, terminal,
 * branch and scrip, a client search list, a general-information DataSet, and per-section detail
 * tables such as KRA, bank, DP, holders, brokerage, levies and charges. The constructor builds one
 * ldclasslibrary object and passes it to DBConnection.Initconnection. Every query method then
 * creates a fresh clsClientInformation and hands it that shared object, getting back a DataTable
 * or DataSet. The callee reports failure through gcErrormessage, which each wrapper copies to
 * _strErrorMsg and turns into an Exception via ErrorHelper. Nearly all methods call Kill(_oLD) in
 * a finally block, so it runs whether the query returns or throws.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;

namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {
        /// <summary>
        /// Set in the constructor from DBHelper.GetDatabase for the current user; none of the query
        /// methods in this file read it.
        /// </summary>
        private Database _objDb;
        private modUser _oActiveUser;
        private string _strErrorMsg;
        /// <summary>
        /// Shared by every method of the instance: it is given to Initconnection, passed into each
        /// clsClientInformation call, read back for gcErrormessage and finally given to Kill. Calls
        /// on one instance therefore all work through the same object, and each call overwrites the
        /// error text the previous call left behind.
        /// </summary>
        private ldclasslibrary _oLD = null;
        /// <summary>
        /// Gates Kill: while true, Kill forwards to DBConnection.Kill. It starts true and nothing
        /// in this file changes it.
        /// </summary>
        private bool CallValidateFlag = true;

        /// <summary>
        /// Private wrapper over _oActiveUser, used by the constructor to feed the same user to
        /// DBHelper and DBConnection.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return _oActiveUser; }
            set { _oActiveUser = value; }
        }

        /// <summary>
        /// Forwards the given library object to DBConnection.Kill when CallValidateFlag is true;
        /// otherwise it does nothing. The query methods call it from finally with _oLD, so it runs
        /// after a normal return and after a thrown error alike.
        /// </summary>
        public void Kill(ldclasslibrary LDClassLib)
        {
            if (CallValidateFlag == true)
                DBConnection.Kill(LDClassLib);
        }
        /// <summary>
        /// The order matters here: the user must be stored first, because both GetDatabase and
        /// Initconnection read it through CurrUserObj, and _oLD must exist before Initconnection
        /// receives it.
        /// </summary>
        public dalClientInformation(modUser vCurrUserObj)
        {
            _oLD = new ldclasslibrary(); this.CurrUserObj = vCurrUserObj;
            _objDb = DBHelper.GetDatabase(CurrUserObj);
            // The empty string is passed as the third argument. The returned string is kept only
            // in this local, so a failure here does not raise an exception in the constructor.
            string LcResult = DBConnection.Initconnection(this.CurrUserObj, _oLD, "");
        }

        /// <summary>
        /// Takes no key; it asks clsClientInformation for firm behaviour data and returns the table
        /// as given. A null table is returned unchanged, because only the error text is checked.
        /// </summary>
        public DataTable getFirmBehaviour()
        {
            DataTable dt = null;

            try
            {
                dt = new DataTable();

                var oClientInformation = new clsClientInformation();

                dt = oClientInformation.getFirmbehaviour(_oLD);

                // The message is read while still inside try, so the check sees the state the
                // query left in _oLD before Kill receives it in finally. Wrapping the text in a
                // plain Exception keeps the caller's handling uniform across all these methods.
                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasError(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt;
            }
            finally
            {
                // This runs after the return value has been chosen, and also when the throw above
                // fires, so every exit path passes _oLD to Kill.
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Looks up a client by its code. It follows the same call, HasError check and Kill pattern
        /// as getFirmBehaviour, and returns whatever table the callee produced.
        /// </summary>
        public DataTable getClientCode(string tcClientcode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();

                var oClientInformation = new clsClientInformation();

                dt = oClientInformation.getClientCode(tcClientcode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasError(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Resolves client data from a terminal code through getClientCodeTerminal; only the
        /// gcErrormessage check can make it fail here.
        /// </summary>
        public DataTable getClientCodeTerm(string TermCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();

                var oClientInformation = new clsClientInformation();

                dt = oClientInformation.getClientCodeTerminal(TermCode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasError(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Both the client code and lcOption go to the callee unchanged. This wrapper does not
        /// interpret lcOption; any variation in the result comes from getClientCodeNamedet.
        /// </summary>
        public DataTable getClientCodeNamedet(string Clientcode, string lcOption)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();

                var oClientInformation = new clsClientInformation();

                dt = oClientInformation.getClientCodeNamedet(Clientcode, lcOption, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasError(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Maps a scrip code to ISIN data through the shared library object. An empty result table
        /// is returned, not treated as an error.
        /// </summary>
        public DataTable getISINCodebyScripCode(string ScripCode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();

                var oClientInformation = new clsClientInformation();

                dt = oClientInformation.getISINCodebyScripCode(ScripCode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasError(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Takes a main code and a direct code, in that order, and passes them on in the same
        /// order.
        /// </summary>
        public DataTable getDirectClCodedet(string maincode, string directcode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();

                var oClientInformation = new clsClientInformation();

                dt = oClientInformation.getDirectClCodedet(maincode, directcode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasError(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Fetches branch data for one client code, using the same HasError check as the other
        /// lookups in this group.
        /// </summary>
        public DataTable getBranchCode(string Clientcode)
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();

                var oClientInformation = new clsClientInformation();

                dt = oClientInformation.getBranchCode(Clientcode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasError(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// This is the only DataTable method here that also rejects a null result: after the
        /// error-text check, a null table raises Errors.ERR_NORECORD. An empty but non-null table
        /// still returns normally. SingleClData defaults to an empty string and is passed to
        /// getsearchmaster after _oLD, matching that method's parameter order.
        /// </summary>
        public DataTable getClientList(string lcFilter,string SingleClData="")
        {
            DataTable dt = null;
            try
            {
                dt = new DataTable();

                var oClientInformation = new clsClientInformation();

                dt = oClientInformation.getsearchmaster(lcFilter,  _oLD, SingleClData);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasError(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                // This check comes after the gcErrormessage test, so a reported error wins over
                // the no-record message when both apply.
                if (dt == null)
                    throw new Exception(Errors.ERR_NORECORD);

                return dt;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Returns the general-information DataSet for a client, with CurrentRecord passed through
        /// as a nullable value. Its outcomes differ by case: reported error text throws; a null
        /// DataSet returns null; a DataSet whose first table has no rows throws ERR_NORECORD. This
        /// method has no try/finally, so Kill is not called on this path.
        /// </summary>
        public DataSet ClientInformation(int? CurrentRecord, string ccliencode, out int CurrPos, string tcCallingfrom = " ")
        {
            var dsClientInformation = new DataSet();
            var dtUserData = new DataTable();
            // The out parameter must be assigned before any exit, including the throws below. Here
            // it is set to 0 and not changed again.
            CurrPos = 0;

            var oClientInformation = new clsClientInformation();

            dsClientInformation = oClientInformation.getGeneralInformation(CurrentRecord, ccliencode, _oLD, tcCallingfrom);
            _strErrorMsg = _oLD.gcErrormessage;
            if (ErrorHelper.HasError(_strErrorMsg))
                throw new Exception(_strErrorMsg);

            // A null DataSet goes back to the caller as null, while an empty first table becomes
            // an exception. Callers must therefore handle both a null result and ERR_NORECORD.
            if (dsClientInformation == null)
                return null;

            // Only Tables[0] is checked. For example, a first table with 0 rows throws even if
            // later tables hold data, and a first table with 1 row returns the whole set.
            if (!(dsClientInformation.Tables[0].Rows.Count > 0))
                throw new Exception(Errors.ERR_NORECORD);

            return dsClientInformation;
        }

        /// <summary>
        /// From here on, the section-detail methods check with ErrorHelper.HasErrorNoDet instead of
        /// HasError. The error text only becomes an exception when that helper says so. Otherwise
        /// the table is returned even if some message was set.
        /// </summary>
        public DataTable KRADetailsI(string ccliencode, string cbranchcode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getKraDetails(ccliencode, cbranchcode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                // The choice between HasErrorNoDet and HasError decides which callee messages
                // surface as exceptions, so keep the helper each method already uses when changing
                // it.
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Same as KRADetailsI, but also takes cInternalCode and routes through getKraDetailsII.
        /// </summary>
        public DataTable KRADetailsII(string ccliencode, string cbranchcode,string cInternalCode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getKraDetailsII(ccliencode, cbranchcode,cInternalCode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }
        /// <summary>
        /// Returns bank rows keyed by client code, branch code and internal code, with the
        /// HasErrorNoDet check and a Kill in finally.
        /// </summary>
        public DataTable BankDetails(string ccliencode, string cbranchcode,string cInternalCode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getBankDetails(ccliencode, cbranchcode, cInternalCode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Keyed by client and branch only; no internal code is passed to getGroupingDetails.
        /// </summary>
        public DataTable GroupingDetails(string ccliencode, string cbranchcode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getGroupingDetails(ccliencode, cbranchcode,  _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// tcDpid and tcDpcode default to empty strings and come after _oLD in the callee's
        /// argument list. Passing them narrows the call only as far as getDpDetails uses them; this
        /// wrapper forwards them as given.
        /// </summary>
        public DataTable DPDetails(string ccliencode, string cbranchcode,string cInternalCode, string tcDpid = "", string tcDpcode = "")
        {
            var dt1 = new DataTable();
            try
            {

                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getDpDetails(ccliencode, cbranchcode, cInternalCode, _oLD, tcDpid, tcDpcode);
                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);


                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// A single call to getBankDpOtherDetails supplies bank, DP and other data together, keyed
        /// by client and branch.
        /// </summary>
        public DataTable BankandDPDetails(string ccliencode, string cbranchcode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getBankDpOtherDetails(ccliencode, cbranchcode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }
        /// <summary>
        /// Despite its name, this reads through getContractInstitution with client, branch and
        /// internal code.
        /// </summary>
        public DataTable ContractParameterGrid(string ccliencode, string cbranchcode,string cInternalCode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getContractInstitution(ccliencode, cbranchcode, cInternalCode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Keyed by client and branch only; it has the same error and Kill handling as the other
        /// section methods.
        /// </summary>
        public DataTable InstitutionParameter(string ccliencode, string cbranchcode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getInstitutionParameter(ccliencode, cbranchcode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Reads minor and nominee rows through getminornomineedetail, using all three keys.
        /// </summary>
        public DataTable MinorandNomineeDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getminornomineedetail(ccliencode, cbranchcode, cInternalCode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// The data comes from getfirstholderdetail; keep this pairing in mind when matching holder
        /// screens to their queries.
        /// </summary>
        public DataTable SecondHolderDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getfirstholderdetail(ccliencode, cbranchcode, cInternalCode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }
        /// <summary>
        /// The data comes from getsecondholderdetail, following the same offset pairing as
        /// SecondHolderDetails.
        /// </summary>
        public DataTable ThirdHolderDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getsecondholderdetail(ccliencode, cbranchcode, cInternalCode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// UserAction is passed after _oLD to getjobbingbrokdetail. It is the only input besides
        /// the three keys, and this wrapper does not inspect it.
        /// </summary>
        public DataTable JobbingBrokDetails(string ccliencode, string cbranchcode,string cinternalcode,string UserAction)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getjobbingbrokdetail(ccliencode, cbranchcode,cinternalcode,_oLD,UserAction);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }
        /// <summary>
        /// Same shape as JobbingBrokDetails: three keys plus UserAction, routed to
        /// getdeliverybrokdetail.
        /// </summary>
        public DataTable DeliveryBrokDetails(string ccliencode, string cbranchcode, string cinternalcode,string UserAction)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getdeliverybrokdetail(ccliencode, cbranchcode, cinternalcode, _oLD, UserAction);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }
        /// <summary>
        /// Same shape as the other brokerage methods, routed to getturnoverbrokdetail with
        /// UserAction after _oLD.
        /// </summary>
        public DataTable TurnoverBrokDetails(string ccliencode, string cbranchcode, string cinternalcode,string UserAction)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getturnoverbrokdetail(ccliencode, cbranchcode, cinternalcode, _oLD, UserAction);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }
        /// <summary>
        /// Same shape as the other brokerage methods, routed to getcarryforwardbrokdetail.
        /// </summary>
        public DataTable CarryforwarBrokDetails(string ccliencode, string cbranchcode, string cinternalcode,string UserAction)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getcarryforwardbrokdetail(ccliencode, cbranchcode, cinternalcode, _oLD, UserAction);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Takes UserAction like the brokerage methods and passes it after _oLD to
        /// getextraleviesdetail.
        /// </summary>
        public DataTable ExtraLeviesDetails(string ccliencode,string cbranchcode,string cinternalcode,string UserAction)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getextraleviesdetail(ccliencode, cbranchcode, cinternalcode, _oLD, UserAction);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Unlike ExtraLeviesDetails, this takes no UserAction; only the three keys reach
        /// getextrachargesdetail.
        /// </summary>
        public DataTable ExtraChargesDetails(string ccliencode, string cbranchcode, string cinternalcode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getextrachargesdetail(ccliencode, cbranchcode, cinternalcode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Keyed by client and branch only, and routed to getsmsdetail.
        /// </summary>
        public DataTable SmsDetails(string ccliencode,string cbranchcode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();


                dt1 = oClientInformation.getsmsdetail(ccliencode, cbranchcode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }

        /// <summary>
        /// Reads user-defined fields through getuserdefinedetail using all three keys.
        /// </summary>
        public DataTable UserdefineDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getuserdefinedetail(ccliencode, cbranchcode, cInternalCode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }
        /// <summary>
        /// Routed to getotherdetails with client, branch and internal code.
        /// </summary>
        public DataTable OtherDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getotherdetails(ccliencode, cbranchcode, cInternalCode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }
        /// <summary>
        /// This is the last section method and follows the same pattern: one callee call, the
        /// HasErrorNoDet check, then Kill in finally.
        /// </summary>
        public DataTable OtherIncomeDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            var dt1 = new DataTable();
            try
            {
                var oClientInformation = new clsClientInformation();

                dt1 = oClientInformation.getotherincomedetails(ccliencode, cbranchcode, cInternalCode, _oLD);

                _strErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(_strErrorMsg))
                    throw new Exception(_strErrorMsg);

                return dt1;
            }
            finally
            {
                Kill(_oLD);
            }
        }



    }
}
