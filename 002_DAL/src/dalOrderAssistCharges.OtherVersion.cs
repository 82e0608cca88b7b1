/*
 * Returns the order-assist charges table from the dalvezo rel engine. It passes the filters, the
 * dates and a stock-price flag together with the ldcls object. The method logs an option-history
 * entry under 2085 with the date range, then runs the query on the connection the constructor
 * opened. It throws when ErrorHelper.HasError flags ldcls.gcErrormessage and kills the connection
 * in a finally block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using dalvezo;

namespace DAL
{
    /// <summary>
    /// This class represents order assist charges
    /// </summary>
    public class dalOrderAssistCharges
    {
        ldclasslibrary ldcls = null;
        Model.modUser gCurrUser = null;
        #region Properties

        /// <summary>
        /// This is a common function to all classes. It initializes the class.
        /// </summary>
        /// <param name="currUser">User detail</param>
        /// <remarks></remarks>
        public dalOrderAssistCharges(Model.modUser currUser)
        {
            ldcls = new ldclasslibrary();
            gCurrUser = currUser;
            // Opens the connection on ldcls that getOrderAssistcharges queries through.
            string rcConninit = DBConnection.Initconnection(currUser, ldcls);

        }
        #endregion
        /// <summary>
        /// This function retrieves order assist charges detail
        /// </summary>
        /// <param name="tcFirmfilter"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tcBranchFilter"></param>
        /// <param name="tcProductFilter"></param>
        /// <param name="tnInclstkprice"></param>
        /// <remarks></remarks>
        public DataTable getOrderAssistcharges(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, int tnInclstkprice)
        {
            try
            {
                #region History Parameter Logging

                string lParameterLog;
                int lOptionName;
                // The dates appear in the log text as day/month/year. The query receives the
                // DateTime values themselves.
                lParameterLog = "Left Menu" + " , " + "Order assist charges" + " , " + "From date: " + tdStartdate.ToString("dd/MM/yyyy") + ", " + "To date: " + tdEnddate.ToString("dd/MM/yyyy") + ", ";
                lOptionName = 2085;
                dalLDClassLibrary objHistory1 = new dalLDClassLibrary(gCurrUser);
                objHistory1.OptionHistory("Reports", lParameterLog, lOptionName, "I", "", "", 0, true);

                #endregion

                DataTable dtproductordetail = new DataTable();
                rel objrel = new rel();
                // Runs on the connection state that the constructor set up on ldcls. No
                // Initconnection call precedes it in this method.
                dtproductordetail = objrel.getOrderAssistcharges(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, ldcls, tnInclstkprice);
                string gcErrormessage = ldcls.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                return dtproductordetail;
            }

            finally
            {
                // There is no catch block, so exceptions keep their original type, and Kill runs
                // on every exit.
                DBConnection.Kill(ldcls);
            }
        }
    }
}
