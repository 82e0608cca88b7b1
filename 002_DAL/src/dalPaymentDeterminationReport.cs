/*
 * A partial definition of dalPaymentDeterminationReport, built on DalDispose, that runs
 * payment-determination steps against its own session object, oclasslibrary. The constructor
 * connects that object for the given user. Paytoreleasenormal and Paytoreleasesave forward their
 * arguments to riskinfo, check the object's error text and record option history, and the report
 * is also saved as XML. lastchequeno asks the funds component for a cheque number. Every public
 * method passes oclasslibrary to DBConnection.Kill when done, and the two methods that create
 * external helper objects dispose of them in their finally blocks.
 */
using System;
using System.Data;
using Model;
using Ldcommon;


namespace DAL
{
    public partial class dalPaymentDeterminationReport: DalDispose
    {
        
        /// <summary>
        /// Receives the session object's error text after each external call; a non-empty value is
        /// raised as an exception.
        /// </summary>
        private string gcErrormessage = null;
        /// <summary>
        /// Session object connected in the constructor and shared by every call; external
        /// components report failures through its gcErrormessage.
        /// </summary>
        private ldclasslibrary oclasslibrary = null;
        /// <summary>
        /// The user whose session is opened, reused for option history and for reconnecting in the
        /// filtered save.
        /// </summary>
        private modUser LoggedInUser = null;

        public dalPaymentDeterminationReport(modUser currUser)
        {
            //Initiate connectivity
            oclasslibrary = new ldclasslibrary();
            LoggedInUser = currUser;
            // Only the side effect on oclasslibrary matters here; the returned string is not
            // checked.
            string errormessage = DBConnection.Initconnection(currUser, oclasslibrary);
        }

