/*
 * Returns used and unused cheque details by passing the caller's filters and the
 * constructor-connected Ldcommon engine to genericfunctions. The history entry is written before
 * the lookup, and the finally block releases both the engine connection and the helper object
 * whether the lookup returns or throws.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;

namespace DAL
{
    public class DALUsedUnusedCheque : DalDispose
    {
        string lcerrormsg;
        Ldcommon.ldclasslibrary oDBEngine = null;

        modUser currentuser = null;
        public DALUsedUnusedCheque(modUser currUser)
        {
            oDBEngine = new Ldcommon.ldclasslibrary();
            currentuser = currUser;
            string err = DBConnection.Initconnection(currUser, oDBEngine, "");
        }

        public DataTable getusedunusedchequedetails(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            genericfunctions.genfunction oGeneric = new genericfunctions.genfunction();
            try
            {
                new dalLDClassLibrary(currentuser).OptionHistory("Data Check", "Used Unused Cheque", 1520, "1", "", "", 0, true, 1);
                DataTable dt = new DataTable();
                dt = oGeneric.getusedunusedchequedetails(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring, oDBEngine);
                // Errors arrive as text on the engine, not as exceptions, so they are copied out
                // here and rethrown.
                lcerrormsg = oDBEngine.gcErrormessage;
                if (ErrorHelper.HasError(lcerrormsg))
                    throw new Exception(lcerrormsg);

                return dt;
            }
            finally
            {
                DBConnection.Kill(this.oDBEngine);
                oGeneric.Dispose();
                oGeneric = null;
            }
        }
    }
}
