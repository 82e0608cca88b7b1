/*
 * Fetches client lists and client interest figures through the Interestcalculation object and
 * returns them as DataTables. The constructor stores the user, gets the database handle and sets
 * up the shared mobjldcommanclass connection. Each method reads gcErrormessage after the interest
 * call and runs DBConnection.Kill in its finally block.
 */
using System.Data;
using Ldcommon;
using System;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;



namespace DAL
{
  public class dalRunningBalance
    {


        #region "Global Variables"


        Microsoft.Practices.EnterpriseLibrary.Data.Database _db;
        Model.modUser mCurrentUserObj;


        ldclasslibrary mobjldcommanclass = null;

        #endregion

        #region "Constructor"

        public dalRunningBalance(Model.modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            mobjldcommanclass = new ldclasslibrary();
            this._db = DBHelper.GetDatabase(_CurrentUser);

            string connstr = DBConnection.Initconnection(_CurrentUser, mobjldcommanclass);
        }
        #endregion

        #region "Private Property"
        /// <summary>
        /// Private wrapper over mCurrentUserObj, used by the constructor.
        /// </summary>
        Model.modUser _CurrentUser
        {
            get
            {
                return mCurrentUserObj;

            }

            set
            {
                mCurrentUserObj = value;

            }
        }
        #endregion
        #region "Public Method"

        /// <summary>
        /// Returns the client list for the interest screen, using the fixed type "IMRG" and the
        /// given market type.
        /// </summary>
        public DataTable getClientListDetails(string tcMainString, string tcOrderCriteria, int tnAngleselection,
            int tnMarkettype)
        {
            DataTable ldtbl = new DataTable();
            // There is no catch block, so exceptions from the interest object propagate to the
            // caller unchanged.
            try
            {

                Interestcalculation.Interest objInterest = new Interestcalculation.Interest();

                ldtbl = objInterest.getClientlisttable(tnAngleselection, 0, "", tcOrderCriteria, tcMainString, "", "IMRG", mobjldcommanclass,tnMarkettype);

                string errMsg = mobjldcommanclass.gcErrormessage;
                if (ErrorHelper.HasError(errMsg))
                {
                    throw new System.Exception(errMsg);
                }

                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(mobjldcommanclass);
            }
        }

        /// <summary>
        /// Calculates client interest for the criteria's date range and options. The client filter
        /// is passed separately from the criteria object.
        /// </summary>
        public DataTable getInterestCalculation(RunningBalanceCriteria objRunningBalanceCriteria, string tcClientFilter)
        {
            
            DataTable ldtbl = new DataTable();
            try
            {

                Interestcalculation.Interest objInterest = new Interestcalculation.Interest();

                // Each criteria property is passed in the order the interest method expects, with
                // the shared library object after Exchange.
                ldtbl = objInterest.Clientinterest(objRunningBalanceCriteria.AngleSelection, tcClientFilter, objRunningBalanceCriteria.Intstartdate, objRunningBalanceCriteria.Intenddate,
                    objRunningBalanceCriteria.Includemargin, objRunningBalanceCriteria.Excludefo,
                    objRunningBalanceCriteria.Setoff, objRunningBalanceCriteria.Exchange, mobjldcommanclass,
                    objRunningBalanceCriteria.Chargeabove, objRunningBalanceCriteria.CreditInterest,
                    objRunningBalanceCriteria.Productwise, objRunningBalanceCriteria.ClearBalance, objRunningBalanceCriteria.Ignoremutualfund, 
                    objRunningBalanceCriteria.Receiptonrealized, objRunningBalanceCriteria.tnMarkettype);

                string errMsg = mobjldcommanclass.gcErrormessage;
                if (ErrorHelper.HasError(errMsg))
                {
                    throw new System.Exception(errMsg);
                }

                return ldtbl;
            }
            finally
            {
                DBConnection.Kill(mobjldcommanclass);
            }
        }

        #endregion
    }
}
