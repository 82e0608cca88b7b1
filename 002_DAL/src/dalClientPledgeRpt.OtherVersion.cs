/*
 * Runs two report queries for the current user, each handing its filters to a
 * jalletro.Sebienreport object together with the oldcommon connection holder that the constructor
 * initialises. Each method records the request through dalLDClassLibrary.OptionHistory, calls the
 * report object, then reads oldcommon.gcErrormessage, because the report signals failure there
 * rather than by throwing. A finally block in each method kills the connection on oldcommon and
 * disposes the report object, whether or not the call succeeded.
 */
using System;
using System.Data;
using System.Data.Common;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    /// <summary>
    /// Builds the client pledge report and its data-file variant through jalletro.Sebienreport,
    /// logging each run through OptionHistory before the report is built.
    /// </summary>
    public class dalClientPledgeRpt : DalDispose
    {
        #region Variables declaration

        Database ldGstDB;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser m_CurrUserObj;

        string Strsql;
        /// <summary>
        /// Connection and error holder shared by the constructor and both report methods; it is the
        /// object passed to the report calls and the one whose error message is checked.
        /// </summary>
        Ldcommon.ldclasslibrary oldcommon = null;
        DbCommand ldGstCmd = null;
        string lcErr = String.Empty;
        string lcErrinner = String.Empty;

        #endregion

        public dalClientPledgeRpt(modUser vCurrUserObj)
        {
            oldcommon = new Ldcommon.ldclasslibrary();
            // The user must be stored first, because the next two lines read it through the
            // property to pick the database and to initialise the connection on oldcommon.
            CurrUserObj = vCurrUserObj;
            ldGstDB = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, oldcommon, "");
        }

        #region Property

        private modUser CurrUserObj
        {
            get { return m_CurrUserObj; }
            set { m_CurrUserObj = value; }
        }
        #endregion

        //To Get Data for Client Pledge Report for CMS for sebi
        public DataTable getClientPledgeDet(DateTime tdTransactiondate, Int32 tnIncludemarginaccount, Int32 tnReconciledbalanceonly, Int32 tnIncludebenmarginaccount, DateTime tdMarketdate, String tcClientfilter, String tcStartclientcode, String tcEndclientcode,
         String tcStartclientname, String tcEndclientname, DateTime tdSpanDate, Int32 tnRecomade, Int32 tnEntireClientDetails, String tcFilepath, out String tcExportfile, Int32 tnSegmentactivation,
         String tcOperation, DateTime tdHoldingdate, Int32 tnIncludebentopoolstk, DateTime tdBentopoolstartdate, DateTime tdBentopoolenddate, Int32 tnFutureflag,
         DateTime tdFuturedate, Int32 tnIgnoreeconfirm, Int32 tnAngleselection, Int32 tnExcludesebiexceptional, Int32 tnDaytodaypledge, out String tcBlankexportfile)
        {
            var lcErr = "";
            var lotbl = new DataTable();
            // Out parameters are cleared up front so they hold empty strings on every return path,
            // including when an error is caught and not rethrown.
            tcBlankexportfile = tcExportfile = String.Empty;
            jalletro.Sebienreport lObj = new jalletro.Sebienreport();
            try
            {
                // The logged parameter text carries the transaction date formatted day/month/year,
                // followed by a fixed tag.
                var lcpar = "Transaction Date " + tdTransactiondate.ToString("dd/MM/yyyy") + " Client Code From Client Filter" + "CPBTTD01";

                new dalLDClassLibrary(CurrUserObj).OptionHistory("401.", lcpar, 2640, "Utility Close", "", "", 0, true, 1);

                lotbl = lObj.ClientPledgereport(tdTransactiondate, oldcommon, tnIncludemarginaccount, tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tcClientfilter, tcStartclientcode, tcEndclientcode,
                      tcStartclientname, tcEndclientname, tdSpanDate, tnRecomade, tnEntireClientDetails, tcFilepath, out tcExportfile, tnSegmentactivation,
                      tcOperation, tdHoldingdate, tnIncludebentopoolstk, tdBentopoolstartdate, tdBentopoolenddate, tnFutureflag,
                      tdFuturedate, tnIgnoreeconfirm, tnAngleselection, tnExcludesebiexceptional, tnDaytodaypledge, out tcBlankexportfile);

                // Errors from the report object surface through oldcommon.gcErrormessage, so it is
                // checked after the call and turned into a FaultException.
                lcErr = oldcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErr)) throw new FaultException(lcErr);

                {
                    // A null or row-less result is treated as a failure rather than returned.
                    if (lotbl == null || lotbl.Rows.Count == 0)
                        throw new Exception("No records found ..");
                }


            }
            catch (Exception ex)
            {
                // Every exception, the fault and the no-records case included, is rethrown as a
                // plain Exception carrying only its message; if ErrorHelper.HasError does not
                // judge the message an error, nothing is thrown and the table is returned as it
                // stands.
                lcErr = ex.Message;
                if (ErrorHelper.HasError(lcErr)) throw new Exception(lcErr);
            }
            finally
            {
                // Runs on success and failure alike, so the connection opened in the constructor
                // is killed and the report object is disposed after each call.
                DBConnection.Kill(oldcommon);
                lObj.Dispose();
                lObj = null;
            }

            return lotbl;
        }
        public DataTable GetDatFileDet(DateTime tdTransactiondate, Int32 tnIncludemarginaccount, Int32 tnReconciledbalanceonly, Int32 tnIncludebenmarginaccount, DateTime tdMarketdate, String tcClientfilter, String tcStartclientcode, String tcEndclientcode,
           String tcStartclientname, String tcEndclientname, String tcFilePath, DateTime tdSpandate, Int32 tnRecomade, Int32 tnIgnoreeconfirm, Int32 tnDaytodaypledge, DateTime tdBentopoolstartdate,
           DateTime tdBentopoolenddate, Int32 tnSegmentactivation, String tcOperation, DateTime tdFuturedate, Int32 tnEntireClientDetails, Int32 tnExcludesebiexceptional, Int32 tnFutureflag, DateTime tdHoldingdate,
           Int32 tnIncludebentopoolstk)
        {
            // A second, newly created library object is passed to the report call next to
            // oldcommon; its error message is not checked and it is not killed here.
            var ldcommon = new Ldcommon.ldclasslibrary();
            var lcpar = "Transaction Date " + " Client Code From Client Filter" + "FUTDAT";

            new dalLDClassLibrary(CurrUserObj).OptionHistory("401.", lcpar, 9999, "Utility Close", "", "", 0, true, 1);

            jalletro.Sebienreport llObj = new jalletro.Sebienreport();
            DataTable lotblfutdatfile = new DataTable();
            try
            {
                var lcInnerfile = "";
                lotblfutdatfile = llObj.Sebipledgedigitalclifilter(tdTransactiondate, oldcommon, tnIncludemarginaccount, tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tcClientfilter, tcStartclientcode, tcEndclientcode,
                         tcStartclientname, tcEndclientname, lcInnerfile, tcFilePath, ldcommon, tdSpandate, tnRecomade, tnIgnoreeconfirm, tnDaytodaypledge, tdBentopoolstartdate,
                           tdBentopoolenddate, tnSegmentactivation, tcOperation, tdFuturedate, tnEntireClientDetails, tnExcludesebiexceptional, tnFutureflag, tdHoldingdate,
                           tnIncludebentopoolstk);

                // With no catch block here, the FaultException reaches the caller unchanged, and a
                // null or empty table is returned without error, unlike getClientPledgeDet.
                var lcErr = oldcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErr)) throw new FaultException(lcErr);
            }
            finally
            {
                DBConnection.Kill(oldcommon);
                llObj.Dispose();
                llObj = null;
            }
            return lotblfutdatfile;
        }
    }
}
