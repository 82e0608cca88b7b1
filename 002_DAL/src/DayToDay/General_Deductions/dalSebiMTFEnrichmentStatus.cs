/*
 * Fetches the SEBI MTF enrichment status table for a transaction date, its previous date and an
 * exchange operation by calling sebimtf.Sebimtfdetails, with audit logging, error checks and
 * cleanup around the call. The constructor connects its own ldclasslibrary instance, which the
 * fetch method hands to the worker and then kills in its finally block.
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

namespace DAL.DayToDay.General_Deductions
{
    public class dalSebiMTFEnrichmentStatus : DalDispose
    {
        private ldclasslibrary gobjLdclasslib = null;
        private modUser _globalLogUser = null;
        public dalSebiMTFEnrichmentStatus(modUser currUser)
        {
            this.gobjLdclasslib = new ldclasslibrary();
            this._globalLogUser = currUser;
            // poErrmsg is never inspected, so the constructor completes whatever Initconnection
            // returns.
            string poErrmsg = DBConnection.Initconnection(currUser, this.gobjLdclasslib, "");
            // currentDatabase is static, so each new instance replaces the Database seen by every
            // instance of this class.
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
            get { return dalSebiMTFEnrichmentStatus._currentDatabase; }
            set { dalSebiMTFEnrichmentStatus._currentDatabase = value; }
        }

        public static OracleDatabase currentOracleDatabase
        {
            get { return _currentOracleDatabase; }
            set { _currentOracleDatabase = value; }
        }

        public DataTable GetSebiMtfEnrichmentStatus(DateTime dTransactionDate,DateTime dTminus1Date,string cExchangeOperation)
        {
            DataTable oSebiMtfdt = new DataTable();
             sebimtf.Sebimtfdetails objsebimtf = new sebimtf.Sebimtfdetails();
            try
            {
                string strScreenName = string.Empty;
                
              

                #region Audit


                strScreenName = "Sebi MTF Enrichment Status";
                dalLDClassLibrary ldobj = new dalLDClassLibrary(_globalLogUser);
                // The view is logged under code SMTFEND before the fetch, and the same entry is
                // written again after a successful fetch.
                ldobj.OptionHistory("SMTFEND", strScreenName, 3123, "View", "", "", 0, true, 1);

               oSebiMtfdt = objsebimtf.Sebimtfencrichmentstatus(gobjLdclasslib, dTransactionDate,dTminus1Date,cExchangeOperation);

                string Errmsg = gobjLdclasslib.gcErrormessage;
                // The worker reports failures through gcErrormessage, so this is checked before
                // the row count.
                if (Errmsg.HasError())
                    throw new Exception(Errmsg);

                // An empty result becomes an exception carrying ConstantMessages.ns_noData instead
                // of an empty table.
                if (oSebiMtfdt.Rows.Count <= 0)
                    throw new Exception(ConstantMessages.ns_noData);

                new dalLDClassLibrary(_globalLogUser).OptionHistory("SMTFEND", strScreenName, 3123, "View", "", "", 0, true, 1);
                #endregion
                return oSebiMtfdt;
            }
            catch (Exception errmsg)
            {
                // Only the caught message from its fourth character on is kept, e.g. "ab:xyz"
                // becomes "xyz"; the original type and stack trace are dropped.
                throw new Exception(errmsg.Message.Substring(3).ToString());
            }
            finally
            {
                // Runs on success and failure alike.
                objsebimtf.Dispose();
                objsebimtf = null;
                DBConnection.Kill(gobjLdclasslib);
            }
        }

        
        
    }
}
