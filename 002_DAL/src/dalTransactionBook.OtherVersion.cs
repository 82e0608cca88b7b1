/*
 * Serves report, verification and save requests by writing a history row through
 * dalLDClassLibrary.OptionHistory, handing the shared ldclasslibrary instance dp to a business
 * helper, and turning dp.gcErrormessage into an exception when ErrorHelper.HasError says it holds
 * an error. The constructor is the only caller of DBConnection.Initconnection in this class, and
 * most methods pass dp to DBConnection.Kill in a finally block, so an instance is expected to be
 * built and then used. Read methods return the helper's DataTable unchanged. Save methods either
 * pass an XML file name to a helper or run array-bound ODP.NET commands inside a transaction on
 * dp.gcConn. getImageSEBI opens its own OracleConnection, and SaveDematRequestRegister goes
 * through an Enterprise Library Database instead of dp.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using System.IO;
using Model;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using System.Linq;

namespace DAL
{
    /// <summary>
    /// Holds one user object and one ldclasslibrary per instance; methods read CurrUserObj for the
    /// firm number, financial year, connection details or the history log, and pass dp to every
    /// helper they call.
    /// </summary>
    public class dalTransactionBook
    {
        /// <summary>
        /// Enterprise Library handle fetched from DBHelper on demand by SaveDematRequestRegister
        /// and DematRequest_Save rather than in the constructor; the other methods never touch it.
        /// </summary>
        private Database moDatabase;
        /// <summary>
        /// Last error text copied from dp.gcErrormessage after a helper call; the value stays on
        /// the instance after the exception is thrown, so it can still be read once the call has
        /// failed.
        /// </summary>
        private string mcErrormessage;
        private modUser muUsrObj;

        /// <summary>
        /// Shared helper state passed to every business helper call; helpers report failure through
        /// its gcErrormessage field, which is why callers read that field right after the helper
        /// returns instead of relying only on exceptions.
        /// </summary>
        Ldcommon.ldclasslibrary dp = null;

        /// <summary>
        /// Public adapter; getImageSEBI replaces it with a new adapter bound to that method's own
        /// connection and query, so after that call the field refers to that adapter.
        /// </summary>
        public OracleDataAdapter moDataadapter = new OracleDataAdapter();

        /// <summary>
        /// dp is created before the user is stored and before Initconnection runs, because
        /// Initconnection takes both the user and dp and prepares dp for the helper calls that
        /// follow.
        /// </summary>
        public dalTransactionBook(Model.modUser vCurrUserObj)
        {
            dp = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            // The returned connection string is not kept; only the call itself matters here.
            string connstring = DBConnection.Initconnection(CurrUserObj, dp, "");
        }

        private modUser CurrUserObj
        {
            get
            { return muUsrObj; }
            set
            { muUsrObj = value; }
        }
        #region Online StAtegy
        /// <summary>
        /// Writes a history row only for tnAngleselection 1 or 2, each with its own caption and
        /// order number; any other value runs the report without logging. The helper receives empty
        /// strings for its two text arguments.
        /// </summary>
        public DataTable Spanconcentration(DateTime tdStartdate,DateTime tdEnddate,int tnAngleselection)
        {
            try
            {
                
                if (tnAngleselection==1)
                {
                    dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                    objLdClassLibrary.OptionHistory("206.021.020", "EXCHANGE CONCENTRAION --NSE", 1154, "INSERT", "", "", 0, true);
                }
                else if (tnAngleselection == 2)
                {
                    dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                    objLdClassLibrary.OptionHistory("206.021.020", "SPAN MARGIN CONCENTRAION --BSE", 1156, "INSERT", "", "", 0, true);
                }
                DataTable Spanconcentration = new DataTable();
                spanmargin.exchangemargin Span = new spanmargin.exchangemargin();
                Spanconcentration = Span.Spanconcentration(tdStartdate, tdEnddate, tnAngleselection, "", "", dp);
                // Copying into the field before the check keeps the helper's message on the
                // instance even when the next line throws.
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                    throw new Exception(mcErrormessage);


                return Spanconcentration;
            }

            finally
            {
                // Runs on success and on failure alike, so dp reaches DBConnection.Kill even when
                // the error check above throws.
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// The history row is written before the helper runs, so a request is logged even if the
        /// verification then fails and throws.
        /// </summary>
        public DataTable SttVerification(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("713.801", "STT Verification", 2402, "INSERT", "", "", 0, true);
                DataTable StampVerification = new DataTable();
                cashdersttcalc.Stt objstamp = new cashdersttcalc.Stt();
                StampVerification = objstamp.SttVerification(tnAngleselection, tdStartdate, tdEnddate, dp);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return StampVerification;
            }

            finally
            {
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// The helper's first argument is fixed at 1, so callers cannot pick another mode through
        /// this method; the rest follows the log, call, check and Kill order used throughout.
        /// </summary>
        public DataTable StampVerification(DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("713.801", "Stamp Verification", 2859, "INSERT", "", "", 0, true);
                DataTable StampVerification = new DataTable();
                Stampcharges.stampcharge objstamp = new Stampcharges.stampcharge();
                StampVerification = objstamp.StampVerification(1, tdStartdate, tdEnddate, dp);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                    throw new Exception(mcErrormessage);

                return StampVerification;
            }

            finally
            {
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// Uses the same exchangemargin helper as Spanconcentration but its verification entry
        /// point, with the mode argument fixed at 1 after the date range.
        /// </summary>
        public DataTable getSpanMargin(DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("713.801", "Span Collateral", 2427, "INSERT", "", "", 0, true);
                DataTable getSpanMargin = new DataTable();
                spanmargin.exchangemargin Span = new spanmargin.exchangemargin();
                getSpanMargin = Span.getSpanmarginVerification(tdStartdate, tdEnddate, 1, dp);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return getSpanMargin;
            }

            finally
            {
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// The mode argument is fixed at 1, as in StampVerification, and the helper's table is
        /// returned as it comes back.
        /// </summary>
        public DataTable RMSFeeVerification(DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("713.801", "RMS Fee Verification", 2403, "INSERT", "", "", 0, true);
                DataTable RMSverification = new DataTable();
                rmsfee.Rmsfeecalc objrms = new rmsfee.Rmsfeecalc();
                RMSverification = objrms.RmsFeeverification(1, tdStartdate, tdEnddate, dp);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return RMSverification;
            }

            finally
            {
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// Calls the generic helper with mode 1 and empty strings for its three text arguments, so
        /// only the date range varies from call to call.
        /// </summary>
        public DataTable getMargindetails(DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("206.021.020", "Margin Penalty Modification", 559, "INSERT", "", "", 0, true);
                DataTable getMargindetails = new DataTable();
                genericfunctions.genfunction genfun = new genericfunctions.genfunction();
                getMargindetails = genfun.getMargindetails(tdStartdate, tdEnddate, 1, "", "", "", dp);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }
                return getMargindetails;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// The caption passed to OptionHistory is fixed whatever exchange group is requested; the
        /// group, client filter and date reach the helper exactly as given, with dp first.
        /// </summary>
        public DataTable Basket(string tcExchgroupvallan, string tcClientfilter,DateTime tdTransactiondate)
        {
            try
            {
                string tcOption = "Basket Execution --NSE";
                
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("206.021.020", tcOption, 791, "INSERT", "", "", 0, true);
                DataTable Basket = new DataTable();
                contract.exchangecontract contract = new contract.exchangecontract();
                Basket = contract.Basket(dp,tcExchgroupvallan,tcClientfilter,tdTransactiondate);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }
                return Basket;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }
        #endregion
        #region LDRegister
        /// <summary>
        /// This method and the other register methods down through getPeakMargin write no history
        /// row; they only call the helper, check dp.gcErrormessage and pass dp to Kill.
        /// </summary>
        public DataTable getZeroBrokerage(int tnAngleselection, DateTime tdTransactiondate, int tnZeroBrokerage,DateTime tdEndTransactiondate)
        {
           
            // Stays null until the helper returns; a null result with no error message is handed
            // back as null.
            DataTable dt = null;
            try
            {
                
                commonregister.Register obj = new commonregister.Register();
                dt = obj.getBrokzeroregister(tnAngleselection, tdTransactiondate, dp, tnZeroBrokerage, tdEndTransactiondate);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }

        /// <summary>
        /// Same call, check and Kill order as getZeroBrokerage, with the angle and date passed
        /// straight through to the helper.
        /// </summary>
        public DataTable getpledgerepledgebalance(int tnAngleselection, DateTime tdTransactiondate)
        {

            DataTable dt = null;
            try
            {

                commonregister.Register obj = new commonregister.Register();
                dt = obj.getPledgerepledgebalance(tnAngleselection, tdTransactiondate, dp);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// This overload has no error-only switch; the angle and date go to the helper unchanged.
        /// </summary>
        public DataTable getPledgePOAReconcilation(int tnAngleselection, DateTime tdTransactiondate)
        {

            DataTable dt = null;
            try
            {

                commonregister.Register obj = new commonregister.Register();
                dt = obj.PledgePoareconcilation(tnAngleselection, tdTransactiondate, dp);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// The helper takes dp after the transaction date and the zero-brokerage flag last, so
        /// positional changes here must follow that order.
        /// </summary>
        public DataTable getSaudaregister(int tnAngleselection, string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdTransactiondate, int tnZeroBrokerage)
        {
           
            DataTable dt = null;
            try
            {
                commonregister.Register obj = new commonregister.Register();
                dt = obj.getSaudaregister(tnAngleselection, tcCashsettlementfilter, tcFosettlementfilter, tdTransactiondate, dp, tnZeroBrokerage);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                    throw new Exception(mcErrormessage);

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// The helper's argument order differs from this method's: dp and the dates come before the
        /// scrip and client filters, and the record type is last, so any change must keep the
        /// mapping by meaning, not by position.
        /// </summary>
        public DataTable getMarginPledgeRegister(int tnAngleselection, string tcClientFilter, string tcScripFilter, DateTime tdStartDt, DateTime tdEndDt, string tcRecordType, bool tlIgnoreDate)
        {
           
            DataTable dt = null;
            try
            {
                commonregister.Register obj = new commonregister.Register();
                dt = obj.getMarginPledgeregister(tnAngleselection,dp,tdStartDt,tdEndDt,tcScripFilter,tcClientFilter, tlIgnoreDate, tcRecordType);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }

        /// <summary>
        /// tdTranDate and tdT2date move in front of tnAngleselection for PeakMargin, and the three
        /// double values pass through untouched after the firm filter.
        /// </summary>
        public DataTable getPeakMargin(int tnAngleselection, DateTime tdTranDate, DateTime tdT2date, int tnPlusPay,
            string tcFirmFilter, double tnInt1, double tnInt2,double tnInt3)
        {
            DataTable dt = null;
            try
            {
                spanmargin.exchangemargin obj = new spanmargin.exchangemargin();
                dt = obj.PeakMargin(tdTranDate, tdT2date,tnAngleselection, dp, tnPlusPay, tcFirmFilter, tnInt1, tnInt2, tnInt3);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                    throw new Exception(mcErrormessage);

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }
        #endregion  
        #region SEBI DP
        /// <summary>
        /// dp is the helper's second argument here, between the angle and the two dates.
        /// </summary>
        public DataTable getSebimtfOtpPledgeconfirmation(int tnAngleselection, DateTime tdTranDate, DateTime tdT2date)
        {
            DataTable dt = null;
            try
            {
                dradebex.Transactiontransfer obj = new dradebex.Transactiontransfer();
                dt = obj.getSebimtfOtpPledgeconfirmation( tnAngleselection, dp, tdTranDate,tdT2date);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// Passes the trade XML file name, machine IP and tcDoneAt to the helper and returns its
        /// result text. There is no try/finally, so dp is not passed to DBConnection.Kill and a
        /// helper exception propagates directly.
        /// </summary>
        public string saveSEBIMtfOTP(string cTradexmlfile, string tcMachineIP, string tcDoneAt)
        {

            dradebex.Transactiontransfer DP = new dradebex.Transactiontransfer();
            string result = DP.UpdateSebimtfotpPledge( dp, cTradexmlfile, tcMachineIP, tcDoneAt);
            // Declares a local that hides the field of the same name, so mcErrormessage on the
            // instance keeps whatever value it held before this call.
            string mcErrormessage = dp.gcErrormessage;
            if (ErrorHelper.HasError(mcErrormessage))
            {
                throw new Exception(mcErrormessage);
            }

            return result;
        }
        /// <summary>
        /// Arguments are reordered for the helper just as in getMarginPledgeRegister: dp, the two
        /// dates, then scrip filter, client filter, ignore-date flag and record type.
        /// </summary>
        public DataTable getOTPPledgeConfitmaton(int tnAngleselection, string tcClientFilter, string tcScripFilter, DateTime tdStartDt, DateTime tdEndDt, string tcRecordType, bool tlIgnoreDate)
        {

            DataTable dt = null;
            try
            {
                commonregister.Register obj = new commonregister.Register();
                dt = obj.getOtpPledgeconfirmation(tnAngleselection, dp, tdStartDt, tdEndDt, tcScripFilter, tcClientFilter, tlIgnoreDate, tcRecordType);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                // A table with zero rows becomes a no-data exception, while a null table is
                // returned as null, so callers must handle both outcomes.
                if ((dt != null) && (dt.Rows.Count == 0))
                {
                    throw new Exception("Sorry !! No Data Available!");
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }
        #endregion
       
        #region DP
        /// <summary>
        /// Unpacks ModNetPosParam into the helper's positional arguments; dp sits between the
        /// F&amp;O settlement filter and the notional filter, and the two flags come last.
        /// </summary>
        public DataTable cashplusfonetoutstandingposition(ModNetPosParam _param)
        {
            DataTable dt = null;
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
               // The caption embeds dtTrans formatted dd/MMM/yyyy, so each run is logged with its
               // day; MMM uses the current culture's abbreviated month name.
               objLdClassLibrary.OptionHistory("713.801", "Cashplusfoneto INSERT "+ _param.dtTrans.Date.ToString("dd/MMM/yyyy") + "", 576, "INSERT", "", "", 0, true);
                
                tranpluspos.tranposplus netpos = new tranpluspos.tranposplus();
                dt = netpos.cashplusfonetoutstandingposition(_param.tnAngleselection,
                    _param.tcClientfilter, _param.tcScripfilter, _param.tcCashhavingfilter, _param.tcFohavingfilter
                    , _param.tcCashTransactiontype, _param.tcFoTransactiontype, _param.tcCashsettlementfilter
                    , _param.tcFosettlementfilter, dp, _param.tcNotionalfilter
                    , _param.tlIncludebf, _param.tlBrowsedata);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                    throw new Exception(mcErrormessage);

                return dt;
            }
            catch (Exception ex)
            {
                // Every failure, including the error-message check above, is rethrown as a new
                // plain Exception with the same message; the original exception type and stack
                // trace do not reach the caller.
                throw new Exception(ex.Message);
            }

            finally
            {
                DBConnection.Kill(dp);
            }

        }

        public DataTable getDematregister(int tnAngleselection, string tcSettlementfilter, string tcTransactiontype, DateTime tdStartdate,
            DateTime tdEnddate, string tcScripfilter, string tcClientfilter, bool IsZoom)
        {
            DataTable dt = null;
            // Users without OleClass are forced to angle 2 with zoom off before anything runs; for
            // example a request for angle 1 with IsZoom true is executed as angle 2 with IsZoom
            // false.
            if (!CurrUserObj.OleClass)
            {

                IsZoom = false;
                tnAngleselection = 2;
            }
            try
            {
                string option = "Demat Register";
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("1713.223", option, 1441, "INSERT", "", "", 0, true);
                commonregister.Register obj = new commonregister.Register();
               
                // Both dates are cut to .Date, so any time of day in the inputs is dropped before
                // the helper sees them.
                dt = obj.getDematregister(tnAngleselection,tcSettlementfilter,tcTransactiontype,dp,tdStartdate.Date,tdEnddate.Date,tcScripfilter,tcClientfilter,IsZoom);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                    throw new Exception(mcErrormessage);
            }
            finally
            {
                DBConnection.Kill(dp);
            }
            // Reached only after a successful query, because a thrown error skips this line once
            // the finally block has run.
            return dt;
        }

        /// <summary>
        /// Unlike getDematregister, the dates pass through with their time parts and no user-based
        /// override is applied.
        /// </summary>
        public DataTable getNBFCRegister(int tnAngleselection, string tcSettlementfilter,DateTime tdStartdate,
            DateTime tdEnddate)
        {
            DataTable dt = null;

            try
            {
                string option = "POA to NBFC Demat Register";
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("1713.223", option, 1443, "INSERT", "", "", 0, true);
                commonregister.Register obj = new commonregister.Register();
                dt = obj.getPoatoNbfcregister(tnAngleselection, tcSettlementfilter, dp,tdStartdate,tdEnddate);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                    throw new Exception(mcErrormessage);
            }
            finally
            {
                DBConnection.Kill(dp);
            }

            return dt;
        }

        /// <summary>
        /// Same shape as getNBFCRegister, but calls the notional register helper under its own
        /// caption and order number.
        /// </summary>
        public DataTable getNotionalRegister(int tnAngleselection, string tcSettlementfilter, DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable dt = null;

            try
            {
                string option = "Notional Settlement - Demat Register";
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("1713.223", option, 1448, "INSERT", "", "", 0, true);
                commonregister.Register obj = new commonregister.Register();
                dt = obj.getNotionalregister(tnAngleselection, tcSettlementfilter, dp, tdStartdate, tdEnddate);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

            }
            finally
            {
                DBConnection.Kill(dp);
            }

            return dt;
        }

        /// <summary>
        /// The helper takes the date range before dp, unlike the register calls above that put dp
        /// in the middle.
        /// </summary>
        public DataTable getPledgeRegister(int tnAngleselection,DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable dt = null;

            try
            {
                string option = "Pledge Register";
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("1713.223", option, 1581, "INSERT", "", "", 0, true);
                commonregister.Register obj = new commonregister.Register();
                dt = obj.getPledgeregister(tnAngleselection, tdStartdate, tdEnddate, dp);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

            }
            finally
            {
                DBConnection.Kill(dp);
            }

            return dt;
        }

        /// <summary>
        /// tnMargin and tnCustodian are forwarded unchanged after dp and the date range.
        /// </summary>
        public DataTable getCashEquivalentBalance(DateTime tdStartdate, DateTime tdEnddate, int tnMargin, int tnCustodian)
        {
            DataTable dt = null;

            try
            {
                string option = "Cash equivalents";
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("206.021.020", option, 2871, "INSERT", "", "", 0, true);
                jalletro.Sebienreport objSebi = new jalletro.Sebienreport();
                dt = objSebi.Cashequivalentbalance(dp, tdStartdate, tdEnddate, tnMargin, tnCustodian);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

            }
            finally
            {
                DBConnection.Kill(dp);
            }

            return dt;
        }

        /// <summary>
        /// The export file path is built by plain concatenation, tcFilePath + tcFileName + ".txt",
        /// so tcFilePath must already end with a separator; a folder "out\" and name "cash" give
        /// "out\cash.txt". The folder alone is also passed as the first path argument.
        /// </summary>
        public string getExportCashequivalent(string tcFilePath, string tcFileName, DateTime tdStartdate, out string tcExportFlNm, 
            out DataTable tblFilename)
        {
            DataTable dt = null;

            try
            {
                // tcExportFlNm is set to empty here and not filled later in this method;
                // tblFilename is filled by the helper through its out argument.
                tcExportFlNm = "";
                string option = "Cash equivalents";
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("206.021.020", option, 2871, "INSERT", "", "", 0, true);
                jalletro.Sebienreport objSebi = new jalletro.Sebienreport();
                string result = objSebi.ExportCashequivalent(dp, tcFilePath, tcFilePath + tcFileName + ".txt", 
                    tdStartdate, out tblFilename);
                // The message is copied but not tested, so a helper failure reaches the caller
                // only through the returned text and this field.
                mcErrormessage = dp.gcErrormessage;
                return result;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }

        /// <summary>
        /// Queries CMIM.MIM_HOLDING directly rather than through a helper, limited to the user's
        /// firm and an inclusive day range on DINPUTDATE, ordered by input date then ISIN.
        /// </summary>
        public DataTable getImportedPOAStk(DateTime tdStartdate,DateTime tdEnddate)
        {
            try
            {
                string tcOption = "Imported POA Stock";
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("205.561", tcOption, 32808, "INSERT", "", "", 0, true);
                DataTable dt = null;
                String tcSQLQuery2 = string.Empty;

                tcSQLQuery2 = @" SELECT * FROM CMIM.MIM_HOLDING ";
                tcSQLQuery2 += @" WHERE CFIRMID= '" + CurrUserObj.FirmNumber + @"' ";
                // Both bounds are written as MM/dd/yyyy text and parsed back with the same mask,
                // and trunc() drops the time of DINPUTDATE, so a row input late on the end day
                // still falls inside the range.
                tcSQLQuery2 += @" AND trunc(DINPUTDATE) >=to_Date('" + tdStartdate.ToString("MM/dd/yyyy") +@"','MM/dd/yyyy') "; 
                tcSQLQuery2 += @" AND trunc(DINPUTDATE) <=to_Date('" + tdEnddate.ToString("MM/dd/yyyy") + @"','MM/dd/yyyy') " ;
                tcSQLQuery2+= @" order by DINPUTDATE,CISIN";


              // The query runs through a new dalLDClassLibrary rather than dp, although dp is
              // still passed to Kill in finally.
              dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(tcSQLQuery2, true);

                // A null table and a table with zero rows both raise the no-data exception; only a
                // table with at least one row is returned.
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    return dt;
                }
                else
                {
                    throw new Exception("Sorry !! No Data Available!");
                }
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// Logs under the same order number as getNotionalRegister but with its own caption; the
        /// helper's last argument is an empty string.
        /// </summary>
        public DataTable getDematRequestRegister(int tnAngleselection,DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable dt = null;

            try
            {
                string option = "Demat Request Register";
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("1713.223", option, 1448, "INSERT", "", "", 0, true);
                commonregister.Register obj = new commonregister.Register();
                dt = obj.getDematrequestregister(tnAngleselection, tdStartdate, tdEnddate, dp, "");
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }
            }
            finally
            {
                DBConnection.Kill(dp);
            }

            return dt;
        }

        /// <summary>
        /// Writes no history row; the three settlement filters go to the helper before dp and the
        /// date range after it.
        /// </summary>
        public DataTable getTransactionsummary(int tnAngleselection, string tcCashsettlementfilter, 
            string tcFosettlementfilter, string tcBillsettlementfilter, DateTime dtStartDate, DateTime dtEndDate)
        {
            DataTable dt = null;
            try
            {
                tranpluspos.tranposplus netpos = new tranpluspos.tranposplus();
                dt = netpos.Transactionsummary( tnAngleselection, tcCashsettlementfilter, tcFosettlementfilter, 
                    tcBillsettlementfilter, dp, dtStartDate, dtEndDate);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }

        }

        /// <summary>
        /// Runs stored procedure USP_DE_BULK_DEMATREQUEST through the Enterprise Library Database
        /// with firm, financial year, the file name and dp.gcOracledmpdir. Failures are not thrown:
        /// the message passes through ErrorHelper.HasError and comes back as the result text, so
        /// callers must inspect the returned string.
        /// </summary>
        public string SaveDematRequestRegister( string tcFileName)
        {
            string result = null;
            this.moDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            try
            {
                cmd = moDatabase.GetStoredProcCommand("USP_DE_BULK_DEMATREQUEST");

                moDatabase.AddInParameter(cmd, "pcfirmid", DbType.String, CurrUserObj.FirmNumber);
                moDatabase.AddInParameter(cmd, "pcfinyear", DbType.String, CurrUserObj.FinancialYear);
                moDatabase.AddInParameter(cmd, "pcfilename", DbType.String, tcFileName);
                moDatabase.AddInParameter(cmd, "pcoracledmpdir", DbType.String, dp.gcOracledmpdir);
                int result1 = moDatabase.ExecuteNonQuery(cmd);
                string lcMessage = "Inserted Bulk Demat data";
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                // The history row is written only after the procedure returned without an
                // exception.
                objLdClassLibrary.OptionHistory("700.282", lcMessage, 849, "INSERT", "", "", 0, true);
                result = "Updated Sucessfully";
            }
            catch (Exception ex)
            {
                // Holds the raw message first; HasError then overwrites result through its out
                // parameter.
                result = ex.Message;
                bool lError = ErrorHelper.HasError(ex.Message, out result);
            }
            finally
            {
                // The command is disposed whether or not the procedure failed; dp is not passed to
                // Kill in this method.
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Copies the firm's rows from DEMATINSTTEMP into LDDEMATINST with one INSERT ... SELECT
        /// inside a transaction on dp.gcConn. Columns are listed in the same order in both halves
        /// of the statement, so adding a column means changing both lists together.
        /// </summary>
        public string DematRequest_Save()
        {
            StringBuilder lcSQL = new StringBuilder();

            DataSet loDataSet = new DataSet();
            // moDatabase is fetched, but the insert runs on dp.gcConn and not through it.
            this.moDatabase = DBHelper.GetDatabase(CurrUserObj);
            OracleTransaction transaction = null;
            OracleCommand trancmd = dp.gcConn.CreateCommand();
            trancmd.CommandType = CommandType.Text;

            string result = string.Empty;

            try
            {
                lcSQL.Clear();
                lcSQL.AppendLine("INSERT INTO LDDEMATINST ( CTRANTYPE ,CMKERID ,DMAKEDT ,CFIRMID ,CDPID ,CCLIENTID ,CCERTICATENO ,CDISTNTO ,CISIN ,NQUANTITY ,NREMQTY ,CPROCESS ,CARFLAG ,CARREASON ,CCHECKID ,CFINYEAR ,CSTATUS ,COBTPART ,NMCXQTY ,NCHITFLAG ,DREASONDATE ,NFREEZDELIVERY ,CBOID )");
                lcSQL.AppendLine(@" SELECT CTRANTYPE ,CMKERID ,DMAKEDT ,CFIRMID ,CDPID ,CCLIENTID ,CCERTICATENO ,CDISTNTO ,CISIN ,NQUANTITY ,NREMQTY ");
                lcSQL.AppendLine(@",CPROCESS ,CARFLAG ,CARREASON ,CCHECKID ,CFINYEAR ,CSTATUS ,COBTPART ,NMCXQTY ,NCHITFLAG ,DREASONDATE ,NFREEZDELIVERY ,CBOID ");
                lcSQL.AppendLine(@" FROM ");
                // The firm filter is bound by name through :pcfirmid, which relies on BindByName
                // being set before execution.
                lcSQL.AppendLine(@" DEMATINSTTEMP where cfirmid=:pcfirmid ");
                lcSQL.AppendLine("");
                trancmd.CommandText = Convert.ToString(lcSQL);
                trancmd.Parameters.Add("pcfirmid", OracleDbType.Varchar2).Value = CurrUserObj.FirmNumber;
                // The transaction starts only after the text and parameter are ready and is
                // attached to the command before ExecuteNonQuery.
                transaction = dp.gcConn.BeginTransaction();
                trancmd.Transaction = transaction;
                trancmd.BindByName = true;
                int a = trancmd.ExecuteNonQuery();
                result = "Data Saved Successfully!";
                string cMessage = "Adding Demat Request data done by " ;
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                // Logged before Commit: if OptionHistory throws, the catch below rolls the insert
                // back, so a saved batch always has its history row.
                objLdClassLibrary.OptionHistory("700.282", cMessage, 849, "INSERT", "", "", 0, true);

                trancmd.Dispose();
                transaction.Commit();               
                trancmd = null;



            }
            catch (Exception ex)
            {
                trancmd.Dispose();
                // Errors come back as the result text via HasError's out argument rather than as
                // an exception; rollback runs only when BeginTransaction had succeeded.
                bool lError = ErrorHelper.HasError(ex.Message, out result);
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                trancmd = null;
            }
            finally
            {
                // dp reaches Kill after either commit or rollback.
                DBConnection.Kill(dp);
            }
            return result;
        }

       
      
        #endregion
      
        #region Fundssecurities

        /// <summary>
        /// Logs as SEBI reports 1 to 3 and passes dp first, then the date range, to the quarterly
        /// report helper.
        /// </summary>
        public DataTable geFundSecurti(DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("206.025.110", "SEBI Report 1/2/3", 5555, "INSERT", "", "", 0, true);
                DataTable dt = new System.Data.DataTable();
                fundssecuritiesflush.fundssecurities objnse = new fundssecuritiesflush.fundssecurities();
                dt = objnse.SebiqtrReport( dp, tdStartdate, tdEnddate);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }

        /// <summary>
        /// With IsRaiseException false the error check is skipped entirely and the helper's table
        /// is returned, so a caller looping over batches or clients gets a table back even when the
        /// helper recorded an error.
        /// </summary>
        public DataTable geFundSecurtiClient(DateTime tdStartdate, int tnBatchnumber, string tcClientcode, DateTime tdEndDate, bool IsRaiseException)
        {
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("206.025.110", "SEBI Report 4-7", 5555, "INSERT", "", "", 0, true);
                DataTable dt = new System.Data.DataTable();
                fundssecuritiesflush.fundssecurities objnse = new fundssecuritiesflush.fundssecurities();
                dt = objnse.SebiClientqtrReport(dp, tdStartdate, tnBatchnumber, tcClientcode, tdEndDate);
                mcErrormessage = dp.gcErrormessage;
                if ( IsRaiseException && ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }


                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// Same IsRaiseException rule as geFundSecurtiClient, applied to the client stock report
        /// logged as SEBI report 8.
        /// </summary>
        public DataTable geFundSecurtiClientStock(DateTime tdStartdate, int tnBatchnumber, string tcClientcode, DateTime tdEndDate, bool IsRaiseException)
        {
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("206.025.110", "SEBI Report 8", 5555, "INSERT", "", "", 0, true);
                DataTable dt = new System.Data.DataTable();
                fundssecuritiesflush.fundssecurities objnse = new fundssecuritiesflush.fundssecurities();
                dt = objnse.SebiClientStockReport( dp, tdStartdate, tnBatchnumber, tcClientcode, tdEndDate );
                mcErrormessage = dp.gcErrormessage;
                if (IsRaiseException && ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }
        /// <summary>
        /// Same IsRaiseException rule again, for the client finance report logged as SEBI report 9.
        /// </summary>
        public DataTable getSebiClientFinanceReport(DateTime tdStartdate, int tnBatchnumber, string tcClientcode, DateTime tdEndDate, bool IsRaiseException)
        {
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("206.025.110", "SEBI Report 9", 5555, "INSERT", "", "", 0, true);
                DataTable dt = new System.Data.DataTable();
                fundssecuritiesflush.fundssecurities objnse = new fundssecuritiesflush.fundssecurities();
                dt = objnse.SebiClientFinanceReport(dp, tdStartdate, tnBatchnumber, tcClientcode, tdEndDate);
                mcErrormessage = dp.gcErrormessage;
                if (IsRaiseException && ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }

        /// <summary>
        /// tcOption equal to "READ" (exact, case-sensitive) selects the read caption, order number
        /// 1304 and helper mode 0; any other value, null included, selects the upload caption, 1415
        /// and mode 1.
        /// </summary>
        public DataTable PoaTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDematsettlementfilter, DateTime tdTransactiondate
            , string tcDepository, string tcOption)
        {
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                string lcMessage = tcOption == "READ" ? "Nse Cross Transfer Read Click" : "Nse Cross Transfer Upload Click";
                objLdClassLibrary.OptionHistory("1713.801", lcMessage,
                    tcOption == "READ" ? 1304 : 1415, "INSERT", ""
                    , "", 0, true);
                DataTable dt = new System.Data.DataTable();
                Autobeneficiary.Autobendemat objbend = new Autobeneficiary.Autobendemat();
                // The first and fifth arguments are fixed at 0 and 1, and a fresh AldeRia helper
                // is created for each call.
                dt = objbend.PoaTransfer(0, tcExchangecode, tcBooktypecode, tnSettlement, 1, tcDematsettlementfilter, dp , new Ldcommon.ldclasslibrary(), tdTransactiondate
                    , tcDepository, tcOption == "READ" ? 0 : 1);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }

        /// <summary>
        /// Uses the same READ test as PoaTransfer for order number and helper mode, but the read
        /// caption differs ("Read Save") while the upload caption matches PoaTransfer's.
        /// </summary>
        public string PoaTransferadd(string tcInstructionxmlfile, string tcOption)
        {
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                string lcMessage = tcOption == "READ" ? "Nse Cross Transfer Read Save" : "Nse Cross Transfer Upload Click";
                objLdClassLibrary.OptionHistory("1713.801", lcMessage,
                    tcOption == "READ" ? 1304 : 1415, "INSERT", "", "", 0, true);
                Autobeneficiary.Autobendemat objbend = new Autobeneficiary.Autobendemat();
                bool result = objbend.PoaTransferadd(dp, tcInstructionxmlfile, tcOption == "READ" ? 0 : 1);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }
                // Maps the helper's bool to text; the success string carries a trailing space,
                // which matters to callers comparing strings.
                return result ? "Updated " : "Not Updated";

            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }

        /// <summary>
        /// Writes one history row with a fixed combined caption, then forwards all scheduling
        /// arguments to the holding helper with dp after the date range.
        /// </summary>
        public DataTable Autoholdsettlementinstruction(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, int tnIgnoreArstatus,
             DateTime tdExecutiondate, string tcDepository, int tnAcrossExchange, int tnIgnoreauction)
        {
            try
            {
                dalLDClassLibrary objLd = new dalLDClassLibrary(CurrUserObj);
                objLd.OptionHistory("Holding_and_IntersettlementProceess", "Across Exchange Holding/Open Auction Holding/ "
                    + "New Auction Deliv"
                    + "Short Recv/Open Auction/Short/ Traded Holding", 829, "INSERT", "", "", 0, true);
                DataTable dt = null;
                Intersettle.HoldandIntersettle HoldInter = new Intersettle.HoldandIntersettle();
                // Fresh AldeRia and Ldmasters helpers are created for every call, so no state
                // carries over between calls from them.
                dt = HoldInter.Autoholdsettlementinstruction(tnDatasessionid, tdStartdate, tdEnddate, dp,
                    new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tnIgnoreArstatus,
                    tdExecutiondate, tcDepository, tnAcrossExchange, tnIgnoreauction);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }

        /// <summary>
        /// Same argument pattern as Autoholdsettlementinstruction minus the auction flag, logged
        /// under its own caption and order number.
        /// </summary>
        public DataTable getInterSettleDelivery(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate, 
            int tnIgnoreArstatus,DateTime tdExecutiondate, string tcDepository, int tnAcrossExchange)
        {
            try
            {
                DataTable dt = null;
                dalLDClassLibrary objLd = new dalLDClassLibrary(CurrUserObj);
                objLd.OptionHistory("Holding_and_IntersettlementProceess", "Intersettle Instruction" , 294, "INSERT", "", "", 0, true);
                Intersettle.HoldandIntersettle HoldInter = new Intersettle.HoldandIntersettle();
                dt = HoldInter.InterSettledelivery(tnDatasessionid, tdStartdate, tdEnddate, dp,
                    new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tnIgnoreArstatus, tdExecutiondate, 
                    tcDepository, tnAcrossExchange);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }
                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }

        /// <summary>
        /// Passes the trade file name, book type and exchange operation to exchangecontract,
        /// followed by two new ldclasslibrary instances after the dp-dependent arguments.
        /// </summary>
        public DataTable FoTradeconfirmation(int tnDatasessionid,string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate,
            string tcTradefile, string tcBooktype, string tcExchangeOperation)
        {
            try
            {
                dalLDClassLibrary objLd = new dalLDClassLibrary(CurrUserObj);
                objLd.OptionHistory("Holding_and_IntersettlementProceess", "FO tRade confirmation"
                    + "", 829, "INSERT", "", "", 0, true);
                DataTable dt = null;
                contract.exchangecontract contract = new contract.exchangecontract();
                dt = contract.FoTradeconfirmation(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, dp, tdTransactiondate, 
                    tcTradefile, tcBooktype, tcExchangeOperation, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary());
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return dt;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }

        /// <summary>
        /// Logs, then asks the intersettlement helper for mode 1 output with a fixed "A" argument
        /// and both the original and the alias-prefixed cash filter.
        /// </summary>
        public DataTable SummIntersettlementinstruction(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
           string tcDematsettlementfilter, DateTime tdExecutiondate, string tcDematLesssettlementfilter, int tnCdslGrossPayin, int tnNsdlGrosspayin,
            int tnBenTransfer, int tnPoaTransfer)
        {
            try
            {
                dalLDClassLibrary objLd = new dalLDClassLibrary(CurrUserObj);
                objLd.OptionHistory("Holding_and_IntersettlementProceess", "Merger"
                             + "", 824, "INSERT", "", "", 0, true);
                Intersettle.HoldandIntersettle HoldInter = new Intersettle.HoldandIntersettle();
                DataTable lcTabTwo = new DataTable("interintermax");
                // Prefixes the settlement column with the cs alias; "and csettlementno in ('X')"
                // becomes "and cs.csettlementno in ('X')". Replace matches text exactly, so a
                // filter with other spacing or case is passed unchanged.
                string lcCashsettlementfilter = tcCashsettlementfilter.Replace("and csettlementno", "and cs.csettlementno");
                // Mode 1 here and 2 in BreakIntersettlementinstruction is the only argument that
                // differs between the two helper calls.
                lcTabTwo = HoldInter.Intersettlementinstruction(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter,
              tcDematsettlementfilter, "A", tdExecutiondate, dp, tcDematLesssettlementfilter, new Ldcommon.ldclasslibrary(),
              new Ldcommon.ldclasslibrary(), 1, lcCashsettlementfilter, tnCdslGrossPayin, tnNsdlGrosspayin, tnBenTransfer, tnPoaTransfer);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return lcTabTwo;
            }
            finally
            {
                DBConnection.Kill(dp);
            }

        }

        /// <summary>
        /// Same call as SummIntersettlementinstruction with mode 2, but writes no history row.
        /// </summary>
        public DataTable BreakIntersettlementinstruction(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter,
           string tcDematsettlementfilter, DateTime tdExecutiondate, string tcDematLesssettlementfilter, int tnCdslGrossPayin, int tnNsdlGrosspayin,
            int tnBenTransfer, int tnPoaTransfer)
        {
            try
            {
                Intersettle.HoldandIntersettle HoldInter = new Intersettle.HoldandIntersettle();
                DataTable lcTabTwo = new DataTable("intersplit");
                string lcCashsettlementfilter = tcCashsettlementfilter.Replace("and csettlementno", "and cs.csettlementno");
                lcTabTwo = HoldInter.Intersettlementinstruction(tnDatasessionid, tcCashsettlementfilter, tcPhysicalsettlementfilter,
              tcDematsettlementfilter, "A", tdExecutiondate, dp, tcDematLesssettlementfilter, new Ldcommon.ldclasslibrary(),
              new Ldcommon.ldclasslibrary(), 2, lcCashsettlementfilter, tnCdslGrossPayin, tnNsdlGrosspayin, tnBenTransfer, tnPoaTransfer);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return lcTabTwo;
            }
            finally
            {
                DBConnection.Kill(dp);
            }

        }

        /// <summary>
        /// Passes both XML file names, the four dates and the three flags to the helper in a single
        /// call and returns its text.
        /// </summary>
        public string SaveAutointersettleinst(string tcSummXmlFile, string tcBreakXmlFile, DateTime tdTransactiondate,
            DateTime tdTrnasferdate, DateTime tdDoExecutiondt, DateTime tdPayoutdate,
            int tnAutoAllocateqty, int tnCDSLgrosspayin, int tnNSDLgrosspayin, int tnBeneficiaryTransfer)
        {
            try
            {
                dalLDClassLibrary objLd = new dalLDClassLibrary(CurrUserObj);
                objLd.OptionHistory("Holding_and_IntersettlementProceess", "SaveAutointersettleinst"
                             + "", 824, "INSERT", "", "", 0, true);
                Intersettle.HoldandIntersettle HoldInter = new Intersettle.HoldandIntersettle();
                string result = string.Empty;
                result = HoldInter.SaveAutointersettleinst( dp, tcSummXmlFile, tcBreakXmlFile, tdTransactiondate,
              tdTrnasferdate, tdDoExecutiondt, tdPayoutdate, tnAutoAllocateqty, tnCDSLgrosspayin,tnNSDLgrosspayin,
              tnBeneficiaryTransfer);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return result;
            }
            finally
            {
                DBConnection.Kill(dp);
            }

        }

        /// <summary>
        /// Passes the XML file name, both dates and the beneficiary flag to the helper after dp and
        /// returns its text.
        /// </summary>
        public string SaveAutoholdtransfer(string tcXmlFilename, DateTime tdTransactiondate, bool tbtransferholdtoBen, DateTime tdExecutiondate)
        {
            try
            {
                dalLDClassLibrary objLd = new dalLDClassLibrary(CurrUserObj);
                objLd.OptionHistory("Holding_and_IntersettlementProceess", "SaveAutoholdtransfer" , 829, "INSERT", "", "", 0, true);
                string result = string.Empty;
                Intersettle.HoldandIntersettle HoldInter = new Intersettle.HoldandIntersettle();
                result = HoldInter.SaveAutoholdtransfer(dp, tcXmlFilename, tdTransactiondate, tbtransferholdtoBen, tdExecutiondate);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return result;
            }
            finally
            {
                DBConnection.Kill(dp);
            }

        }

        /// <summary>
        /// Reads scanned images for one client and day from gdepositorymaster over a connection
        /// built here, writes each image to tcFileLocation, and returns the written paths as one
        /// comma-separated string.
        /// </summary>
        public string getImageSEBI(DateTime tdTrandate ,string ClientCode, string tcFileLocation)
        {

            OracleConnection lcConn = null;
            try
            {
                string lcUsername = "DB_USER_PLACEHOLDER";

                // A non-blank ServerName app setting replaces the default in lcUsername; that
                // value is later used as a credential, not as a host name.
                if (System.Configuration.ConfigurationManager.AppSettings["ServerName"] != null
                    && !string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["ServerName"]))
                {
                    lcUsername = System.Configuration.ConfigurationManager.AppSettings["ServerName"];

                }
                string lcConnection = null;

                // By default the connection uses the logged-in user's data string, user name and
                // password.
                string lcservername = CurrUserObj.DataString;
                string lcServerUsername = CurrUserObj.UserName;
                string lcServerUserpassword = CurrUserObj.Password;
                lcConn = new OracleConnection();
                // A non-blank ImageSEBIServerName setting switches the server, uses a fixed user
                // name and takes lcUsername as the password.
                if (System.Configuration.ConfigurationManager.AppSettings["ImageSEBIServerName"]
                    != null && !string.IsNullOrWhiteSpace
                        (System.Configuration.ConfigurationManager.AppSettings["ImageSEBIServerName"]))
                {
                    lcservername = System.Configuration.ConfigurationManager.AppSettings["ImageSEBIServerName"];
                    lcServerUsername = "DB_USER_PLACEHOLDER";
                    lcServerUserpassword = lcUsername;
                }

                // A ten-character DataString uses another format: characters from index 3 on,
                // seven of them, plus a fixed suffix and lcUsername; "ABCDEFGHIJ" yields
                // "DEFGHIJ". This branch reads DataString directly, so the ImageSEBIServerName
                // override has no effect on it.
                if (CurrUserObj.DataString.Length == 10)
                {
                    lcConnection = "DATA SOURCE=" + CurrUserObj.DataString.Substring(3, CurrUserObj.DataString.Length - 3)
                                   + ".pdc.example:"
                        + lcUsername + ";";
                }
                else
                {
                    lcConnection = "DATA SOURCE=" + lcservername + ".db.example:"
                                 + lcServerUsername + "/" + lcServerUserpassword + ";";
                }
                lcConnection += "UNICODE=true";
                lcConn = new OracleConnection(lcConnection);
                lcConn.Open();
                String lcSQLQuery2 = string.Empty;

                lcSQLQuery2 += @" SELECT cimagename, scanimage FROM gdepositorymaster  WHERE CFIRMID= :pcfirmid ";
                // Converting DMODIFYDATE to MM/dd/yyyy text and back drops its time, so every
                // image modified on tdTrandate matches; the date is inlined as text while firm and
                // client are bound.
                lcSQLQuery2 += @" AND cclientcode= :pcclientcode AND to_date(to_char(DMODIFYDATE,'MM/dd/yyyy'),'MM/dd/yyyy') ='" + tdTrandate.ToString("MM/dd/yyyy") + @"'";

                moDataadapter = new OracleDataAdapter(lcSQLQuery2, lcConn);
                moDataadapter.SelectCommand.BindByName = true;
                moDataadapter.SelectCommand.Parameters.Add("pcfirmid", OracleDbType.Varchar2).Value = CurrUserObj.FirmNumber;
                moDataadapter.SelectCommand.Parameters.Add("pcclientcode", OracleDbType.Varchar2).Value = ClientCode;
                DataTable dt = new DataTable();
                int cnt = moDataadapter.Fill(dt);



                // No matching row raises an exception rather than returning an empty string.
                if (dt.Rows.Count < 1)
                    throw new Exception("No Data Available!");

                String tcResult = string.Empty;
                foreach (DataRow dr in dt.Rows)
                {
                    // FileMode.Create overwrites a file of the same name; the path is the folder,
                    // a backslash and the stored image name.
                    FileStream fs =
                       new FileStream(tcFileLocation + @"\" + dr["cimagename"], FileMode.Create, FileAccess.ReadWrite);
                    byte[] data = (byte[])dr["scanimage"];
                    fs.Write(data, 0, data.Length);
                    fs.Close();
                    fs = null;
                    // Paths are collected with a trailing comma that is removed below; two images
                    // give "F\a.jpg,F\b.jpg".
                    tcResult += tcFileLocation + @"\" + dr["cimagename"] + ",";
                }

                if (!string.IsNullOrWhiteSpace(tcResult))
                    tcResult = tcResult.Substring(0, tcResult.Length - 1);


                return tcResult;
            }
            finally
            {
                // Closes only this method's connection; dp is not passed to Kill here.
                lcConn.Close();
                lcConn = null;
            }
        }

        /// <summary>
        /// Upserts one cmsm.X_deposits row per list item with a single array-bound MERGE keyed on
        /// exchange, expiry date and firm: a match updates twelve value columns, otherwise a row is
        /// inserted. The transaction starts before the try, so a failure to start it is neither
        /// rolled back nor reworded.
        /// </summary>
        public string SaveExchCollt(List<ModSubCharStatus> _List)
        {
            OracleTransaction transaction = null;
            transaction = dp.gcConn.BeginTransaction();

            OracleCommand trancmd = dp.gcConn.CreateCommand();
            trancmd.Transaction = transaction;
            trancmd.BindByName = true;
            trancmd.CommandType = CommandType.Text;

            string result = string.Empty;

            try
            {
                dalLDClassLibrary DPclass = new dalLDClassLibrary(CurrUserObj);
                DPclass.OptionHistory("713.801", "Modified Single Pool Custodial Collateral data", 2620, "INSERT", "", "", 0, true);

                string cSQLUpdT2Settment = @" MERGE INTO cmsm.X_deposits a ";
                // The parameter named pcclientcode1 carries CEXCHANGE values, and pdexpirydate1
                // carries the date part of DEXPIRYDATE.
                cSQLUpdT2Settment += @" USING (SELECT :pcclientcode1 AS CEXCHANGE, :pdexpirydate1 AS DEXPIRYDATE, :pcfirmid1 AS CFIRMID FROM DUAL) b ";
                cSQLUpdT2Settment += @" ON (a.CEXCHANGE = b.CEXCHANGE AND a.DEXPIRYDATE = b.DEXPIRYDATE AND a.CFIRMID = b.CFIRMID) ";
                cSQLUpdT2Settment += @" WHEN MATCHED THEN UPDATE SET ";
                // Names do not match columns: :pccollcashamt1 feeds NFDAMOUNT and
                // :pccollnoncashamt1 feeds NCASHAMOUNT, in line with the list fields read into
                // them below.
                cSQLUpdT2Settment += @" a.NFDAMOUNT = :pccollcashamt1, a.NCASHAMOUNT = :pccollnoncashamt1, ";
                cSQLUpdT2Settment += @" a.NBGAMOUNT = :pnbgamount1, a.NCOVERBGAMOUNT = :pncoverbgamount1, ";
                cSQLUpdT2Settment += @" a.NSTOCKVALUE = :pnstockvalue1, a.NMFAMOUNT = :pnmfamount1, ";
                cSQLUpdT2Settment += @" a.NGOVTSEC = :pngovtsec1, a.NBLOCKAMT = :pnblockamt1, ";
                cSQLUpdT2Settment += @" a.NOTHERCASH = :pnOtherCash1, a.NUNUSEDCOLL = :pnUnused1, ";
                cSQLUpdT2Settment += @" a.NCLEARINGMEMBER = :pnclrmember1, a.NPROSTOCKVALUE = :pncollmember1 ";
                cSQLUpdT2Settment += @" WHEN NOT MATCHED THEN INSERT (CEXCHANGE, DEXPIRYDATE, NFDAMOUNT, NCASHAMOUNT, NBGAMOUNT, ";
                cSQLUpdT2Settment += @" NCOVERBGAMOUNT, NSTOCKVALUE, NMFAMOUNT, NGOVTSEC, NBLOCKAMT, NOTHERCASH, ";
                cSQLUpdT2Settment += @" NUNUSEDCOLL, NCLEARINGMEMBER, NPROSTOCKVALUE, CFIRMID) ";
                cSQLUpdT2Settment += @" VALUES (b.CEXCHANGE, b.DEXPIRYDATE, :pccollcashamt1, :pccollnoncashamt1, :pnbgamount1, ";
                cSQLUpdT2Settment += @" :pncoverbgamount1, :pnstockvalue1, :pnmfamount1, :pngovtsec1, :pnblockamt1, :pnOtherCash1, ";
                cSQLUpdT2Settment += @" :pnUnused1, :pnclrmember1, :pncollmember1, b.CFIRMID) ";

                trancmd.CommandText = cSQLUpdT2Settment;

                // ArrayBindCount equals the list length, so ODP.NET runs the MERGE once per item
                // using the i-th element of every parameter array; three items give three
                // executions in one round trip.
                trancmd.ArrayBindCount = Convert.ToInt32((from Code in _List select Code.CEXCHANGE).ToArray().Count());
                OracleParameter PdExpirydate = new OracleParameter("pdexpirydate1", OracleDbType.Date, ParameterDirection.Input);
                // Element sizes: four characters for the exchange code, fourteen for amounts, one
                // for the clearing-member value.
                OracleParameter PcClientcode = new OracleParameter("pcclientcode1", OracleDbType.Char, 4, ParameterDirection.Input);
                OracleParameter PcCollcashamt = new OracleParameter("pccollcashamt1", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter PcCollnonCashamt = new OracleParameter("pccollnoncashamt1", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter pnBGAmt = new OracleParameter("pnbgamount1", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter pnCoverBGAmt = new OracleParameter("pncoverbgamount1", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter pnStockValue = new OracleParameter("pnstockvalue1", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter pnMFAmt = new OracleParameter("pnmfamount1", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter pnGovtSec = new OracleParameter("pngovtsec1", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter pnBlockAmt = new OracleParameter("pnblockamt1", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter pnOtherCash = new OracleParameter("pnOtherCash1", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter pnUnused = new OracleParameter("pnUnused1", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter pnClrMember = new OracleParameter("pnclrmember1", OracleDbType.NChar, 1, ParameterDirection.Input);
                OracleParameter pnCollMember = new OracleParameter("pncollmember1", OracleDbType.NChar, 14, ParameterDirection.Input);
                OracleParameter pcFirmID = new OracleParameter("pcfirmid1", OracleDbType.Varchar2, ParameterDirection.Input);

                // Every array is projected from the same list in the same order, which keeps
                // element i of each parameter on the same item.
                PdExpirydate.Value = (from Code in _List select Code.DEXPIRYDATE.Date).ToArray();
                PcClientcode.Value = (from Code in _List select Code.CEXCHANGE).ToArray();
                PcCollcashamt.Value = (from Code in _List select Code.NFDAMOUNT).ToArray();
                PcCollnonCashamt.Value = (from Code in _List select Code.NCASHAMOUNT).ToArray();
                pnBGAmt.Value = (from Code in _List select Code.NBGAMOUNT).ToArray();
                pnCoverBGAmt.Value = (from Code in _List select Code.NCOVERBGAMOUNT).ToArray();
                pnStockValue.Value = (from Code in _List select Code.NSTOCKVALUE).ToArray();
                pnMFAmt.Value = (from Code in _List select Code.NMFAMOUNT).ToArray();
                pnGovtSec.Value = (from Code in _List select Code.NGOVTSEC).ToArray();
                pnBlockAmt.Value = (from Code in _List select Code.NBLOCKAMT).ToArray();
                pnOtherCash.Value = (from Code in _List select Code.NOTHERCASH).ToArray();
                pnUnused.Value = (from Code in _List select Code.NUNUSEDCOLL).ToArray();
                pnClrMember.Value = (from Code in _List select Code.NCLEARINGMEMBER).ToArray();
                pnCollMember.Value = (from Code in _List select Code.NPROSTOCKVALUE).ToArray();
                // The firm number is repeated to the bind count because every array-bound
                // parameter must supply one value per execution.
                pcFirmID.Value = Enumerable.Repeat(CurrUserObj.FirmNumber, trancmd.ArrayBindCount).ToArray();

                trancmd.Parameters.Add(PdExpirydate);
                trancmd.Parameters.Add(PcClientcode);
                trancmd.Parameters.Add(PcCollcashamt);
                trancmd.Parameters.Add(PcCollnonCashamt);
                trancmd.Parameters.Add(pnBGAmt);
                trancmd.Parameters.Add(pnCoverBGAmt);
                trancmd.Parameters.Add(pnStockValue);
                trancmd.Parameters.Add(pnMFAmt);
                trancmd.Parameters.Add(pnGovtSec);
                trancmd.Parameters.Add(pnBlockAmt);
                trancmd.Parameters.Add(pnOtherCash);
                trancmd.Parameters.Add(pnUnused);
                trancmd.Parameters.Add(pnClrMember);
                trancmd.Parameters.Add(pnCollMember);
                trancmd.Parameters.Add(pcFirmID);
                int r = trancmd.ExecuteNonQuery();

                transaction.Commit();
                trancmd.Dispose();
                trancmd = null;
                transaction = null;
                result = "Updated Succesfuly";

            }
            catch (Exception ex)
            {
                // Rolls back the whole batch, so one failing row leaves none of the list saved; an
                // ORA-00001 unique-constraint message is rethrown as "Duplicate Entry", any other
                // as a new Exception with the same text.
                transaction.Rollback();
                result = "Update Failed. " + ex.Message;
                if (ex.Message.StartsWith("ORA-00001: unique constraint"))
                {
                    throw new Exception("Duplicate Entry");
                }
                throw new Exception(ex.Message);
            }
            finally
            {
                // Kill runs after commit or rollback alike.
                DBConnection.Kill(dp);
            }
            return result;
        }

        /// <summary>
        /// Applies the list to gstatemaster as an array-bound UPDATE when tcOption is "UPDATE" or
        /// an array-bound INSERT when it is "NEW", compared exactly and case-sensitively. Any other
        /// option runs neither statement, yet the empty transaction is committed and the success
        /// text is returned.
        /// </summary>
        public string SaveSateMaster(List<ModSubCharStatus> _List, string tcOption)
        {
            OracleTransaction transaction = null;
            transaction = dp.gcConn.BeginTransaction();

            OracleCommand trancmd = dp.gcConn.CreateCommand();
            trancmd.Transaction = transaction;
            trancmd.BindByName = true;
            trancmd.CommandType = CommandType.Text;

            string result = string.Empty;

            try
            {
                string SQLString = string.Empty;

                if (tcOption.Equals("UPDATE"))
                {
                    dalLDClassLibrary DPclass = new dalLDClassLibrary(CurrUserObj);
                    DPclass.OptionHistory("Update_State_Master", "Modified State Master", 2651, "INSERT", "", "", 0, true);

                    SQLString += "update gstatemaster ";
                    SQLString += "set nnoservicetax =:pnnoservicetax1 ";
                    SQLString += ",ncgstpercent =:pncgstpercent1 ";
                    SQLString += ",nsgstpercent =:pnsgstpercent1 ";
                    SQLString += ",nigstpercent =:pnigstpercent1 ";
                    SQLString += ",nugstpercent =:pnugstpercent1 ";
                    SQLString += ",nunionterritory =:pnunionteritory1 ";
                    SQLString += ",cgstnumber =:pcgstnumber1 ";
                    SQLString += ",ngststatecode =:pngststatecode1 ";
                    SQLString += ",cstampstate =:pcstampstate1 ";
                    SQLString += ",cncdxstatecode =:pcncdxstatecode1 ";
                    SQLString += "where cstate =:pcstate1 ";
                    SQLString += "and ccountry =:pccountry1 ";
                    trancmd.CommandText = SQLString;

                    // Each UPDATE matches by state and country, so a list item with no matching
                    // row changes nothing and raises no error.
                    trancmd.ArrayBindCount = Convert.ToInt32((from Code in _List select Code.CCOUNTRY).ToArray().Count());

                    OracleParameter pnNoServiceTax = new OracleParameter("pnnoservicetax1", OracleDbType.NChar, 1, ParameterDirection.Input);
                    OracleParameter pnCGSTPercent = new OracleParameter("pncgstpercent1", OracleDbType.NChar, 10, ParameterDirection.Input);
                    OracleParameter pnSGSTPercent = new OracleParameter("pnsgstpercent1", OracleDbType.NChar, 10, ParameterDirection.Input);
                    OracleParameter pnIGSTPercent = new OracleParameter("pnigstpercent1", OracleDbType.NChar, 10, ParameterDirection.Input);
                    OracleParameter pnUGSTPercent = new OracleParameter("pnugstpercent1", OracleDbType.NChar, 10, ParameterDirection.Input);
                    OracleParameter pnUnionTeritory = new OracleParameter("pnunionteritory1", OracleDbType.NChar, 1, ParameterDirection.Input);
                    OracleParameter pcGSTNumber = new OracleParameter("pcgstnumber1", OracleDbType.Char, 20, ParameterDirection.Input);
                    OracleParameter pnGSTStateCode = new OracleParameter("pngststatecode1", OracleDbType.NChar, 3, ParameterDirection.Input);
                    OracleParameter pCountry = new OracleParameter("pccountry1", OracleDbType.Char, 25, ParameterDirection.Input);
                    OracleParameter pnStatename = new OracleParameter("pcstate1", OracleDbType.Char, 25, ParameterDirection.Input);
                    OracleParameter StampState = new OracleParameter("pcstampstate1", OracleDbType.Char, 20, ParameterDirection.Input);
                    OracleParameter pcStateCode = new OracleParameter("pcncdxstatecode1", OracleDbType.NChar, 2, ParameterDirection.Input);

                    // All twelve arrays come from the same list order, so element i of each
                    // parameter describes one state.
                    pnNoServiceTax.Value = (from Code in _List select Code.NNOSERVICETAX).ToArray();
                    pnCGSTPercent.Value = (from Code in _List select Code.NCGSTPERCENT).ToArray();
                    pnSGSTPercent.Value = (from Code in _List select Code.NSGSTPERCENT).ToArray();
                    pnIGSTPercent.Value = (from Code in _List select Code.NIGSTPERCENT).ToArray();
                    pnUGSTPercent.Value = (from Code in _List select Code.NUGSTPERCENT).ToArray();
                    pnUnionTeritory.Value = (from Code in _List select Code.NUNIONTERRITORY).ToArray();
                    pcGSTNumber.Value = (from Code in _List select Code.CGSTNUMBER).ToArray();
                    pnGSTStateCode.Value = (from Code in _List select Code.NGSTSTATECODE).ToArray();
                    pCountry.Value = (from Code in _List select Code.CCOUNTRY).ToArray();
                    pnStatename.Value = (from Code in _List select Code.CSTATE).ToArray();
                    StampState.Value = (from Code in _List select Code.CSTAMPSTATE).ToArray();
                    pcStateCode.Value = (from Code in _List select Code.CNCDXSTATECODE).ToArray();

                    trancmd.Parameters.Add(pnNoServiceTax);
                    trancmd.Parameters.Add(pnCGSTPercent);
                    trancmd.Parameters.Add(pnSGSTPercent);
                    trancmd.Parameters.Add(pnIGSTPercent);
                    trancmd.Parameters.Add(pnUGSTPercent);
                    trancmd.Parameters.Add(pnUnionTeritory);
                    trancmd.Parameters.Add(pcGSTNumber);
                    trancmd.Parameters.Add(pnGSTStateCode);
                    trancmd.Parameters.Add(pCountry);
                    trancmd.Parameters.Add(pnStatename);
                    trancmd.Parameters.Add(StampState);
                    trancmd.Parameters.Add(pcStateCode);
                    int r = trancmd.ExecuteNonQuery();
                }

                if (tcOption.Equals("NEW"))
                {
                    dalLDClassLibrary DPclass = new dalLDClassLibrary(CurrUserObj);
                    DPclass.OptionHistory("Update_State_Master", "Add State Master", 2652, "INSERT", "", "", 0, true);

                    // The insert sets only state, country, GST number, GST state code, GST address
                    // and firm; the tax and stamp columns updated above are not set here.
                    SQLString += "insert into gstatemaster (cstate, ccountry, cgstnumber, ngststatecode, cgststateaddress, cfirmid) ";
                    SQLString += "values (:pcstate1, :pccountry1, :pcgstnumber1, :pngststatecode1, :pcgststateaddress1, :pcfirmid1) ";
                    trancmd.CommandText = SQLString;

                    trancmd.ArrayBindCount = Convert.ToInt32((from Code in _List select Code.CCOUNTRY).ToArray().Count());

                    OracleParameter pnStatename = new OracleParameter("pcstate1", OracleDbType.Char, 25, ParameterDirection.Input);
                    OracleParameter pCountry = new OracleParameter("pccountry1", OracleDbType.Char, 25, ParameterDirection.Input);
                    OracleParameter pcGSTNumber = new OracleParameter("pcgstnumber1", OracleDbType.Char, 20, ParameterDirection.Input);
                    OracleParameter pnGSTStateCode = new OracleParameter("pngststatecode1", OracleDbType.NChar, 3, ParameterDirection.Input);
                    OracleParameter pnGSTSTATEADDRESS = new OracleParameter("pcgststateaddress1", OracleDbType.Char, 155, ParameterDirection.Input);
                    OracleParameter pcFirmID = new OracleParameter("pcfirmid1", OracleDbType.Varchar2, ParameterDirection.Input);

                    pnStatename.Value = (from Code in _List select Code.CSTATE).ToArray();
                    pCountry.Value = (from Code in _List select Code.CCOUNTRY).ToArray();
                    pcGSTNumber.Value = (from Code in _List select Code.CGSTNUMBER).ToArray();
                    pnGSTStateCode.Value = (from Code in _List select Code.NGSTSTATECODE).ToArray();
                    pnGSTSTATEADDRESS.Value = (from Code in _List select Code.CGSTSTATEADDRESS).ToArray();
                    // Firm number repeated once per row, as every array-bound parameter needs one
                    // value per execution.
                    pcFirmID.Value = Enumerable.Repeat(CurrUserObj.FirmNumber, trancmd.ArrayBindCount).ToArray();

                    trancmd.Parameters.Add(pnStatename);
                    trancmd.Parameters.Add(pCountry);
                    trancmd.Parameters.Add(pcGSTNumber);
                    trancmd.Parameters.Add(pnGSTStateCode);
                    trancmd.Parameters.Add(pnGSTSTATEADDRESS);
                    trancmd.Parameters.Add(pcFirmID);
                    int r = trancmd.ExecuteNonQuery();
                }
                // One transaction covers whichever branch ran and is committed once.
                transaction.Commit();
                trancmd.Dispose();
                trancmd = null;
                transaction = null;
                result = "Updated Succesfuly";

            }
            catch (Exception ex)
            {
                // Same rollback and duplicate-entry mapping as SaveExchCollt.
                transaction.Rollback();
                result = "Update Failed. " + ex.Message;
                if (ex.Message.StartsWith("ORA-00001: unique constraint"))
                {
                    throw new Exception("Duplicate Entry");
                }
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(dp);
            }
            return result;
        }

        /// <summary>
        /// Inserts GDepositorymaster rows for the listed client codes through one array-bound
        /// INSERT ... SELECT from Customerlogin, with the NPK value and custodian text chosen from
        /// _Param.tnAutoAllocateqty.
        /// </summary>
        public string SaveSebiExcep(List<ModSubCharStatus> _List,  ModBreakupParamSC _Param)
        {
            OracleTransaction transaction = null;
            transaction = dp.gcConn.BeginTransaction();

            OracleCommand trancmd = dp.gcConn.CreateCommand();
            trancmd.Transaction = transaction;
            trancmd.BindByName = true;
            trancmd.CommandType = CommandType.Text;

            string result = string.Empty;
            string lcSQLQuery = string.Empty;

            try
            {
                // tnBeneficiaryTransfer 1 inserts any listed client of the firm; any other value
                // also requires the client to be returned by c_nd_values_table for the firm and
                // not already present in GDepositorymaster.
                if (_Param.tnBeneficiaryTransfer == 1)
                {
                    // tnAutoAllocateqty 0 gives 200 and PARTNER_CUST_CUST, 1 gives 500 and
                    // PARTNER_CUST_MARG, any other value 1000 and PARTNER_CUST_ACDR; a value of 2
                    // falls to the third choice.
                    lcSQLQuery = @"INSERT INTO GDepositorymaster (CCLIENTCODE, NPK, CCUSTODIAN) SELECT CCUSTID "
                        + (_Param.tnAutoAllocateqty == 0 ? " ,200 AS PK,'PARTNER_CUST_CUST'  "
                            : _Param.tnAutoAllocateqty == 1 ? " ,500 AS PK,'PARTNER_CUST_MARG'  "
                            : " ,1000 AS PK,'PARTNER_CUST_ACDR'  ") + @" FROM ";
                    lcSQLQuery += @" Customerlogin WHERE cfirmid = :pcfirmid AND ccustid = :pcclientcode ";
                }
                else
                {
                    lcSQLQuery = @"INSERT INTO GDepositorymaster (CCLIENTCODE, NPK, CCUSTODIAN) SELECT CCUSTID "
                        + (_Param.tnAutoAllocateqty == 0 ? " ,200 AS PK,'PARTNER_CUST_CUST'  "
                            : _Param.tnAutoAllocateqty == 1 ? " ,500 AS PK,'PARTNER_CUST_MARG'  "
                            : " ,1000 AS PK,'PARTNER_CUST_ACDR'  ") + @" FROM ";
                    lcSQLQuery += @" Customerlogin WHERE cfirmid = :pcfirmid AND ccustid = :pcclientcode ";
                    lcSQLQuery += @" AND ccustid IN (SELECT ccode FROM TABLE(c_nd_values_table(:pcfirmid))) ";
                    lcSQLQuery += @" AND ccustid NOT IN (SELECT CCLIENTCODE FROM GDepositorymaster) ";
                }

                trancmd.CommandText = lcSQLQuery;
                // A client code that Customerlogin lacks inserts nothing and raises no error,
                // because its SELECT returns no row.
                trancmd.ArrayBindCount = Convert.ToInt32((from Code in _List select Code.CCLIENTCODE).ToArray().Count());
                OracleParameter pcclientcode = new OracleParameter("pcclientcode", OracleDbType.Char, 10, ParameterDirection.Input);
                pcclientcode.Value = (from Code in _List select Code.CCLIENTCODE).ToArray();
                trancmd.Parameters.Add(pcclientcode);
                OracleParameter pcfirmid = new OracleParameter("pcfirmid", OracleDbType.Varchar2, ParameterDirection.Input);
                pcfirmid.Value = Enumerable.Repeat(CurrUserObj.FirmNumber, trancmd.ArrayBindCount).ToArray();
                trancmd.Parameters.Add(pcfirmid);
                int r = trancmd.ExecuteNonQuery();

                transaction.Commit();
                trancmd.Dispose();
                trancmd = null;
                transaction = null;
                result = "Updated Succesfuly";
            }

            catch (Exception ex)
            {
                transaction.Rollback();
                result = "Update Failed. " + ex.Message + lcSQLQuery;
                // Appends the message and the SQL text to All_Text_file.txt under the download
                // path before rethrowing; the bound client codes are not written.
                System.IO.File.AppendAllText(bllBase.getDownloadPath()+@"\All_Text_file.txt", ex.Message + lcSQLQuery + Environment.NewLine);
                if (ex.Message.StartsWith("ORA-00001: unique constraint"))
                {
                    throw new Exception("Duplicate Entry");
                }
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(dp);
            }
            return result;
        }
        #endregion Fundssecurities

        #region Subscription charges
        /// <summary>
        /// Logs, then calls the cash journal helper with the transaction date, dp and a fixed 0 as
        /// its third argument.
        /// </summary>
        public DataTable Subscriptionchargesstatus(DateTime tdTransactiondate)
        {
            try
            {
                dalLDClassLibrary objLdClassLibrary = new dalLDClassLibrary(CurrUserObj);
                objLdClassLibrary.OptionHistory("206.025.110", "Subscription charges Verification", 2591, "INSERT", "", "", 0, true);
                DataTable Subscriptionchargesstatus = null;
                cashandjournal.cashjournal subscriptioncharges = new cashandjournal.cashjournal();
                Subscriptionchargesstatus = subscriptioncharges.Subscriptionchargesstatus(tdTransactiondate, dp, 0);
                mcErrormessage = dp.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormessage))
                {
                    throw new Exception(mcErrormessage);
                }

                return Subscriptionchargesstatus;
            }
            finally
            {
                DBConnection.Kill(dp);
            }
        }
        #endregion

    }
}
