using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Net Income Function
    /// </summary>
    public class DALNetIncome
    {
        private Database _ldDb;
        private Model.modUser _currUser;
        string lcErrMsg;
        private DbCommand lodbConnCommand = null;
        Ldcommon.ldclasslibrary clsObj = null;

        /// <summary>
        /// Constructor Call to assign database name
        /// </summary>
        /// <param name="currUser">User information</param>
        public DALNetIncome(Model.modUser currUser)
        {
            _currUser = currUser;
            _ldDb = DBHelper.GetDatabase(_currUser);
            clsObj = new Ldcommon.ldclasslibrary();
            // Each instance opens its own connection; getBranchIncome releases it in its finally
            // block.
            string lcInitializationStatus = DBConnection.Initconnection(_currUser, clsObj, "");
           
        }

        #region Proscedure

        /// <summary>
        /// Net Income Function
        /// </summary>
        /// <param name="tdStartdate">Start Date</param>
        /// <param name="tdEnddate">End Date</param>
        /// <param name="tnIgnorefirmnumber">1 for firm number ignore</param>
        /// <param name="tnAngleselection">1 for denimination selection</param>
        /// <param name="tnDatasessionid">1 when session is off</param>
        /// <param name="tcBackend">Back end sql/oracle </param>
        /// <param name="tcDbfalias">DataBase Alias</param>
        /// <returns>Datatable</returns>
        public DataTable getBranchIncome(System.DateTime tdStartdate, System.DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, string tcFirmfilter)
        {
            try
            {
                #region Querys
                // The log text puts quotes around each date and no spaces around TO, with both
                // dates as dd/MM/yyyy.
                string lcHistoryDetails = "From '" + tdStartdate.ToString("dd/MM/yyyy") + "'TO'" + tdEnddate.ToString("dd/MM/yyyy") + "'";
                dalLDClassLibrary dalLDClass = new dalLDClassLibrary(_currUser);
                dalLDClass.OptionHistory("Net Income", lcHistoryDetails, 1927, "L", "", "", 0, true);
                DataTable result = new DataTable();
                genericfunctions.genfunction obj = new genericfunctions.genfunction();

                result = obj.getBranchIncome(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcFirmfilter, clsObj);
                lcErrMsg = clsObj.gcErrormessage;

                // The one-argument HasError is used, so the exception carries gcErrormessage as
                // returned rather than a rewritten message.
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }

                // Returning from inside try still runs the finally block, so the connection is
                // killed before the caller gets the table.
                return result;
                #endregion
            }
            finally
            {
                DBConnection.Kill(clsObj);
 
            }
        }
        #endregion
    }
}
