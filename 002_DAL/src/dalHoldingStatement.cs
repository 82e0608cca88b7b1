/*
 * Builds holding-statement and demat reconciliation tables for the current user by handing the
 * work to register and holding components, all of which share the one ldclasslibrary object that
 * the constructor connects. Each public method first logs an option-history entry, then calls one
 * component chosen by a flag. It then reads the error text that component left in
 * loLdCommon.gcErrormessage and raises it as an exception. Both methods pass loLdCommon to
 * DBConnection.Kill in their finally blocks, while Initconnection runs only in the constructor.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;


namespace DAL
{
    public partial class dalHoldingStatement
    {
        Database mDatabase;
        String lcSQLErrorMsg;
        Model.modUser mloUser = null;
        ldclasslibrary loLdCommon = null;

        /// <summary>
        /// Connects loLdCommon for this user; every later component call uses this same object for
        /// its connection and its error text.
        /// </summary>
        public dalHoldingStatement(Model.modUser vCurrUserObj)
        {
            loLdCommon = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            mDatabase = DBHelper.GetDatabase(CurrUserObj);
            string res = DBConnection.Initconnection(CurrUserObj, loLdCommon, "");
        }
        private Model.modUser CurrUserObj
        {
            get { return this.mloUser; }
            set { this.mloUser = value; }
        }
        //GetHoldingStatementDetails
        public DataTable GetHoldingStatementDetails(DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter,
            string tcScripfilter, int tnIncludenotionalentries, int tnAngleSelection, string tcClientfilter, int tnchkIncomplete, string lcOptionType)
        {
            DataTable oDt = null;
            try
            {
                string tooption = "Option 501";
                string tooptype = "Option";
                int tunlineno = 499;
                dalLDClassLibrary loActivholstat = new dalLDClassLibrary(CurrUserObj);
                loActivholstat.OptionHistory(tooptype, tooption, tunlineno, "SYSTEM", "", "", 0, true);
                // Only the exact, case-sensitive value "CUSA" selects the register path. Any other
                // value, including null, goes to the demat holding reconciliation.
                if (lcOptionType == "CUSA")
                {
                    commonregister.Register Registrre = new commonregister.Register();
                    // The register call ignores tcBeneficiaryfilter and tnIncludenotionalentries,
                    // while the demat path below ignores tcClientfilter and tnchkIncomplete.
                    oDt = Registrre.getCusaregister(tnAngleSelection, loLdCommon, tdStartdate, tdEnddate, tcScripfilter, tcClientfilter, tnchkIncomplete);
                    lcSQLErrorMsg = loLdCommon.gcErrormessage;
                    if (ErrorHelper.HasError(lcSQLErrorMsg))
                    {
                        throw new Exception(lcSQLErrorMsg);
                    }
                }
                else
                {
                    beneficiaryholding.benholding Benhold = new beneficiaryholding.benholding();
                    oDt = Benhold.DematholdingReconciliation(tnAngleSelection,
                             tdStartdate, tdEnddate, loLdCommon, tcBeneficiaryfilter, tcScripfilter, tnIncludenotionalentries);
                }
                // Errors are reported through gcErrormessage and not thrown by the components, so
                // this check turns them into an exception for either path.
                lcSQLErrorMsg = loLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcSQLErrorMsg))
                {
                    throw new Exception(lcSQLErrorMsg);
                }
                return oDt;
            }
            finally
            {
                // Runs on success and on failure. On success oDt has already been chosen as the
                // return value before this runs.
                DBConnection.Kill(loLdCommon);
            }

        }

        public DataTable DematTransactionReconciliation(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter,
                                              string tcScripfilter, string tcDematfilter,string Option)
        {
            DataTable oDt = null;
            try
            {
                string tooption = "Option 1296";
                dalLDClassLibrary loActivtrnstat = new dalLDClassLibrary(CurrUserObj);
                loActivtrnstat.OptionHistory("Menuoption", tooption, 1296, "SYSTEM", "", "", 0, true);


                beneficiaryholding.benholding Benhold = new beneficiaryholding.benholding();
                // "E" selects pool reconciliation, which takes only the scrip filter, so
                // tcBeneficiaryfilter and tcDematfilter have no effect on that path.
                if (Option == "E")
                {
                    oDt = Benhold.PoolTransactionReconciliation(tnAngleselection,
                                            tdStartdate, tdEnddate, loLdCommon, tcScripfilter);
                }
                else
                {
                    oDt = Benhold.DematTransactionReconciliation(tnAngleselection,
                                                tdStartdate, tdEnddate, loLdCommon, tcBeneficiaryfilter, tcScripfilter, tcDematfilter);
                }
                lcSQLErrorMsg = loLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcSQLErrorMsg))
                {
                    throw new Exception(lcSQLErrorMsg);
                }
            }
            finally
            {
                // Runs whether the reconciliation or the error check threw, so each call ends with
                // Kill on the shared object.
                DBConnection.Kill(loLdCommon);
            }
            return oDt;
        }
    }
}
