/*
 * Wraps two report queries, a client list and a cash/derivative/financial portfolio, for the user
 * given at construction. The constructor resolves that user's database and opens a connection
 * through DBConnection, bound to one ldcommonclass instance that both query methods pass to the
 * report library. Each method records an OptionHistory entry and runs its query. It then reads any
 * error text the library left in ldcommonclass.gcErrormessage and rethrows it as an Exception. In
 * a finally block it disposes the report object and calls DBConnection.Kill on the shared
 * instance.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Data.Common;
using commonregister;

namespace DAL
{
    public partial class dalCashDerFinPortfolio : DalDispose
    {
        private Database _database;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser _currUser;
        Ldcommon.ldclasslibrary ldcommonclass = null;
        /// <summary>
        /// Order matters here: _CurrentUser must be set before GetDatabase and Initconnection read
        /// it, and ldcommonclass must exist before it is passed to Initconnection.
        /// </summary>
        public dalCashDerFinPortfolio(modUser currUser) 
        {
            _CurrentUser = currUser;
            _database = DBHelper.GetDatabase(_CurrentUser);
            ldcommonclass = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(_CurrentUser, ldcommonclass, "");
        }
        private modUser _CurrentUser
        {
            get { return _currUser; }
            set { _currUser = value; }
        }
        public DataTable GetClientlisttable(int tnAngleselection,
        int tnDatasessionid,
        string tcDbfalias,
        string OrderCriteria,
        string tcMainstring,
        string tcSubstring,
        string tcBackend,
        string tcFirmFilter)
        {
            globalreports.globaldetails objClientList = new globalreports.globaldetails();
            try
            {
                #region Option for Checking
                string tcOption = ("dalcashderfinportfoliogetclientlisttable");
                dalLDClassLibrary dalloginActivity = new dalLDClassLibrary(_CurrentUser);
                // Records use of this query under its option name before any data is read; if this
                // call throws, the query is skipped but the finally block still runs.
                dalloginActivity.OptionHistory("reports", tcOption, Convert.ToInt32(1913), "menureportcashderfinportfoliogetclientlisttable", "", "", 0, true, 1);
                #endregion
                DataTable objClientListView = objClientList.getClientlisttable(tnAngleselection,
                tnDatasessionid,
                tcDbfalias,
                OrderCriteria,
                tcMainstring,
                tcSubstring,
                tcBackend,
                ldcommonclass, tcFirmFilter);

                string lcErrorMessage = ldcommonclass.gcErrormessage;

                // The library reports failure through gcErrormessage rather than by throwing, so
                // without this check a failed query would return its table as if it had succeeded.
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
            }

            return objClientListView;
            }
            finally
            {
                // Runs on success and on exception alike, so the report object is released and the
                // connection killed even when the error message is rethrown.
                objClientList.Dispose();
                objClientList = null;
                DBConnection.Kill(ldcommonclass);
            }
        }
        public DataSet GetCashDerFinPortfolio(DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdFinancialstartdate, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
        {

            portfolioposition.portpos objglobal = new portfolioposition.portpos();

            try
            {
                DataSet dsView = new DataSet();
                string lcErrorMessage = string.Empty;
                #region Option for Checking
                string tcOption = "dalcashderfinportfoliogetcashderfinportfolio";
                dalLDClassLibrary dalloginActivity = new dalLDClassLibrary(_CurrentUser);
                dalloginActivity.OptionHistory("reports", tcOption, Convert.ToInt32(1913), "menureportcashderfinportfoliogetcashderfinportfolio", "", "", 0, true, 1);
                #endregion
                dsView = objglobal.getglobalportfolio(tdStartdate, tdEnddate, tdPoadate, tdFinancialstartdate, tnAngleselection, tcBackend, tcMainstring, tcSubstring, tcClientfilter, ldcommonclass, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname);

                #region appendlog
                string lcstdate = tdStartdate.ToString();
                string lcenddate = tdEnddate.ToString();
                string lcpostodate = tdPoadate.ToString();
                string lcfinancialstdate = tdFinancialstartdate.ToString();
                // Calling ToString on these string parameters throws NullReferenceException when
                // any of them is null, and this happens after the portfolio query has already run.
                string lcmainstring = tcMainstring.ToString();
                string lcsubstring = tcSubstring.ToString();
                string lcclientfilter = tcClientfilter.ToString();
                string lcstartccode = tcStartclientcode.ToString();
                string lcendccode = tcEndclientcode.ToString();
                string lcstartcname = tcStartclientname.ToString();
                string lcendcname = tcEndclientname.ToString();
                // Each call that reaches this point appends eleven of the parameters, leaving out
                // tnAngleselection and tcBackend, to ActualRecord.txt in the download path. No
                // separator or newline is written between values or between calls, so they run
                // together in the file.
                string filePath = bllBase.getDownloadPath();
                System.IO.File.AppendAllText(filePath + "\\ActualRecord.txt", lcstdate + lcenddate + lcpostodate + lcfinancialstdate + lcmainstring + lcsubstring + lcclientfilter + lcstartccode + lcendccode + lcstartcname + lcendcname);
                #endregion

                lcErrorMessage = ldcommonclass.gcErrormessage;

                // This check comes after the log write, so a query that fails here still leaves
                // its parameters appended to the file.
                if (ErrorHelper.HasError(lcErrorMessage)) throw new Exception(lcErrorMessage);

                return dsView;
               
            }
            finally
            {
                objglobal.Dispose();
                objglobal = null;
                DBConnection.Kill(ldcommonclass);
            }
    }
    }
}
