/*
 * Builds a summary through bonanza's bpl.cashplusfonotionalsummary for a set of filters and
 * returns it as a DataTable. The constructor runs DBConnection.Initconnection on a per-instance
 * ldclasslibrary. getNotionalProfitLossSummary logs the view via OptionHistory and passes the
 * filters and that ldclasslibrary to bpl. It raises any gcErrormessage text as an exception, and
 * in every case it calls DBConnection.Kill and disposes the bpl object.
 */
#region using directives

using System;
using System.Data;
using System.Data.SqlClient;
using Model;

#endregion

namespace DAL
{
    public class dalNotionalProfitLossSummary : DalDispose
    {
        Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser _CurrentUserObj;
        Ldcommon.ldclasslibrary ldc = null;
        public dalNotionalProfitLossSummary(Model.modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            db = DBHelper.GetDatabase(_CurrentUser);

            ldc = new Ldcommon.ldclasslibrary();
            // The returned message is discarded, so construction does not fail on it.
            DBConnection.Initconnection(_CurrentUser, ldc, "");
        }
        /// <summary>
        /// This is the property and _CurrentUserObj is its backing field; the constructor assigns
        /// through the property.
        /// </summary>
        private modUser _CurrentUser
        {
            get
            {
                return this._CurrentUserObj;
            }
            set
            {
                this._CurrentUserObj = value;
            }
        }
        public System.Data.DataTable getNotionalProfitLossSummary(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter)
        {                                 
            DataTable o_dtTradecost = null;
            // Created outside the try so that the finally block can dispose it on both the return
            // path and the throw path.
            bonanza.bpl bpl = new bonanza.bpl();
            try
            {
                // A tcClientfilter of "C1" gives the log text ",Client=C1,".
                string lcLogmessage = ",Client=" + tcClientfilter + ",";
                dalLDClassLibrary dalLDClass = new dalLDClassLibrary(_CurrentUser);
                dalLDClass.OptionHistory("NotionalProfitLossSummary", lcLogmessage, 2184, "view", "", "", 0, true, 1);
                o_dtTradecost = bpl.cashplusfonotionalsummary(tnAngleselection, tcClientfilter, tcScripfilter, tcCashhavingfilter, tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter, ldc);
                // Errors from bpl are read from ldc after the call, and the table is returned only
                // when HasError finds no text.
                string gcErrormessage = ldc.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                return o_dtTradecost;
            }
            finally
            {
                // Kill runs before the bpl object is disposed, on success and on failure alike.
                DBConnection.Kill(ldc);
                bpl.Dispose();
                bpl = null;
            }
        }
    }
}