        /// <summary>
        /// Forwards every option to riskinfo.Paytoreleasenormal, with oclasslibrary as the error
        /// channel and two fresh library objects as helpers. It then logs the run under option code
        /// 1505 and writes the result, with its schema, to a new GUID-named XML file before
        /// returning it.
        /// </summary>
        public DataSet Paytoreleasenormal(
			string tcBackend, 
			int tnDatasessionid, 
			string tcDbfalias, 
			double tnHaircut,
			DateTime tdStartdate,
			double tnlosspercentage,
			double tnProfitpercentage,
			int tnExcludevb,
			int tnAngleselection,
			DateTime tdCashpayindate, 
			DateTime tdFopayindate, 
			string tcMainstring,
			string tcSubstring, 
			bool tlCategoryclient,
			int tnIgnorespan,
			int tnClearbalance,
			double tnOssalesper,
			int tnClearStocks,
			string tcFirmFilter,
			string tcExchangeFilter,
			string tcDatacriteria,
			string tcFirmnumber,
			int tnBalancemargin,
			int tnProductgroup,
			int tnLoginfirm,
			string tcSeries,
			int tnClitypeusd,
			int tnProdtypeusd,
			int tnBdrcodeusd,
			int tnClicatusd,
			int tnChargeInterest,
			int tnCreditInterest,
			DateTime tdIntstartdate, 
			DateTime tdIntenddate,
			int tnExcludefo,
			int tnSetoff,
			string tcExchangecode,double tnChargeabove,
			int tnIncludemargin,
			DateTime tdCommoditydate,
			string tcComFirmnumber,
			double tnSchemeper,
			int tnDelayedpaycharges,
			int tnDpcharges,
			DateTime tdDpstartdate,
			DateTime tdDpenddate,
			double tnBentopoolcharge,
			double tnIntercharge,
			double tnOffmarket,
			DateTime tdMarketdate,
			int tnInpercentage,
			int tnBothside,
			int tnPerscriponlyonce,
			string tcDematfilter,
			int tnIgnoremaxlogic, 
			int tnRtgsgeneratechequeno,
			string tcRtgsseries,
			string tcBankvouchxmlfile,
			int tnExcludepoa,
			string tcPaytrfxmlfile,string tcPayxmlfile,
			int tnOnlyIntraday,
			int tnSpanchargecode,
			int tnFuturereceipt,
			int tnExcludeSuspendedscrip,
            DateTime tdSpandate,
			int tnIgnorePoabenefitflag,
			int tnTransfermodeclearance,
			int tnIgnoreAdhoc, 
			int tnIgnorecusaaccount, 
			int tnage,
			int tnIgnoreNriclient,
			int tnIgnorePOAValuation,
			int tnDeducttodayqty,
			DateTime tdPoadate,
			int tnIgnoreCashVarmargin,
			int tnIgnoreFundedstocks,
			int tnExcludeSebimtfledgerbalance,
            int tnFastmethod,int tnIntradaymargin,
            int tnMembernetMargin,int tninterestnetmethod,
			int tnInterest5050mtf
        )
        {
            // Created outside the try so the finally block can dispose of all four whether the
            // call succeeds or fails.
            DataSet odset = null;
            dalvezo.rel oclass = new dalvezo.rel();
            riskdetails.riskinfo orisk = new riskdetails.riskinfo();
            Ldcommon.ldclasslibrary oAlderia = new Ldcommon.ldclasslibrary();
            Ldcommon.ldclasslibrary oldmaster = new Ldcommon.ldclasslibrary();

            try
            {
                DataSet odsetreport = new DataSet();
				// The caller's exchange filter is always replaced with an empty string before
				// forwarding.
				tcExchangeFilter = "";
                odset = orisk.Paytoreleasenormal(tcBackend,
                tnDatasessionid,
                tcDbfalias,
                tnHaircut,
                tdStartdate,
                tnlosspercentage,
                tnProfitpercentage,
                tnExcludevb,
                tnAngleselection,
                tdCashpayindate,
                tdFopayindate,
                tcMainstring,
                tcSubstring,
                tlCategoryclient,
                tnIgnorespan,
                tnClearbalance,
                tnOssalesper,
                tnClearStocks,
                tcFirmFilter,
                tcExchangeFilter,
                tcDatacriteria,
                tcFirmnumber,
                tnBalancemargin,
                tnProductgroup,
                oclasslibrary,
                tnLoginfirm,
                tcSeries,
                tnClitypeusd,
                tnProdtypeusd,
                tnBdrcodeusd,
                tnClicatusd,
                tnChargeInterest,
                tnCreditInterest,
                tdIntstartdate,
                tdIntenddate,
                tnExcludefo,
                tnSetoff,
                tcExchangecode,
                tnChargeabove,
                tnIncludemargin,
                tdCommoditydate,
                tcComFirmnumber,
                tnSchemeper,
                tnDelayedpaycharges,
                tnDpcharges,
                tdDpstartdate,
                tdDpenddate,
                tnBentopoolcharge,
                tnIntercharge,
                tnOffmarket,
                tdMarketdate,
                tnInpercentage,
                tnBothside,
                tnPerscriponlyonce,
                tcDematfilter,
                tnIgnoremaxlogic,
                tnRtgsgeneratechequeno,
                tcBankvouchxmlfile,
                tcRtgsseries,
                tnExcludepoa,
                oAlderia,
                oldmaster,
                tcPayxmlfile,
                tcPaytrfxmlfile,
                tnOnlyIntraday,
                tnSpanchargecode,
                tnFuturereceipt,
                tnExcludeSuspendedscrip,
                tdSpandate,tnIgnorePoabenefitflag,
                tnTransfermodeclearance,
                tnIgnoreAdhoc, 
                tnIgnorecusaaccount, 
                tnage,
                tnIgnoreNriclient,
                tnIgnorePOAValuation,
                tnDeducttodayqty,
                tdPoadate,
                tnIgnoreCashVarmargin,
                tnIgnoreFundedstocks,
                tnExcludeSebimtfledgerbalance,
                tnFastmethod,tnIntradaymargin,
                tnMembernetMargin, tninterestnetmethod, tnInterest5050mtf
                );

                // Any error text from the risk call is raised before history is logged or a file
                // is written, so a failed run leaves neither a history entry nor an export.
                gcErrormessage = oclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) { throw new Exception(gcErrormessage); }

                dalLDClassLibrary dobjlocal = new dalLDClassLibrary(LoggedInUser);
                // Written only for a successful report; the start date is given in dd-MMM-yyyy
                // form.
                dobjlocal.OptionHistory("Payment Determination", "Fresh payment report for" + tdStartdate.ToString("dd-MMM-yyyy"), 1505, "vbs", "", "", 0, true, 1);
                
                // Nothing is inserted between the download path and the GUID, so the file lands
                // inside the download folder only when that path ends with a separator.
                string nFilename = string.Format(@"{0}" + Guid.NewGuid().ToString() + ".xml", bllBase.getDownloadPath());

                odset.WriteXml(nFilename, XmlWriteMode.WriteSchema);   
                return odset;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Kill comes first, then each helper is disposed and its reference cleared; this
                // runs on both the normal and the exception path.
                DBConnection.Kill(oclasslibrary);
                orisk.Dispose();
                orisk = null;
                oAlderia.Dispose();
                oAlderia = null;
                oldmaster.Dispose();
                oldmaster = null;
                oclass.Dispose();
                oclass = null;
            }
        }

