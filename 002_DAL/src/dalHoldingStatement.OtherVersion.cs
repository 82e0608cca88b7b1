/*
 * Runs holding, reconciliation, wealth spectrum and margin reports for the current user by calling
 * external report classes and returning their DataTable. The constructor builds one Ldcommon
 * library object and passes it to DBConnection.Initconnection. Each report method then logs an
 * OptionHistory entry, hands that same object to the report call, and reads its gcErrormessage
 * afterwards, throwing the text as an Exception when ErrorHelper flags it. Every method passes the
 * shared object to DBConnection.Kill in a finally block, so a second call on the same instance
 * runs after Kill has already been applied.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;

namespace DAL
{
    public class dalHoldingStatement : DalDispose
    {
        private Database gcDatabase;
        private modUser vCurrUserObj;
        private string lcdalerrmessage;

        /// <summary>
        /// Passed to Initconnection, to each report call and to Kill; report calls leave their
        /// error text in its gcErrormessage, which the methods read after each call.
        /// </summary>
        private Ldcommon.ldclasslibrary objLDClassLib = null;

        public dalHoldingStatement(Model.modUser vCurrUserObj)
        {
            objLDClassLib = new Ldcommon.ldclasslibrary();//General functions to be used under Common
            CurrUserObj = vCurrUserObj;
            gcDatabase = DBHelper.GetDatabase(CurrUserObj);
            string lcerrormsg = DBConnection.Initconnection(CurrUserObj, objLDClassLib);
        }

        private modUser CurrUserObj { get => vCurrUserObj; set => vCurrUserObj = value; }

        /// <summary>
        /// lcOptionType picks the report. Client_Accout_Details runs the register and
        /// Poa_Stock_Reconciliation runs the POA stock reconciliation. Any other value, including
        /// null, falls through to the demat holding reconciliation. Filters the chosen report does
        /// not take are ignored; for example, tcClientfilter and tnchkIncomplete only reach the
        /// register call.
        /// </summary>
        public DataTable GetHoldingStatementDetails(DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, string tcScripfilter, int tnIncludenotionalentries, int tnAngleSelection, string tcClientfilter, int tnchkIncomplete, string lcOptionType)
        {
            DataTable dt = null;
            try
            {
                if (lcOptionType == "Client_Accout_Details")
                {
                    // The log file name and the numeric argument to OptionHistory depend on the
                    // branch; the demat default reuses the client account branch's number.
                    string lcfilelogdtl = "_ReconcCashGridView" + ".txt";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.ProcessID, lcfilelogdtl, 499, "IMPORT");
                }
                else if (lcOptionType == "Poa_Stock_Reconciliation")
                {
                    string lcfilelogdtl = "_ReconcPOSTStock" + ".txt";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.ProcessID, lcfilelogdtl, 3050, "IMPORT");
                }
                else
                {
                    string lcfilelogdtl = "_ReconcDematGridView" + ".txt";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.ProcessID, lcfilelogdtl, 499, "IMPORT");
                }


                if (lcOptionType == "Client_Accout_Details")
                {
                    commonregister.Register objregcusa = new commonregister.Register();
                    dt = objregcusa.getCusaregister(tnAngleSelection, objLDClassLib, tdStartdate, tdEnddate, tcScripfilter, tcClientfilter, tnchkIncomplete);
                    objregcusa.Dispose();
                    objregcusa = null;
                    // The register branch checks the error here as well as in the shared check
                    // after the branches.
                    lcdalerrmessage = objLDClassLib.gcErrormessage;
                    if (ErrorHelper.HasError(lcdalerrmessage))
                        throw new Exception(lcdalerrmessage);
                }
                else if (lcOptionType == "Poa_Stock_Reconciliation")
                {
                    // The POA reconciliation always runs with report type 1 and a new AldeRia
                    // library instance.
                    int tnreporttype = 1;
                    Poatoobligation.poainstructions objPoaobj = new Poatoobligation.poainstructions();
                    // Only the start date and the notional-entries flag reach this report; the end
                    // date and all filters are left out.
                    dt = objPoaobj.Poastocksreco(tdStartdate, tnreporttype, objLDClassLib, new Ldcommon.ldclasslibrary(), tnIncludenotionalentries);
                    objPoaobj.Dispose();
                    objPoaobj = null;
                }
                else
                {
                    beneficiaryholding.benholding objregcusa = new beneficiaryholding.benholding();
                    dt = objregcusa.DematholdingReconciliation(tnAngleSelection, tdStartdate, tdEnddate, objLDClassLib, tcBeneficiaryfilter, tcScripfilter, tnIncludenotionalentries);
                    objregcusa.Dispose();
                    objregcusa = null;
                }


                // Shared check after the report call: any text ErrorHelper treats as an error is
                // rethrown, so a failing report returns no table.
                lcdalerrmessage = objLDClassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcdalerrmessage))
                    throw new Exception(lcdalerrmessage);

                return dt;
            }
            finally
            {
                // Runs on success and on exception, so Kill is applied even when OptionHistory or
                // a report throws.
                DBConnection.Kill(objLDClassLib);
            }

        }
        /// <summary>
        /// Only an exact "Pool Transactions" runs the pool reconciliation, which takes only the
        /// scrip filter. Any other value runs the demat transaction reconciliation with the
        /// beneficiary, scrip and demat filters.
        /// </summary>
        public DataTable DematTransactionReconciliation(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, string tcScripfilter, string tcDematfilter, string Option)
        {
            DataTable dt = null;
            // Created before the try so the finally block can dispose it, which happens after
            // Kill.
            beneficiaryholding.benholding objben = new beneficiaryholding.benholding();

            try
            {
                string lcfilelogdtl = "_ReconcDemattransactions" + ".txt";
                new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.ProcessID, lcfilelogdtl, 1296, "IMPORT");

                if (Option == "Pool Transactions")
                {
                    dt = objben.PoolTransactionReconciliation(tnAngleselection, tdStartdate, tdEnddate, objLDClassLib, tcScripfilter);
                }
                else
                    dt = objben.DematTransactionReconciliation(tnAngleselection, tdStartdate, tdEnddate, objLDClassLib, tcBeneficiaryfilter, tcScripfilter, tcDematfilter);
                lcdalerrmessage = objLDClassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcdalerrmessage))
                    throw new Exception(lcdalerrmessage);
                return dt;

            }
            finally
            {
                DBConnection.Kill(objLDClassLib);
                objben.Dispose();
                objben = null;
            }

        }



        public DataTable getWealthSpectrum(int tnAngleselection, DateTime tdTransactionDt, string Option)
        {
            DataTable ldt = null;
            Drabevia.Incredaddon imonarch = new Drabevia.Incredaddon();

            try
            {
                string lcfilelogdtl = "_getWealthSpectrum" + ".txt";
                new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.ProcessID, lcfilelogdtl, 2940, "IMPORT");


                ldt = imonarch.getWealthspectrum(tdTransactionDt, objLDClassLib, tnAngleselection);
                lcdalerrmessage = objLDClassLib.gcErrormessage;
                // A message containing "No data" (case-sensitive) is tolerated, so an empty result
                // is returned instead of thrown.
                if (ErrorHelper.HasError(lcdalerrmessage) && !lcdalerrmessage.Contains("No data"))
                    throw new Exception(lcdalerrmessage);
                return ldt;

            }
            finally
            {
                DBConnection.Kill(objLDClassLib);
                imonarch.Dispose();
                imonarch = null;
            }

        }

        public DataTable getMargin5050(int tnAngleselection, DateTime tdTransactionDt, string Option)
        {
            DataTable ldt = null;
            Peltevia.Pledgereport objsuresh = new Peltevia.Pledgereport();

            try
            {
                string lcfilelogdtl = "_getMargin5050" + ".txt";
                new dalLDClassLibrary(CurrUserObj).OptionHistory(CurrUserObj.ProcessID, lcfilelogdtl, 2997, "IMPORT");

                // The report gets a literal 0 as its last argument, not tnAngleselection.
                ldt = objsuresh.Pledge5050report(tdTransactionDt, objLDClassLib, 0);
                lcdalerrmessage = objLDClassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcdalerrmessage))
                    throw new Exception(lcdalerrmessage);
                return ldt;

            }
            finally
            {
                DBConnection.Kill(objLDClassLib);
                objsuresh.Dispose();
                objsuresh = null;
            }

        }
    }
}
