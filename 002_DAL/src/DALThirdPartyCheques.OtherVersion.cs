/*
 * Fetches third-party cheque details for a date range for one user session. The constructor
 * creates the shared library object and initializes its connection, so that must happen before the
 * query method runs. getThirdPartychequedetails writes an option-history entry, passes the range
 * to genfunction, then reads the error text that the same library object carries and throws if
 * ErrorHelper reports an error. The finally block kills the connection whether the query returns
 * or throws.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace DAL
{
    /// <summary>
    /// To get Third party cheque details 
    /// </summary>
    public class DALThirdPartyCheques
    {

        private Model.modUser _currUserObj;
        /// <summary>
        /// The same instance goes to Initconnection, to the query call and to the error check, so
        /// the query's error text is read from it afterwards.
        /// </summary>
        Ldcommon.ldclasslibrary clsObj = null;
        string lcErrMsg = string.Empty;

        #region Constructor calls
        /// <summary>
        /// Creates main constructor with current user session
        /// </summary>
        /// <param name="CurrUser">Current User session</param>
        public DALThirdPartyCheques(Model.modUser CurrUser)
        {
            CurrUserObj = CurrUser;
            clsObj = new Ldcommon.ldclasslibrary();
            string lcInitializationStatus = DBConnection.Initconnection(CurrUserObj, clsObj, "");
        }

        /// <summary>
        /// Gets and sets current user session
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }
        #endregion
         
        #region Public Functions

        /// <summary>
        /// Get Third Party Cheques Details
        /// </summary>
        /// <param name="ldStartDate">Start date</param>
        /// <param name="ldEndDate">End date</param>
        /// <param name="lnReversal">Reversal</param>
        /// <returns>Datatable</returns>
        public DataTable getThirdPartychequedetails(DateTime ldStartDate, DateTime ldEndDate, int lnReversal)
        {
            DataTable chequedetails = new DataTable();

            #region Queries
            try
            {
                dalLDClassLibrary dalLDClass = new dalLDClassLibrary(CurrUserObj);
                // Logs the request under option code 1194, with both dates formatted as dd/MM/yyyy
                // in the history text.
                dalLDClass.OptionHistory("thirdpartyChequeDetail ", "Exportdetails from " + ldStartDate.ToString("dd/MM/yyyy") + " to " + ldEndDate.ToString("dd/MM/yyyy"), 1194, "L", "", "", 0, true);
                int _mode = 1;
                genericfunctions.genfunction obj = new genericfunctions.genfunction();
                 chequedetails = obj.getThirdPartychequedetails(ldStartDate, ldEndDate, _mode, "","", clsObj, lnReversal);
                lcErrMsg = clsObj.gcErrormessage;
                // The out argument overwrites lcErrMsg with the text HasError returns, and that
                // text becomes the exception message.
                if (ErrorHelper.HasError(lcErrMsg, out lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }
         #endregion
            }
            finally
            {
                 // Runs on both the success path and the exception path, so the connection opened
                 // in the constructor is released either way.
                 DBConnection.Kill(clsObj);
            }
            return chequedetails;
        }

        #endregion
    }
}
