/*
 * Fetches cash-segment report tables from external report libraries and records most requests in
 * the option history. Each public method chooses a library object and overload from OptionType and
 * tnAngleselection, calls it with the shared objLDCommon session, and throws when
 * ErrorHelper.HasError flags objLDCommon.gcErrormessage. A display text and a menu number are then
 * chosen and passed to dalLDClassLibrary.OptionHistory with the first exchange and book-type
 * codes; the bill-summary and portfolio methods record before fetching instead. Every method ends
 * by handing objLDCommon to DBConnection.Kill in a finally block, and the instance fields below
 * carry the chosen texts from selection to recording.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using Sydalia;
using Model;
using globalreports;
namespace DAL
{
    public partial class dalCashSegmentCumulative
    {
        /// <summary>
        /// Database handle resolved for the current user. The report methods here go through the
        /// library session instead.
        /// </summary>
        /// <summary>
        /// Session and error carrier shared with every library call. Libraries report failures
        /// through its gcErrormessage rather than by throwing.
        /// </summary>

        string vcPrimaryText = string.Empty;

        /// <summary>
        /// Menu text passed as the first OptionHistory argument, with vcPrimaryText as the second.
        /// getCashSegmentCumulative and getPortfolioposition write these instance fields, so a
        /// value set by one call stays on the object until another call overwrites it.
        /// getCashSegmentCostBasis and getCashPlusTransaction declare locals of the same names,
        /// which hide the fields and leave them untouched.
        /// </summary>
        string vcSecondaryText = string.Empty;

        /// <summary>
        /// Menu number for OptionHistory. The text chain in getCashSegmentCumulative has no final
        /// else. An angle that matches none of its branches, such as 5, therefore records whatever
        /// this field and the two texts already hold: 0 and empty strings on a new object, or the
        /// previous call's values otherwise.
        /// </summary>
        int vnShowno = 0;
            #region Private Properties
        #endregion

        #region Methods
        /// <summary>
        /// 
        /// </summary>
        /// <param name="tnEntireExchange"></param>
        /// <param name="tcEXchangeCode"></param>
        /// <param name="tnEntirebooktype"></param>
        /// <param name="tcBooktypeCode"></param>
        /// <param name="tnStartsettlement"></param>
        /// <param name="tnEndsettlement"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tnIgnorefirmnumber"></param>
        /// <param name="tnAngleselection"></param>
        /// <param name="tnDatasessionid"></param>
        /// <param name="tcBackend"></param>
        /// <param name="tcMainstring"></param>
        /// <param name="tcSubstring"></param>
        /// <param name="tnIgnoreexchange"></param>
        /// <param name="tchavingfilter"></param>
        /// <param name="tcTransactiontype"></param>
        /// <param name="tlIgnorebroughtforward"></param>
        /// <param name="tcClientfilter"></param>
        /// <param name="tnIgnoreExtra"></param>
        /// <param name="tnMarkethistory"></param>
        /// <param name="tdMarketdate"></param>
        /// <param name="tcFirmFilter"></param>
        /// <param name="tcProductfilter"></param>
        /// <param name="tcScripFilter"></param>
        /// <returns></returns>
        public DataTable getCashSegmentCumulative(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype, Boolean tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, System.DateTime tdMarketdate, string tcFirmFilter, string tcProductfilter, string tcScripFilter, string OptionType, bool chkIncludeCharges, out string tcOutputfile)
        {
            // Create an instance of DataTable
            DataTable DataTable = null;
            // The out parameter is set here and nowhere else in this method, so callers always
            // receive an empty tcOutputfile.
            tcOutputfile = string.Empty;
            //getting Path
            string path = bllBase.getDownloadPath();

            // There is no catch block. Library exceptions and the exception raised from
            // gcErrormessage reach the caller unchanged, and the finally block still ends the
            // session.
            try
            {
                //Creating an instance of globalreports class.
                utinew o_global = new utinew();
                // All three report libraries are created up front, although each call uses exactly
                // one of them. utinew serves the multimarket option, schil serves the two
                // UCASHCUMULATIVEBSENSE options, and globaldetails serves the rest. o_Addon is a
                // second ldclasslibrary that is passed beside objLDCommon to every library call
                // below.
                schil o_schil = new schil();
                globaldetails o_newglobal = new globaldetails();
                Ldcommon.ldclasslibrary o_Addon = new Ldcommon.ldclasslibrary();

                // True only when both the client filter and the scrip filter are null, empty or
                // whitespace. For example, a client filter of "C01" with a blank scrip filter
                // gives false. The flag goes as the last argument to the library call and later
                // chooses between the group and client setting texts.
                bool isGroupByScrip = false;
                if (!string.IsNullOrWhiteSpace(tcClientfilter) || !string.IsNullOrWhiteSpace(tcScripFilter))
                {
                    isGroupByScrip = false;
                }
                else { isGroupByScrip = true; }
                    // Matches OptionType ucoption with angle 1, or UCASHCUMULATIVENSEBSE with one
                    // of the angles 1, 3, 10, 15, 16, 20, 25, 26, 32, 34, 35, 40, 41, 42, 44, 45,
                    // 61, 75, 80 or 90. A UCASHCUMULATIVENSEBSE request with any other angle, such
                    // as 5001, moves on to the OptionType tests below. Apart from the
                    // UCASHCUMULATIVEBSENSECM branch, this is the only branch that reads
                    // chkIncludeCharges.
                    if ((OptionType == CustomResources.ucoption && tnAngleselection == 1) || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 40)
                                  || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 41) || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 15)
                                  || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 1) || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 3)
                                  || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 16) || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 32)
                                  || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 20) || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 10)
                                  || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 80) || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 42)
                                  || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 90) || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 34)
                                  || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 26) || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 25)
                                  || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 44) || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 35)
                                  || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 45) || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 61)
                                  || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 75) || (OptionType == CustomResources.UCASHCUMULATIVENSEBSE && tnAngleselection == 20)
                                   )
                    {
                        // Both overloads take identical argument lists. The _incl overload is
                        // chosen when charges are to be included, and the plain one otherwise.
                        if (!chkIncludeCharges)
                        {
                            DataTable = o_newglobal.globalnetoutstandingposition(
                                                tnEntireExchange, tcEXchangeCode, tnEntirebooktype,
                                                tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate,
                                                tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                                tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter,
                                                tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, objLDCommon, tcProductfilter, tcScripFilter, o_Addon, isGroupByScrip);
                        }
                        else
                        {
                             DataTable = o_newglobal.globalnetoutstandingposition_incl(
                                                tnEntireExchange, tcEXchangeCode, tnEntirebooktype,
                                                tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate,
                                                tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                                tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter,
                                                tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, objLDCommon, tcProductfilter, tcScripFilter, o_Addon, isGroupByScrip);
                        }
                    }
                    else if (OptionType == CustomResources.UCASHCUMULATIVEMULTIMARKET)
                    {
                        // Multimarket requests go to utinew with the same argument list as the
                        // globaldetails call, whatever the angle or chkIncludeCharges.
                        DataTable = o_global.globalnetoutstandingposition(
                            tnEntireExchange, tcEXchangeCode, tnEntirebooktype,
                            tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate,
                            tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                            tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter,
                            tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, objLDCommon, tcProductfilter, tcScripFilter, o_Addon, isGroupByScrip
                            );
                    }
                    else if (OptionType == CustomResources.UCASHCUMULATIVEBSENSE || OptionType == CustomResources.UCASHCUMULATIVEBSENSECM)
                    {
                        // For the CM option the caller's angle is replaced before the call: 200
                        // when charges are included, 2 otherwise. The replaced angle does not
                        // reach the text selection below, because that chain tests the CM option
                        // type before any angle.
                        if (OptionType == CustomResources.UCASHCUMULATIVEBSENSECM)
                        {
                            if (chkIncludeCharges)
                            {
                                tnAngleselection = 200;
                            }
                            else { tnAngleselection = 2; }
                            // ftfrontendportfolio takes a shorter argument list. The client filter
                            // sits where the other overloads take tcMainstring. The main string,
                            // ignore-exchange flag, transaction type and scrip filter are not
                            // passed, and the trailing 0 is fixed.
                            DataTable = o_schil.ftfrontendportfolio(
                                                    tnEntireExchange, tcEXchangeCode, tnEntirebooktype,
                                                    tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate,
                                                    tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                                    tcClientfilter, tcSubstring, tchavingfilter, objLDCommon, tcFirmFilter, o_Addon, tnMarkethistory, tdMarketdate, isGroupByScrip, tcProductfilter, 0);
                        }
                        else
                        {
                            // The non-CM option keeps the caller's angle and passes the full
                            // argument list that the globaldetails overloads use.
                            DataTable = o_schil.Portfoliodetails(
                                                    tnEntireExchange, tcEXchangeCode, tnEntirebooktype,
                                                    tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate,
                                                    tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                                    tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter,
                                                    tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, objLDCommon, tcProductfilter, tcScripFilter, o_Addon, isGroupByScrip
                                                    );
                        }
                        // Runs for both UCASHCUMULATIVEBSENSE options and before the
                        // gcErrormessage check. The XML file is therefore written from whatever
                        // table the library returned, even when the session then reports an error.
                        XmlFileWriter.DataTableToXml(DataTable, "Portfoliodetails.xml", true);
                    }
                    else
                    {
                        // Every other option type uses the globaldetails overload without charges.
                        // This includes ucoption with an angle other than 1.
                        DataTable = o_newglobal.globalnetoutstandingposition(
                                        tnEntireExchange, tcEXchangeCode, tnEntirebooktype,
                                        tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate,
                                        tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                        tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter,
                                        tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, objLDCommon, tcProductfilter, tcScripFilter, o_Addon, isGroupByScrip
                                        );
                    }

                //========Individual Reports Code Ends Here=========
                string vcNEWAErrormessage = objLDCommon.gcErrormessage;
                // The libraries report failure by putting text in gcErrormessage rather than by
                // throwing. This check turns that text into an exception, and the option-history
                // entry below is then skipped.
                if (ErrorHelper.HasError(vcNEWAErrormessage))
                {
                    throw new Exception(vcNEWAErrormessage);
                }
               
                // Suffix used only by the angle 1, -1 and 11 text: the group setting text when
                // results are grouped by scrip, and the client setting text when a client or scrip
                // filter was given.
                string clientselectry = string.Empty;
                if (isGroupByScrip)
                {
                    clientselectry = LDErrorCodes.ldmastersgroupsetting;
                }
                else
                {
                    clientselectry = LDErrorCodes.ldmastersclientsetting;
                }

                // A single else-if chain, so the first match wins. Testing the CM option first
                // keeps its replaced angle of 2 or 200 out of the angle tests. Some angles share a
                // text but not a menu: 61 and 75 both use the closing net balance text, and record
                // 383 and 999.
                if (OptionType == CustomResources.UCASHCUMULATIVEBSENSECM)
                {
                    vcPrimaryText = LDResources.UOLDCASHALLROWITION.ToString();
                    vcSecondaryText = LDResources.uoldcashallexport.ToString();
                    vnShowno = 2879;
                }
                else if(tnAngleselection == 15)
                {
                    vcPrimaryText = LDResources.UOLDCASHALLFIRM;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 237;
                }
                else if (tnAngleselection == 61)
                {
                    vcPrimaryText = LDResources.UOLDCASHSEGMENTCLOSINGNETBAL;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 383;
                }
                else if (tnAngleselection == 5015)
                {
                    vcPrimaryText = LDResources.UOLDCASHSEGMENTSETTLEMENTWISE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 2465;
                }
                else if (tnAngleselection == 16)
                {
                    vcPrimaryText = LDResources.uoldjobbingdetailed;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 283;
                }
                else if (tnAngleselection == 1 || tnAngleselection == -1 || tnAngleselection == 11)
                {
                    // Example: with no client or scrip filter, the recorded text is
                    // unetoutclientrecord followed by the group setting text, under menu 235.
                    vcPrimaryText = LDResources.unetoutclientrecord + clientselectry;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 235;
                }
                else if (tnAngleselection == 5001)
                {
                    vcPrimaryText = LDResources.UOLDCASHSEGSETTDARWISE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 2463;
                }
                else if (tnAngleselection == 3)
                {

                    vcPrimaryText = LDResources.UOLDCASHNSEBSEMARKETWISE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 281;
                }
                else if (tnAngleselection == 32 || tnAngleselection == -32 || tnAngleselection == 82 || tnAngleselection == -82)
                {

                    vcPrimaryText = LDResources.UOLDCASHNSEBSESETTDARWISE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 239;
                }
                else if (tnAngleselection == 42 || tnAngleselection == -42 || tnAngleselection == 20 || tnAngleselection == -20 || tnAngleselection == 43 || tnAngleselection == 21)
                {

                    vcPrimaryText = LDResources.CASH_REPORT_OPENING_CLOSING;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 423;
                }
                else if (tnAngleselection == 5032 || tnAngleselection == 5020)
                {

                    vcPrimaryText = LDResources.CASH_REPORT_OPENING_CLOSING_SE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    // Both opening-closing angles share one text but record different menus: 5032
                    // gives 2467 and 5020 gives 183.
                    vnShowno = (tnAngleselection == 5032) ? 2467 : 183;
                }
                else if (tnAngleselection == 10 || tnAngleselection == 80)
                {

                    vcPrimaryText = LDResources.UOLDCASHMARKETSEGMENT;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 285;
                }
                else if (tnAngleselection == 4)
                {

                    vcPrimaryText = LDResources.UOLDDERSERIESPOS;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 431;
                }
                else if (tnAngleselection == 34)
                {

                    vcPrimaryText = LDResources.UOLDCASHSEGMENTMARKETWISE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 424;
                }
                else if (tnAngleselection == 26)
                {

                    vcPrimaryText = LDResources.UOLDCASHCOUNTINGNSE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 425;
                }
                else if (tnAngleselection == 25)
                {

                    vcPrimaryText = LDResources.UOLDCASHCOUNTINGBSE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 426;
                }
                else if (tnAngleselection == 44)
                {

                    vcPrimaryText = LDResources.UOLDOPENINGCOUNTINGNSE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 427;
                }
                else if (tnAngleselection == 35)
                {

                    vcPrimaryText = LDResources.UOLDCASHCancelled;                   
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 428;
                }
                else if (tnAngleselection == 45)
                {

                    vcPrimaryText = LDResources.UOLDOPENINGCOUNTINGBSE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 429;
                }
                else if (tnAngleselection == 75)
                {
                    vcPrimaryText = LDResources.UOLDCASHSEGMENTCLOSINGNETBAL;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 999;
                }

                else if (tnAngleselection == 90)
                {
                    vcPrimaryText = LDResources.UOLD_MARCH;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 385;
                }
                else if (tnAngleselection == 40)
                {
                    vcPrimaryText = LDResources.UOLDSNEBRONATE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 1575;
                }
                else if (tnAngleselection == 41)
                {
                    vcPrimaryText = LDResources.UOLDSNEBTO;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 1577;
                }

                // Only the first comma-separated exchange code is recorded. "X1,X2" becomes "X1",
                // an empty string stays empty, and a null code leaves ActiveScreen empty.
                string ActiveScreen = string.Empty;
                string[] tempExchangecode = null;
                if (tcEXchangeCode != null)
                {
                    tempExchangecode = tcEXchangeCode.Split(',');
                    ActiveScreen = tempExchangecode[0];
                }

                string tempBooktypecode = string.Empty;
                string[] tempArrayBooktypecode;

                // The book type code is reduced the same way; only its first entry reaches the
                // history.
                if (tcBooktypeCode != null)
                {
                    tempArrayBooktypecode = tcBooktypeCode.Split(',');
                    tempBooktypecode = tempArrayBooktypecode[0];
                }
                // A separate history object is built from the current user. The empty path, the 0
                // and the true are fixed arguments.
                dalLDClassLibrary oLDClassLibrary = new dalLDClassLibrary(_CurrentUser);
                oLDClassLibrary.OptionHistory(vcSecondaryText, vcPrimaryText, vnShowno, String.Empty, ActiveScreen, tempBooktypecode, 0, true);
                // Appends a log line made of the chosen text, a "=====" marker and the angle, for
                // example the text followed by "=====15".
                bllBase.FileWrite("c:/tlog/testtt.txt", vcPrimaryText + "=====" + tnAngleselection);
                
                //=================Code Main Ends Here===============
                return DataTable;

            }
            finally
            {
                // Runs on success and on failure alike, so the session set up in the constructor
                // is ended after every call to this method.
                DBConnection.Kill(objLDCommon);
            }


        }


        /// <summary>
        /// Get Cash Segment Cost Basis Net out report
        /// </summary>
        /// <param name="tnEntireExchange"></param>
        /// <param name="tcEXchangeCode"></param>
        /// <param name="tnEntirebooktype"></param>
        /// <param name="tcBooktypeCode"></param>
        /// <param name="tnStartsettlement"></param>
        /// <param name="tnEndsettlement"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tnIgnorefirmnumber"></param>
        /// <param name="tnAngleselection"></param>
        /// <param name="tnDatasessionid"></param>
        /// <param name="tcBackend"></param>
        /// <param name="tcClientfilter"></param>
        /// <param name="tcSubstring"></param>
        /// <param name="tchavingfilter"></param>
        /// <param name="tcFirmFilter"></param>
        /// <param name="tnMarkethistory"></param>
        /// <param name="tdMarketdate"></param>
        /// <param name="tcProductfilter"></param>
        /// <param name="tnShowpendingtrades"></param>
        /// <returns></returns>

        #region cost basis NetOut
        public DataTable getCashSegmentCostBasis(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring, string tchavingfilter, string tcFirmFilter, int tnMarkethistory, System.DateTime tdMarketdate, string tcProductfilter, int tnShowpendingtrades = 0)
        {
            // Create an instance of DataTable
            DataTable DataTable = null;

            try
            {
                //Creating an instance of globalreports class.
                globaldetails o_globaldetails = new globaldetails();
                // IsSpecificScrip is fixed at false, so this method never asks the library for
                // scrip-specific results. o_AldeRia is the extra library object that the call
                // takes beside the session.
                Ldcommon.ldclasslibrary o_AldeRia = new Ldcommon.ldclasslibrary();
                Boolean IsSpecificScrip = false;

                //=================Code Main Starts Here===============
                DataTable = o_globaldetails.geteachtranprofitloss(
                    tnEntireExchange, tcEXchangeCode, tnEntirebooktype,
                    tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate,
                    tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                    tcClientfilter, tcSubstring, tchavingfilter, objLDCommon, tcFirmFilter, o_AldeRia, tnMarkethistory, tdMarketdate, IsSpecificScrip, tcProductfilter, tnShowpendingtrades);

                // Every argument of the library call is appended, pipe-separated, to a fixed log
                // file after the fetch and before the error check.
                string vcLogFile = "c:/tlog/costbasis.txt";
                // Holds twenty-one placeholders, one for each value in the string.Format call
                // below and in the same order. A placeholder without a matching value makes
                // string.Format throw a FormatException. A value without a placeholder is silently
                // left out.
                string vcLogFormat = "{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}|{12}|{13}|{14}|{15}|{16}|{17}|{18}|{19}|{20}";
                bllBase.FileWrite(vcLogFile, string.Format(vcLogFormat,
                    tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement,
                    tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                    tcClientfilter, tcSubstring, tchavingfilter, tcFirmFilter, tnMarkethistory, tdMarketdate,
                    IsSpecificScrip, tcProductfilter, tnShowpendingtrades));

                var vcNEWAErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(vcNEWAErrormessage))
                {
                    throw new Exception(vcNEWAErrormessage);
                }

                // These locals hide the fields of the same names, so the texts chosen here never
                // change the instance state.
                string vcPrimaryText = string.Empty;
                string vcSecondaryText = string.Empty;
                int vnShowno = 0;

                // These are independent if statements, not an else-if chain, so a later match
                // overrides an earlier one. Angle 40 first gets the segment-firm text with menu
                // 1338, then the excess-delivery text with menu 40000; angle 41 keeps 1338. An
                // angle that matches none, such as 7, is recorded with empty texts and menu 0.
                if (tnAngleselection == 2 || tnAngleselection == 200 || tnAngleselection == 92 || tnAngleselection == 93)
                {
                    vcPrimaryText = LDResources.UOLDSTAMPDUTYCLIENTWISE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 1315;
                }
                if (tnAngleselection == 9 || tnAngleselection == 900 || tnAngleselection == 95 || tnAngleselection == 950)
                {
                    vcPrimaryText = LDResources.UOLDNETOUTGROUPWISE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 1535;
                }
                if (tnAngleselection == 91 || tnAngleselection == 910)
                {
                    vcPrimaryText = LDResources.UOLDNETOUTCLIENTWISE;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 9999;
                }
                if (tnAngleselection == 4 || tnAngleselection == 40 || tnAngleselection == 400 || tnAngleselection == 41)
                {
                    vcPrimaryText = LDResources.UOLDSEGMENTFIRM;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 1338;
                }
                // Angles 1, 100, 6 and 600 get the cumulative trade-detail text and menu 1334.
                // Angles 3 and 300 get the inside-cumulative text and menu 1336. Both groups share
                // the generic export text.
                if (tnAngleselection == 1 || tnAngleselection == 3 || tnAngleselection == 100 || tnAngleselection == 300 || tnAngleselection == 6 || tnAngleselection == 600)
                {
                    if (tnAngleselection == 1 || tnAngleselection == 100 || tnAngleselection == 6 || tnAngleselection == 600)
                    {
                        vcPrimaryText = LDResources.UOLDTRDDETAILCUM;
                        vnShowno = 1334;
                    }
                    else if (tnAngleselection == 3 || tnAngleselection == 300)
                    {
                        vcPrimaryText = LDResources.UOLDTRDDETAILINSIDECUM;
                        vnShowno = 1336;
                    }
                    vcSecondaryText = LDResources.uoldcashallexport;

                }
                if (tnAngleselection == 40 || tnAngleselection == 4000)
                {
                    vcPrimaryText = LDResources.UOLDEXCESSDEL;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 40000;
                }
                if (tnAngleselection == 5 || tnAngleselection == 500 || tnAngleselection == 97 || tnAngleselection == 98)
                {
                    vcPrimaryText = LDResources.UOLDCASHCOSTCLIENTMARKET;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 50000;
                }
                // Angle 1001 is the only case whose secondary text is the trade-detail text
                // instead of the generic export text.
                if (tnAngleselection == 1001)
                {
                    vcPrimaryText = LDResources.UOLDCASHTRDDETAIL;
                    vcSecondaryText = LDResources.uoldcashtrddetail;
                    vnShowno = 99999;
                }

                // Angle 1002 records no history at all. Every other angle is recorded, whether or
                // not it matched a text above.
                if (tnAngleselection != 1002)
                {
                    string tempExchangecode = string.Empty;
                    string[] tempArrayExchangecode;

                    if (tcEXchangeCode != null)
                    {
                        tempArrayExchangecode = tcEXchangeCode.Split(',');
                        tempExchangecode = tempArrayExchangecode[0];
                    }

                    string tempBooktypecode = string.Empty;
                    string[] tempArrayBooktypecode;

                    if (tcBooktypeCode != null)
                    {
                        tempArrayBooktypecode = tcBooktypeCode.Split(',');
                        tempBooktypecode = tempArrayBooktypecode[0];
                    }
                    dalLDClassLibrary oLDClassLibrary = new dalLDClassLibrary(_CurrentUser);
                    oLDClassLibrary.OptionHistory(vcSecondaryText, vcPrimaryText, vnShowno, String.Empty, tempExchangecode, tempBooktypecode, 0, true);


                }
                //=================Code Main Ends Here===============
                return DataTable;
            }
            finally
            {
                // Ends the session whether the fetch, the logging or the history call succeeded or
                // threw.
                DBConnection.Kill(objLDCommon);
            }
        }
        #endregion

        #region Cash+Fo Transaction Report
        /// <summary>
        /// Retrieve Cash+Fo Transaction Report
        /// </summary>
        /// <param name="tnEntireExchange"></param>
        /// <param name="tcEXchangeCode"></param>
        /// <param name="tnEntirebooktype"></param>
        /// <param name="tcBooktypeCode"></param>
        /// <param name="tnStartsettlement"></param>
        /// <param name="tnEndsettlement"></param>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tnIgnorefirmnumber"></param>
        /// <param name="tnAngleselection"></param>
        /// <param name="tnDatasessionid"></param>
        /// <param name="tcBackend"></param>
        /// <param name="tcMainstring"></param>
        /// <param name="tcSubstring"></param>
        /// <param name="tnIgnoreexchange"></param>
        /// <param name="tchavingfilter"></param>
        /// <param name="tcCashTransactiontype"></param>
        /// <param name="tcFoTransactiontype"></param>
        /// <param name="tlIgnorebroughtforward"></param>
        /// <param name="tcClientfilter"></param>
        /// <param name="tcFirmFilter"></param>
        /// <param name="tcProductfilter"></param>
        /// <param name="tcScripFilter"></param>
        /// <returns>Cahs+Fo Transaction Report</returns>
        public DataTable getCashPlusTransaction(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, Boolean tlIgnorebroughtforward, string tcClientfilter, string tcFirmFilter, string tcProductfilter, string tcScripFilter, string OptionType)
        {
            DataTable returnvalue = null;
            try
            {
                //Creating an instance of globalreports class.
                globaldetails o_global = new globaldetails();
                Ldcommon.ldclasslibrary oLdAdd = new Ldcommon.ldclasslibrary();
                // The last library argument is fixed at false for this report.
                Boolean CashTransactionType = false;

                returnvalue = o_global.globalcashplusfotransaction(
                        tnEntireExchange,
                        tcEXchangeCode,
                        tnEntirebooktype,
                        tcBooktypeCode,
                        tnStartsettlement,
                        tnEndsettlement,
                        tdStartdate,
                        tdEnddate,
                        tnIgnorefirmnumber,
                        tnAngleselection,
                        tnDatasessionid,
                        tcBackend,
                        tcMainstring,
                        tcSubstring,
                        tnIgnoreexchange,
                        tchavingfilter,
                        tcCashTransactiontype,
                        tcFoTransactiontype,
                        tlIgnorebroughtforward,
                        tcClientfilter,
                        tcFirmFilter,
                        objLDCommon,
                        tcProductfilter, tcScripFilter, oLdAdd, CashTransactionType
                        );
                // A session error stops the method here, before any history entry is written.
                var vcNEWAErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(vcNEWAErrormessage))
                {
                    throw new Exception(vcNEWAErrormessage);
                }

                string vcPrimaryText = string.Empty;
                string vcSecondaryText = string.Empty;
                int vnShowno = 0;

                // An else-if chain on the angle. Angles 1, 5 and 11 under uocashplusfotxn get a
                // fixed consolidated text and menu 2392. For any other option type they get the
                // all-records text with the start and end dates in NewAFormats.DDMMMYYYY form
                // inside parentheses, and menu 229.
                if (tnAngleselection == 1 || tnAngleselection == 5 || tnAngleselection == 11)
                {
                    if (OptionType == CustomResources.uocashplusfotxn)
                    {
                        vcPrimaryText = "Cash+Fo Transaction - Consolidated";
                        vcSecondaryText = "Cash+Fo Transaction - Consolidated";
                        vnShowno = 2392;
                    }
                    else
                    {
                        vcPrimaryText = LDResources.uotransactionallrecord + " (" + tdStartdate.ToString(NewAFormats.DDMMMYYYY) + " AND " + tdEnddate.ToString(NewAFormats.DDMMMYYYY) + ")";
                        vcSecondaryText = LDResources.uoldcashallexport;
                        vnShowno = 229;
                    }
                }
                else if (tnAngleselection == 6)
                {
                    vcPrimaryText = LDResources.UOLD_ALL_SCRIPS_BUY_SALE_POS;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 183;
                }
                else if (tnAngleselection == 2)
                {
                    vcPrimaryText = LDResources.UOLD_SHOW_NET_AFTER_SETT_BAL;
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 184;
                }
                else if (tnAngleselection == 3)
                {
                    // Angle 3 records menu 302 with a literal cumulative text for uoJobbing, and
                    // menu 276 with the jobbing-consolidated text for every other option type.
                    if (OptionType == CustomResources.uoJobbing)
                    {
                        vcPrimaryText = "Cash+Fo Transaction - Cumulative";
                        vcSecondaryText = "Cash+Fo Transaction - Cumulative";
                        vnShowno = 302;
                    }
                    else
                    {
                        vcPrimaryText = CustomResources.UOLD_JOBBING_CONSOLIDATED;
                        vcSecondaryText = LDResources.uoldcashallexport;
                        vnShowno = 276;
                    }
                }
                else if (tnAngleselection == 4)
                {
                    // Angles outside 1, 2, 3, 4, 5, 6 and 11 match nothing in this chain and are
                    // recorded with empty texts and menu 0.
                    vcPrimaryText = "Zero Trade Slip Report";
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 431;
                }

                // Only the first comma-separated exchange and book-type codes are recorded; a null
                // code leaves its value empty.
                string ActiveScreen = string.Empty;

                string[] tempExchangecode = null;
                if (tcEXchangeCode != null)
                {
                    tempExchangecode = tcEXchangeCode.Split(',');
                    ActiveScreen = tempExchangecode[0];
                }

                string tempBooktypecode = string.Empty;
                string[] tempArrayBooktypecode;

                if (tcBooktypeCode != null)
                {
                    tempArrayBooktypecode = tcBooktypeCode.Split(',');
                    tempBooktypecode = tempArrayBooktypecode[0];
                }
                dalLDClassLibrary oLDClassLibrary = new dalLDClassLibrary(_CurrentUser);
                // History is written only after a successful fetch; the 0 and true are fixed
                // arguments.
                oLDClassLibrary.OptionHistory(vcSecondaryText, vcPrimaryText, vnShowno, String.Empty, ActiveScreen, tempBooktypecode, 0, true);

                return returnvalue;
            }
            finally
            {
                // Ends the session on both success and failure.
                DBConnection.Kill(objLDCommon);
            }
        }
        #endregion

        #region Get Client List
        #endregion

        #region Get Jobbing Delivery (Actual PL)
        #endregion

        #region Get Bill Summary
        /// <summary>
        /// Bill summary. The finally block ends the constructor's session after this call.
        /// Option history is recorded before the fetch.
        /// </summary>
        public DataTable getBillsummaryInformation(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, string MainString, DateTime tdStartDate , DateTime tdEndDate, string OptionType)
        {
            // The try opens before the history entry, so the session is ended even when recording
            // fails.
            try
            {
            // A blank MainString records the generic norms entry under menu 181, whatever
            // OptionType is. The fetch below still takes its angle from OptionType, so a blank
            // MainString with uocashbill records 181 but fetches with angle 12.
            if (string.IsNullOrWhiteSpace(MainString))
            {
                // Only the first element of this array is read, as the menu number.
                int[] NEWA = { 181, 0, 0, 0, 0 };
                String NEWAProgram_activity_name = LDResources.ulibnorms;
                dalLDClassLibrary oLDClassLibrary = new dalLDClassLibrary(_CurrentUser);
                oLDClassLibrary.OptionHistory(CommonConstants.USYSTEM_GENERIC, NEWAProgram_activity_name, NEWA[0], LDErrorCodes.NoPath, String.Empty, String.Empty, 0, true);
            }
            else
            {
                if (OptionType == CustomResources.uocashbill)
                {
                    dalLDClassLibrary oLDClassLibrary = new dalLDClassLibrary(_CurrentUser);
                    String NEWAProgram_activity_name = LDResources.UOLDCASHSEGMENTBILLSUMMANDEXPDATE;
                    // For cash bills, the bill-summary text goes in the first argument and a
                    // "Between ... And ...)" date range in the second, under menu 513. The
                    // cash-plus-FO branch below uses the same layout with the generic export text
                    // and menu 245.
                    oLDClassLibrary.OptionHistory(NEWAProgram_activity_name, "Between" + tdStartDate.ToString(NewAFormats.DDMMMYYYY) + " And " + tdEndDate.ToString(NewAFormats.DDMMMYYYY) + ")", 513, LDErrorCodes.NoPath, String.Empty, String.Empty, 0, true);
                }
                else if (OptionType == CustomResources.ucashplusfobill)
                {
                    dalLDClassLibrary oLDClassLibrary = new dalLDClassLibrary(_CurrentUser);
                    String NEWAProgram_activity_name = LDResources.uoldcashallexport;
                    oLDClassLibrary.OptionHistory(NEWAProgram_activity_name, "Between" + tdStartDate.ToString(NewAFormats.DDMMMYYYY) + " And " + tdEndDate.ToString(NewAFormats.DDMMMYYYY) + ")", 245, LDErrorCodes.NoPath, String.Empty, String.Empty, 0, true);
                }
                else
                {
                    // Any other non-blank option type records the cash-segment bill summary under
                    // menu 226.
                    int[] NEWA = { 226, 0, 0, 0, 0 };
                    String NEWAProgram_activity_name = LDResources.UOLDCASHSEGMENTBILLSUMM;
                    dalLDClassLibrary oLDClassLibrary = new dalLDClassLibrary(_CurrentUser);
                    oLDClassLibrary.OptionHistory(CommonConstants.USYSTEM_GENERIC, NEWAProgram_activity_name, NEWA[0], LDErrorCodes.NoPath, String.Empty, String.Empty, 0, true);
                }
            }

            Ldcommon.ldclasslibrary AldeRia = new Ldcommon.ldclasslibrary();
            DataTable _DTResult = new DataTable();
            int angleSelection = 0;

            // Angle 12 for cash bills or a blank option type, 4 otherwise. For example,
            // ucashplusfobill fetches with angle 4.
            if (OptionType == CustomResources.uocashbill || string.IsNullOrWhiteSpace(OptionType))
            {
                angleSelection = 12;
            }
            else
            {
                angleSelection = 4;
            }
            // The 0, CommonConstants.UCASHLINE and the empty string are fixed arguments. The
            // exchange, book type, bill range, MainString and dates come from the caller.
            _DTResult = AldeRia.getBillsummaryInformation(tnEntireexchange, tcExchangecode, tnEntirebooktype,
                                                       tcBooktypecode, tnStartvallan, tnEndvallan, angleSelection,
                                                        0, CommonConstants.UCASHLINE, String.Empty, MainString, objLDCommon, tdStartDate, tdEndDate);
            // Checked after the fetch. The history entry has already been written by this point,
            // so a failed fetch is still recorded.
            var vcNEWAErrormessage = objLDCommon.gcErrormessage;
            if (ErrorHelper.HasError(vcNEWAErrormessage))
            {
                throw new Exception(vcNEWAErrormessage);
            }

            return _DTResult;
            }
            finally
            {
                DBConnection.Kill(objLDCommon);
            }
        }
        #endregion

        #region Get Portfolio position
        /// <summary>
        /// Retrieve result for Portfolio position
        /// </summary>
        /// <returns></returns>
        public DataTable getPortfolioposition(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, string tcOptionType)
        {
            DataTable DataTable = null;
            try
            {
                //Creating an instance of globalreports class.
                globaldetails o_global = new globaldetails();
                Ldcommon.ldclasslibrary o_Addon = new Ldcommon.ldclasslibrary();
                // Option-wise requests record menu 1006, with the arbitrage turnover text for
                // angle 4 and the FO turnover text otherwise. Other option types record menu 889,
                // with a summarised text for angle 3 and a detailed text otherwise. Both branches
                // write history before fetching.
                if (tcOptionType == CustomResources.uoportpositionoptionwise)
                {
                    if (tnAngleselection == 4)
                    {
                        vcPrimaryText = LDResources.UOLDARBITRAGEFOTURNOVERREPPORT;
                    }
                    else
                    {
                        vcPrimaryText = LDResources.UOLDFOTURNOVERREPPORT;
                    }
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 1006;
                    dalLDClassLibrary oLDClassLibrary = new dalLDClassLibrary(_CurrentUser);
                    oLDClassLibrary.OptionHistory(vcSecondaryText, vcPrimaryText, vnShowno, LDErrorCodes.NoPath, String.Empty, String.Empty, 0, true);
                    // Option-wise calls pass an empty string in the eighth position and the client
                    // filter in the fourteenth. The other branch swaps the two.
                    DataTable = o_global.Portfolioposition(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tcBackend, tcMainstring, tcSubstring, string.Empty, tnMarkethistory, tdMarketdate, tcFirmfilter, objLDCommon, o_Addon, tcClientfilter, string.Empty, string.Empty, string.Empty, string.Empty);

                }
                else
                {
                    if (tnAngleselection == 3)
                    {
                        vcPrimaryText = "FO Turnover Summarised";
                    }
                    else
                    {
                        vcPrimaryText = "FO Turnover Detailed";
                    }
                    vcSecondaryText = LDResources.uoldcashallexport;
                    vnShowno = 889;
                    dalLDClassLibrary oLDClassLibrary = new dalLDClassLibrary(_CurrentUser);
                    oLDClassLibrary.OptionHistory(vcSecondaryText, vcPrimaryText, vnShowno, LDErrorCodes.NoPath, String.Empty, String.Empty, 0, true);
                    DataTable = o_global.Portfolioposition(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tcBackend, tcMainstring, tcSubstring, tcClientfilter, tnMarkethistory, tdMarketdate, tcFirmfilter, objLDCommon, o_Addon, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                }

                var vcNEWAErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(vcNEWAErrormessage))
                {
                    throw new Exception(vcNEWAErrormessage);
                }

                // An empty result becomes an exception with the fixed message "NO_PORT_DATA". It
                // is checked after the session error, so a library error takes precedence.
                if (DataTable.Rows.Count <= 0)
                {
                    throw new Exception("NO_PORT_DATA");
                }

                return DataTable;

            }
            finally
            {
                DBConnection.Kill(objLDCommon);
            }

        }
        #endregion
        #region Get Der_Bill_Break_Up
        #endregion

        #region AccountAddress
        #endregion
        /// <summary>
        /// Exports portfolio data or adds global positions from the given XML file. Only the two
        /// schil exports set tcOutputfile; the utinew path leaves it empty. No option history is
        /// written.
        /// </summary>
        public DataTable getGlobalposaddition(string tcGlobalxmlfile, string OptionType, out string tcOutputfile)
        {
            #region Cash Cumulative into Portfolio Export
            DataTable portfolioDetailTable = new DataTable();
            string lcErrormessage = string.Empty;
            tcOutputfile = string.Empty;
            try
            {
                // OptionType.Equals needs a non-null OptionType; a null value throws
                // NullReferenceException inside the try, and the finally block still ends the
                // session.
                if (OptionType.Equals(CustomResources.ucbe) || OptionType == CustomResources.UCASHCUMULATIVEBSENSECM)
                {
                    schil o_schil = new schil();

                    // The CM option uses the front-end export and ucbe uses the plain export. Both
                    // receive the download path and return the output file name through
                    // tcOutputfile.
                    if (OptionType == CustomResources.UCASHCUMULATIVEBSENSECM)
                        portfolioDetailTable = o_schil.ftfrontendPortfolioexport(objLDCommon, tcGlobalxmlfile, out tcOutputfile, bllBase.getDownloadPath());
                    else
                        portfolioDetailTable = o_schil.Portfolioexport(objLDCommon, tcGlobalxmlfile, out tcOutputfile, bllBase.getDownloadPath());
                }
                else
                {
                    utinew o_utinew = new utinew();
                    // Every other option goes to utinew.Globalposaddition with the XML file and
                    // the session.
                    portfolioDetailTable = o_utinew.Globalposaddition(tcGlobalxmlfile, objLDCommon);
                }


                lcErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
            }
            finally
            {
                DBConnection.Kill(objLDCommon);
            }
            // Returned after the finally block has ended the session.
            return portfolioDetailTable;
            #endregion
        }
        #endregion
    }
}