        /// <summary>
        /// Looks up the last cheque number for an account type, cash/bank code, series and voucher
        /// through the funds component, using oclasslibrary for errors.
        /// </summary>
        public string lastchequeno (string tcAccounttype,string tcCashbankcode,string tcSeriescode, int tnVoucherno)
        {
            try
            {
                fundssecuritiesflush.fundssecurities objfundsflush = new fundssecuritiesflush.fundssecurities();
                string chequeno = string.Empty;
                chequeno = objfundsflush.lastchequeno(tcAccounttype, tcCashbankcode, tcSeriescode, tnVoucherno, oclasslibrary);
                gcErrormessage = oclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                // A blank answer and the two-character text '' both become an empty string, so
                // callers need only test for empty.
                if (string.IsNullOrWhiteSpace(chequeno) || chequeno == "''") chequeno = "";
                return chequeno;
            }
            finally
            {
                DBConnection.Kill(oclasslibrary);
            }            
        }

        /// <summary>
        /// Saves the release through riskinfo.Paytoreleasesave, which sets tcPaymentexportfile,
        /// then logs history. With tbFiltered set, it reconnects and runs UpdatePayPending on the
        /// pending file, and that result becomes the return value.
        /// </summary>
        public bool Paytoreleasesave(
            string tcPayxmlfile,string tcPayformulaxmlfile, 
            string tcPaytrfxmlfile, string tcFilepath, 
            string tcExchangecode, 
            DateTime tdVoucherdate, 
            string tcNarrationline1, 
            string tcNarrationline2, 
            string tcNarrationline3, 
            string tcNarrationline4,out string tcPaymentexportfile,
            int tnRtgsgeneratechequeno,int tnUseCommonsequence,int tnPurpose, 
            bool tbFiltered, string tcPaypendingfile)
        {
            // Created before the try so the finally block can dispose of it on every path.
            riskdetails.riskinfo orisk = new riskdetails.riskinfo();

            try
            {
                bool isSaved = false;
                
                // Records today's date and the voucher date, raw and as dd/MM/yyyy, in the error
                // log ahead of the save.
                oclasslibrary.WriteToErrorLog("Voucher Date", DateTime.Today.ToString(), tdVoucherdate.ToString(), DateTime.Today.ToString("dd/MM/yyyy"), tdVoucherdate.ToString("dd/MM/yyyy"), "");
                
                isSaved = orisk.Paytoreleasesave(
                            tcPaytrfxmlfile,new Ldcommon.ldclasslibrary(),new Ldcommon.ldclasslibrary(), oclasslibrary, 
                            tcPayformulaxmlfile,tcPayxmlfile,tcFilepath, tcExchangecode,
                            tdVoucherdate, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4,
                            out tcPaymentexportfile,tnRtgsgeneratechequeno,tnUseCommonsequence,tnPurpose);
                

                // Checked before history and the filtered step, so a failed save stops here with
                // an exception.
                gcErrormessage = oclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) { throw new Exception(gcErrormessage); }

                dalLDClassLibrary dobjlocal = new dalLDClassLibrary(LoggedInUser);
                dobjlocal.OptionHistory("Payment Determination", "Save Option of Voucher Date" + tdVoucherdate.ToString("dd/MM/yyyy"), 1505, "vbs", "", "", 0, true, 1);

                if (tbFiltered)
                {
                    // Opens the session again for the same user before the pending-payment update;
                    // the returned string is not checked.
                    string errormessage = DBConnection.Initconnection(LoggedInUser, oclasslibrary);
                    isSaved = orisk.UpdatePayPending(oclasslibrary, tcPaypendingfile);
                    gcErrormessage = oclasslibrary.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage)) { throw new Exception(gcErrormessage); }
                }

                return isSaved;
            }
            finally
            {
                // Runs on success or failure: hands the session to Kill and disposes of the risk
                // object.
                DBConnection.Kill(oclasslibrary);
                orisk.Dispose();
                orisk = null;
            }
        }
    }
}
