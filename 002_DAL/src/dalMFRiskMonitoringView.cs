/*
 * Serves mutual fund risk monitoring views: one method finds the latest transaction date with
 * positive share pool holdings for the user's firm, the other fetches stock limit details across
 * categories for a date and angle selection. Both work through the ldclasslibrary instance the
 * constructor connects, read its gcErrormessage to detect failures, and kill that connection in a
 * finally block.
 */
using System;
using System.Linq;
using Ldcommon;
using Model;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class dalMFRiskMonitoringView : DalDispose
    {
        private ldclasslibrary gobjLdclasslib = null;
        private modUser _globalLogUser = null;
        public dalMFRiskMonitoringView(modUser currUser)
        {
            this.gobjLdclasslib = new ldclasslibrary();
            this._globalLogUser = currUser;
            string poErrmsg = DBConnection.Initconnection(currUser, this.gobjLdclasslib, "");
            // currentDatabase is static, so constructing any instance replaces the Database for
            // all instances of this class.
            currentDatabase = DBHelper.GetDatabase(_globalLogUser);
        }

        #region Properties
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static Database _currentDatabase;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static OracleDatabase _currentOracleDatabase;
        #endregion

        public static Database currentDatabase
        {
            get { return dalMFRiskMonitoringView._currentDatabase; }
            set { dalMFRiskMonitoringView._currentDatabase = value; }
        }

        public static OracleDatabase currentOracleDatabase
        {
            get { return _currentOracleDatabase; }
            set { _currentOracleDatabase = value; }
        }

        /// <summary>
        /// Returns every matching date row and sets dTransdate from the first; when no rows match,
        /// dTransdate stays at default(DateTime), 0001-01-01 00:00.
        /// </summary>
        public System.Data.DataTable getTransDateDt(out DateTime dTransdate)
        {
            DataTable oDt = new DataTable();
            dTransdate = new DateTime();
            string Errmsg = string.Empty;
            try
            {
                // The SQL orders matching dates newest first, so the first row holds the latest
                // date.
                string strSQL = "select esh.sh_transactiondate as MaxTransdate " +
                " from final.tblanssharepoolholding esh where esh.sh_firm = " + gobjLdclasslib.gcFirmnumber + " and nvl(esh.sh_total,0)  > 0" +
                " order by esh.sh_transactiondate desc";

                // The query embeds gcFirmnumber directly in the SQL text and treats a null
                // sh_total as zero, so such rows are left out.
                oDt = gobjLdclasslib.Ld_Datatable(strSQL);
                Errmsg = gobjLdclasslib.gcErrormessage;
                if (Errmsg.HasError())
                    throw new Exception(Errmsg);

                if (oDt.Rows.Count > 0)
                    dTransdate = Convert.ToDateTime(oDt.Rows[0]["MaxTransdate"]);

                return oDt;
            }
            catch (Exception)
            {
                // A pending gcErrormessage takes precedence over the caught exception; otherwise
                // the original exception is rethrown unchanged.
                Errmsg = gobjLdclasslib.gcErrormessage;
                if (Errmsg.HasError())
                    throw new Exception(Errmsg);
                throw;
            }
            finally
            {
                // DBConnection.Kill runs on every exit path, including after the error rethrows
                // above.
                DBConnection.Kill(gobjLdclasslib);
            }
            return oDt;
        }

        /// <summary>
        /// nAngleselection is passed through unchanged to getStockLimitDetails along with the date
        /// and the connected helper.
        /// </summary>
        public DataTable GetStocklimitViewdetails(DateTime dTransactionDate, int nAngleselection)
        {
            DataTable oStocklimitdt = new DataTable();
            int nErrornumber = 0;
            Stockacrosscategories.stkacross objstockacross = new Stockacrosscategories.stkacross();
            try
            {
                string strScreenName = string.Empty;
                string strSQL = string.Empty;

                #region Audit


                strScreenName = "Mutual Funds Stock Limit(Across) View";
                dalLDClassLibrary ldobj = new dalLDClassLibrary(_globalLogUser);
                // Logs the view under code STKPOS with option number 3121 before the fetch; the
                // same entry is written again once rows come back.
                ldobj.OptionHistory("STKPOS", strScreenName, 3121, "View", "", "", 0, true, 1);

                oStocklimitdt = objstockacross.getStockLimitDetails(dTransactionDate, gobjLdclasslib, nAngleselection);

                string Errmsg = gobjLdclasslib.gcErrormessage;
                if (Errmsg.HasError())
                    throw new Exception(Errmsg);

                // Zero rows raise ConstantMessages.ns_noData, which then goes through the catch
                // below like any other error.
                if (oStocklimitdt.Rows.Count <= 0)
                    throw new Exception(ConstantMessages.ns_noData);

                new dalLDClassLibrary(_globalLogUser).OptionHistory("STKPOS", strScreenName, 3121, "View", "", "", 0, true, 1);
                #endregion
                return oStocklimitdt;

            }
            catch (Exception errmsg)
            {
                // Every exception, including the gcErrormessage and no-data ones, is rewrapped
                // with its first three characters removed, e.g. "E1 timeout" becomes "timeout".
                throw new Exception( errmsg.Message.Substring(3).ToString());
            }
            finally
            {
                // Disposes the worker and kills the helper's connection whether the fetch
                // succeeded or threw.
                objstockacross.Dispose();
                objstockacross = null;
                DBConnection.Kill(gobjLdclasslib);
            }
        }



    }
}
