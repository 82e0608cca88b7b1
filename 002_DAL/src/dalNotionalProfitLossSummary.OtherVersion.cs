/*
 * Returns the summary DataTable that bonanza's bpl.cashplusfonotionalsummary builds from the given
 * filters. The constructor binds a Database and an ldclasslibrary to the user and runs
 * DBConnection.Initconnection on that ldclasslibrary. getNotionalProfitLossSummary records the
 * view through dalLDClassLibrary.OptionHistory, then hands the filters and the ldclasslibrary to
 * bpl. Any error text left in gcErrormessage becomes an exception.
 */
using System;

using System.Data;
using dorbeno = bonanza;
using Ldcommon;


using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

using DAL;
using Model;

namespace DAL
{
    public class dalNotionalProfitLossSummary
    {
        private Database _db;
        private modUser _CurrentUser;
        private ldclasslibrary objldclasslibrary = null;

        public dalNotionalProfitLossSummary(modUser vCurrUserObj)       // Constructor        
        {
            _CurrentUser = vCurrUserObj;
            _db = DBHelper.GetDatabase(_CurrentUser);
            objldclasslibrary = new ldclasslibrary();
            // The message from Initconnection is kept in a local and not checked, so construction
            // goes ahead even when it reports a problem.
            string lcErrormessage1 = DBConnection.Initconnection(_CurrentUser, objldclasslibrary, "");
        }

        private modUser CurrentUser
        {
            get { return _CurrentUser; }
            set { _CurrentUser = value; }
        }


        public DataTable getNotionalProfitLossSummary(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter)
        {
            DataTable dt = null;
            try
            {
                int lnOptionhistorycode = 2182;
                // The client filter is appended as given, so a tcClientfilter of "C1" makes the
                // text end in pFilter=C1.
                string lcQueryString = "QueryString pFirmNumber=&pType=OPFOPositionSqoff&pProjectname=&pFilter=" + tcClientfilter + "";

                DAL.dalLDClassLibrary objDalLdClassLibrary = new DAL.dalLDClassLibrary(_CurrentUser);
                // The view is logged against page 2184 before the summary is built, so the entry
                // is made even if the bpl call then fails.
                string lcResult = objDalLdClassLibrary.OptionHistory("V", lcQueryString, 2184, "Hedging", "", "", 0, true);  //2184 NotionalProfitLoss Summary pageid


                dorbeno.bpl objDorbeno = new dorbeno.bpl();
                dt = objDorbeno.cashplusfonotionalsummary(tnAngleselection, 
                    tcClientfilter, tcScripfilter,
                    tcCashhavingfilter, tcFohavingfilter, 
                    tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter, objldclasslibrary);

                // Failures of the bpl call are read from the shared ldclasslibrary, and dt is
                // returned only when HasError finds no message.
                string lcErrormessage = objldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }


                return dt;
            }
            finally
            {
                // Runs after the return and after the throw alike.
                DBConnection.Kill(objldclasslibrary);
            }


        }

    }
}
