/*
 * Fetches used and unused cheque details for a data session through the genericfunctions library,
 * using an Ldcommon engine that the constructor connects for the current user. The query method
 * logs the option run, delegates the lookup, turns the engine's error text into an exception and
 * calls Kill on the engine in a finally block, whether the lookup returns or throws.
 */
using System;
using System.Data;
using Ldcommon;
using Model;
using AldeRia;
using genericfunctions;
using initconnect;
using getlogin;

namespace DAL
{
    public class DALUsedUnusedCheque
    {
        #region << DECLARATION >>

        private string gcErrormessage = string.Empty;
        Ldcommon.ldclasslibrary _ldl = null;
        modUser _CurrUserObj = null;

        #endregion << DECLARATION >>

        #region << CONSTRUCTORS >>

        public DALUsedUnusedCheque(modUser currUser)
        {
            _ldl = new Ldcommon.ldclasslibrary();
            _CurrUserObj = currUser;
            string loginReturnCode = initconnect.DBConnection.Initconnection(currUser, _ldl);
        }

        #endregion << CONSTRUCTORS >>

        public DataTable getusedunusedchequedetails(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            try
            {
                dalLDClassLibrary dalLD = new dalLDClassLibrary(_CurrUserObj);
                dalLD.OptionHistory("MARGIN SHORTFALL", "UsedUnusedCheques", 1520, "MANUAL", "", "", 0, true);
            
                DataTable dt = new DataTable();
                Ldcommon.ldclasslibrary ldAdon = new Ldcommon.ldclasslibrary();
                genericfunctions.genfunction gf = new genericfunctions.genfunction();
                dt = gf.getusedunusedchequedetails(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, _ldl);
                gcErrormessage = _ldl.gcErrormessage;
                // The engine reports failure through gcErrormessage rather than by throwing; when
                // HasError accepts that text, it is rethrown so callers see the failure.
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return dt;
            }
            finally
            {
                initconnect.DBConnection.Kill(_ldl);
            }
        }
    }
}
