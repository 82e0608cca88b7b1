/*
 * Fetches collateral details for the current user through the ldclasslibrary add-on and logs each
 * query to option history first. The constructor stores the user, resolves that user's database
 * and opens a connection on a field-held add-on instance. GetCashCollaterals then writes the
 * history entry, fetches the table, turns any error message left on that field instance into an
 * exception, and kills its connection in a finally block.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.SqlClient;
using Model;
using System.Web;

namespace DAL
{
    /// <summary>
    /// dalCashCollaterals
    /// </summary>
    public partial class dalCashCollaterals
    {
        #region "Declaration"
        Database database;
        private string lcErrorMessage;
        private modUser _CurrUserObj;
        private Ldcommon.ldclasslibrary aIAddon = null;
        #endregion

        #region "Contructor"

        /// <summary>
        /// The user is assigned first because both DBHelper.GetDatabase and Initconnection read
        /// CurrUserObj.
        /// </summary>
        public dalCashCollaterals(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            this.database = DBHelper.GetDatabase(CurrUserObj);
            aIAddon = new Ldcommon.ldclasslibrary();

            string lcFoErrmsg = DBConnection.Initconnection(CurrUserObj, aIAddon, "");
        }
        #endregion


        #region dao_Statement_Statistic


        public modUser CurrUserObj
        {
            get
            {
                return _CurrUserObj;
            }

            set
            {
                _CurrUserObj = value;
            }
        }
        public DataTable GetCashCollaterals(int tdAngleselection, string tcCollateralstatus, int EntireDates, DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable dtCashCollaterals = new DataTable();

            try
            {
                //add for option history
                if (tdAngleselection == 1)
                {
                    // A selection of 1 logs record type 526 as a cash collateral query; any other
                    // value logs 528 as a receivals query, both under the "Cash Collaterals"
                    // option.
                    int typeofrec;
                    string actionperformed;
                    typeofrec = 526;
                    actionperformed = "Cash Collaterals Queried For :  " + tcCollateralstatus;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Cash Collaterals", actionperformed, typeofrec, "", "", "", 0, true);
                }
                else
                {
                    int typeofrec;
                    string actionperformed;
                    typeofrec = 528;
                    actionperformed = "Receivals Collaterals Queried For :  " + tcCollateralstatus;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("Cash Collaterals", actionperformed, typeofrec, "", "", "", 0, true);
                }
                Ldcommon.ldclasslibrary AIAddon = new Ldcommon.ldclasslibrary();
                // The status is trimmed before the query, and the field add-on is passed as the
                // last argument, which is why the error message is read from that instance next.
                dtCashCollaterals = AIAddon.getCollateraldetails(tdAngleselection, "", "", tcCollateralstatus.Trim(), EntireDates, tdStartdate, tdEnddate, aIAddon);

                lcErrorMessage = aIAddon.gcErrormessage;

                // When ErrorHelper reports an error, the message is raised as an Exception, and
                // the finally block still runs.
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }

                return dtCashCollaterals;
            }
            finally
            {
                // Runs on both return and throw, releasing the connection held by the field
                // add-on.
                DBConnection.Kill(aIAddon);
            }
        }
        #endregion
    }
}
