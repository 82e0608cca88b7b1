/*
 * Fetches the inspection ledger for a client, date range and product filter, optionally against
 * another financial year's data. When PreFinancialYear is non-blank and differs from the current
 * year, the user's year is switched and the ObjLDClass connection is reinitialised before the
 * query. After the query the saved year is written back to both the user and ObjLDClass. Any error
 * text left on ObjLDClass is then raised as an exception.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;

namespace DAL
{
    /// <summary>
    /// Data access for the financial statement screens.
    /// </summary>
    public partial class dalFinanceScreen
    {
        #region [Private Property Declaration - Start]

        Model.modUser _CurrentUser1;

        #endregion [Private Property Declaration - Close]

       
        #region [Public Property Declaration - Start]

        #endregion [Public Property Declaration - Close]


        #region [ Constructor - Start]
        #endregion [ Constructor - Close]











        /// <summary>
        /// Returns the ledger table from Inspectionofbooksofaccounts. The financial year on
        /// _CurrentUser and ObjLDClass is restored whether or not a switch happened.
        /// </summary>
        public DataTable getSubFinClientlisttable(DateTime tdStartDate, DateTime tdEndDate, string tcClientCode, string tcClientcodefilter, string PreFinancialYear,string tcProductfilter)
        {
            // The current year is saved first because the switch below overwrites
            // _CurrentUser.FinancialYear before reconnecting.
            string lcoldfinyear = _CurrentUser.FinancialYear;
            if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != _CurrentUser.FinancialYear)
            {
                string ldstring = _CurrentUser.DataString;
                _CurrentUser.FinancialYear = PreFinancialYear;
                // Initconnection is given the user after the year change, so the ledger query at
                // 53 runs on the connection for PreFinancialYear.
                string msg = DBConnection.Initconnection(_CurrentUser, ObjLDClass, "");
            }

            Inspection.Inspectionofbooksofaccounts objInspection = new Inspection.Inspectionofbooksofaccounts();
            DataTable dt = objInspection.getInspectionledger(ObjLDClass, tdStartDate, tdEndDate, tcClientCode, tcClientcodefilter, tcProductfilter);


            ObjLDClass.gcFinancialyear = lcoldfinyear;
            _CurrentUser.FinancialYear = lcoldfinyear;

            // Errors are read from ObjLDClass.gcErrormessage only after the year is restored, so
            // the exception leaves the user on the original year.
            string error = ObjLDClass.gcErrormessage;

            if (ErrorHelper.HasError(error))
                throw new Exception(error);

            return dt;
        }

    }
}
