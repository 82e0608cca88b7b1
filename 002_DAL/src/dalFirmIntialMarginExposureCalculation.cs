/*
 * Wraps two Derposprofitloss.derivatives calls: a derivatives position summary and a risk-limit
 * file generation. The constructor creates one library object per instance and opens the user's
 * connection into it. Each method records option history under module option 299 and creates a
 * fresh derivatives object. It then calls the backend, passing that shared library object, and
 * afterwards reads gcErrormessage from the shared object to decide whether to throw. Neither
 * method checks the row count, so an empty table is returned to the caller as is.
 */
using System;
using System.Data;
using Ldcommon; 
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Derposprofitloss;

namespace DAL
{
    /// <summary>
    /// Write behaviors and data that are used by this Firm Intial margin exposure calcuation fep
    /// </summary>
    /// 
    
    public partial class dalFirmIntialMarginExposureCalculation
    {
        #region declaration
        private Database dbInst;
        private string gcErrormessage;
        /// <summary>
        /// Shared by both methods. Its gcErrormessage is the only error source either of them
        /// inspects.
        /// </summary>
        private Ldcommon.ldclasslibrary pobldclasslibrary = null;
        private Model.modUser mCurrUserObj = null;
        private string gcReportpath = string.Empty;
        private DbCommand ocmdprocLdrpt_Error = null;
        #endregion

        #region Constructor
        public dalFirmIntialMarginExposureCalculation(Model.modUser currUser)
        {
            pobldclasslibrary = new Ldcommon.ldclasslibrary();
            mCurrUserObj = currUser;
            //Initialize the connection
            string gcConninit = DBConnection.Initconnection(currUser, pobldclasslibrary);
        }
     
        #endregion constructor

        /// <summary>
        /// The arguments are positional and must match the backend's order. The shared library
        /// object goes in right after tnMarginstock, ahead of tcSettlementfilter, and the fresh one
        /// goes in after tcSettlementfilter.
        /// </summary>
        public DataTable derpossummary(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnVallan, DateTime tdTransactiondate, string tcDbfalias, int tnAngleselection, string tcBackend, int tnOnlyfofa, DateTime tdFinancedate, int tnExcludebillspan, Boolean tlFamily, int tnOnlyviolation, double tnViolationamount, string tcOrderdataby, int tnIgnoresubbroker, int tnClienttrades, int tnFoStocks, int tnMarginstock, string tcSettlementfilter, int tnIlliquidpickup, DateTime tdIlliquiddate, int tnAllSms, int tnCorporateCollateralfactor, int tnPickupltp, DateTime tdMarketdate)
        {
            // The history records only the transaction date, formatted as eight digits (year,
            // month, day), between two bracketed tokens.
            string lcHistory = "[1893131]" + tdTransactiondate.ToString("yyyyMMdd") + "[542512]";                                             
            short lnModuleOption = 299;
            DAL.dalLDClassLibrary pobjAddon = new DAL.dalLDClassLibrary(mCurrUserObj);
            pobjAddon.OptionHistory("FO NBFC Single Scrip Exposure", lcHistory, lnModuleOption, "FO", "", "", 0, true);

            Derposprofitloss.derivatives pobjderivatives = new Derposprofitloss.derivatives();

            // A fresh AldeRia library object goes to the backend alongside the Ldcommon one, but
            // errors are read only from the Ldcommon one.
            Ldcommon.ldclasslibrary pobjldclasslibrary = new Ldcommon.ldclasslibrary();

            DataTable roDataset = pobjderivatives.derpossummary(tnDatasessionid,tcExchangecode, tcBooktypecode, tnVallan, tdTransactiondate, tcDbfalias, tnAngleselection, tcBackend, tnOnlyfofa, tdFinancedate, tnExcludebillspan, tlFamily, tnOnlyviolation, tnViolationamount, tcOrderdataby, tnIgnoresubbroker, tnClienttrades, tnFoStocks, tnMarginstock, pobldclasslibrary, tcSettlementfilter, pobjldclasslibrary, tnIlliquidpickup, tdIlliquiddate, tnAllSms, tnCorporateCollateralfactor, tnPickupltp, tdMarketdate);
            gcErrormessage = pobldclasslibrary.gcErrormessage;
            // A message beginning with "OK" never throws, even when HasError would flag it. Any
            // other flagged text throws.
            if (!gcErrormessage.StartsWith("OK") && ErrorHelper.HasError(gcErrormessage))
                throw new Exception(gcErrormessage);
            // The summary is returned even when it has zero rows.
            return roDataset;
        }
        /// <summary>
        /// tcRiskfile is filled by the backend call through its own out parameter. The returned
        /// table is whatever that call produces.
        /// </summary>
        public DataTable OmnenowRisklimitfile(string tcFilepath, string tcDeposxmlfile, string tcVersionnumber, Boolean tlPriderenfile, string tcExchangeoperation, int tnIgnoreProvider, out string tcRiskfile)
        {
            // Unlike derpossummary, the history here holds only a bracketed token, with no date.
            string lcHistory = "[1893329]";
            short lnModuleOption = 299;
            DAL.dalLDClassLibrary pobjAddon = new DAL.dalLDClassLibrary(mCurrUserObj);
            pobjAddon.OptionHistory("FO NBFC Single Scrip Exposure", lcHistory, lnModuleOption, "FO", "", "", 0, true);

            Derposprofitloss.derivatives pobjderivatives = new Derposprofitloss.derivatives();
           
            Ldcommon.ldclasslibrary pobjldclasslibrary = new Ldcommon.ldclasslibrary();

            // The shared library object is the second argument here, so its gcErrormessage
            // reflects this call.
            DataTable dt = pobjderivatives.OmnenowRisklimitfile(tcFilepath, pobldclasslibrary, tcDeposxmlfile, tcVersionnumber, tlPriderenfile, tcExchangeoperation, tnIgnoreProvider, out tcRiskfile);
            gcErrormessage = pobldclasslibrary.gcErrormessage;
            // This check has no "OK" exemption, so text that derpossummary would let through makes
            // this method throw.
            if (ErrorHelper.HasError(gcErrormessage))
                throw new Exception(gcErrormessage);

            return dt;
        }
        }
}
