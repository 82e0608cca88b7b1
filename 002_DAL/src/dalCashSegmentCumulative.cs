/*
 * Runs report requests for one user against several external report libraries and returns their
 * result tables. The constructor stores the user, resolves a Database and initialises objLDCommon
 * through DBConnection.Initconnection. Each report method then creates its own library objects,
 * passes objLDCommon into the library call, throws when ErrorHelper.HasError flags the session's
 * gcErrormessage, and in finally releases its objects and passes objLDCommon to DBConnection.Kill.
 * Most methods also write an option-history entry whose module, text and menu number are chosen by
 * option code and angle. Initconnection runs only in the constructor, so a later call on the same
 * instance does not get a fresh one.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using Microsoft.Practices.EnterpriseLibrary.Data;

using Model;

using DAL;
using System.Diagnostics;
using Ldcommon;
namespace DAL
{
    public partial class dalCashSegmentCumulative : DalDispose
    {
        Database _Db;

        /// <summary>
        /// Hides the stored user from debugger variable views. Several methods write ClientCode on
        /// this stored object when nAccessFrom is 5, before building the history object from it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrentUser;
        /// <summary>
        /// Session object shared by every library call in this class. It is created and initialised
        /// in the constructor and handed to DBConnection.Kill at the end of each method.
        /// </summary>
        Ldcommon.ldclasslibrary objLDCommon = null;
        /// <summary>
        /// Instance-level history text, module name and menu number, written by
        /// getCashSegmentCumulative, getPortfolioposition and getDerBillBreakup. Other methods
        /// declare locals of the same names that hide them. Despite its name, gcErrormessage here
        /// carries history text, not library errors.
        /// </summary>
        string gcErrormessage = string.Empty;
        string tcExeModuleName = string.Empty;
        int tcExeMenutype = 0;
        /// <summary>
        /// The user is stored first because both the Database lookup and the session initialisation
        /// are resolved from it. The string that Initconnection returns is not read in the
        /// constructor.
        /// </summary>
        public dalCashSegmentCumulative(Model.modUser vCurrUserObj)
        {
            _CurrentUser = vCurrUserObj;
            _Db= DBHelper.GetDatabase(_CurrentUser);
            objLDCommon = new Ldcommon.ldclasslibrary();
            string _gcErrormessage = DBConnection.Initconnection(_CurrentUser, objLDCommon, "");
        }

        /// <summary>
        /// Cumulative cash report, chosen by OptionType code and angle. nAccessFrom defaults to 1
        /// and is passed to the history entry. When it is 5, it also sets the user's client code.
        /// </summary>
        public DataTable getCashSegmentCumulative(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcFirmFilter, string tcProductfilter, string tcScripFilter, string OptionType, bool chkIncludeCharges, out string tcOutputfile, int nAccessFrom = 1)
        {
            DataTable returnData = null;
            tcOutputfile = string.Empty;
            string path = bllBase.getDownloadPath();
            // Four library objects are created before the try and disposed in the finally block,
            // even though one call uses only one of the three report libraries.
            schilcustomization.dalderia schilobj = new schilcustomization.dalderia();
            globalreports.globaldetails bll = new globalreports.globaldetails();

            Ldcommon.ldclasslibrary _AldeRia = new Ldcommon.ldclasslibrary();

            Sydalia.utinew utilobj = new Sydalia.utinew();
            try
            {
                // tlontrade is true only when both the client filter and the scrip filter are
                // null, empty or whitespace. It goes to every library call below and chooses the
                // padding appended to the angle 1, -1 and 11 history text.
                bool tlontrade = false;
                if (string.IsNullOrWhiteSpace(tcClientfilter) && string.IsNullOrWhiteSpace(tcScripFilter))
                    tlontrade = true;

                // The charges overload is used only when chkIncludeCharges is set and the
                // OptionType and angle pair is listed here, for example REP_80 with 1 or REP_113
                // with 2020. Without charges, REP_79 with 44 goes to utinew, and the rest of the
                // listed pairs go to the plain globaldetails call.
                if (((OptionType == "REP_80" && tnAngleselection == 1) || (OptionType == "REP_98" && tnAngleselection == 40) || (OptionType == "REP_99" && tnAngleselection == 41) || (OptionType == "REP_100" && tnAngleselection == 15) || (OptionType == "REP_110" && tnAngleselection == 1) || (OptionType == "REP_20" && tnAngleselection == 3) || (OptionType == "REP_71" && tnAngleselection == 16) || (OptionType == "REP_15" && tnAngleselection == 32) || (OptionType == "REP_15" && tnAngleselection == 20) || (OptionType == "REP_110" && tnAngleselection == 10) || (OptionType == "REP_110" && tnAngleselection == 80) || (OptionType == "REP_110" && tnAngleselection == 23) || (OptionType == "REP_113" && tnAngleselection == 42) || (OptionType == "REP_114" && tnAngleselection == 90) || (OptionType == "REP_115" && tnAngleselection == 34) || (OptionType == "REP_115" && tnAngleselection == 26) || (OptionType == "REP_125" && tnAngleselection == 25) || (OptionType == "REP_79" && tnAngleselection == 44) || (OptionType == "REP_75" && tnAngleselection == 35) || (OptionType == "REP_99" && tnAngleselection == 45) || (OptionType == "REP_20" && tnAngleselection == 61) || (OptionType == "REP_147" && tnAngleselection == 75) || (OptionType == "REP_113" && tnAngleselection == 20) || (OptionType == "REP_113" && tnAngleselection == 2020)) && chkIncludeCharges)
                {
                    returnData = bll.globalnetoutstandingposition_incl(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, objLDCommon, tcProductfilter, tcScripFilter, _AldeRia, tlontrade);
                }
                else if (OptionType == "REP_79")
                {
                    // Every REP_79 request not taken by the charges branch goes to utinew,
                    // whatever its angle.
                    returnData = utilobj.globalnetoutstandingposition(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, objLDCommon, tcProductfilter, tcScripFilter, _AldeRia, tlontrade);
                }
                else if (OptionType == "REP_1001" || OptionType == "REP_163")
                {
                    if (OptionType == "REP_163")
                    {
                        // REP_163 replaces the angle with 200 when charges are included and 2
                        // otherwise. ftfrontendportfolio receives this replaced angle; the history
                        // text for REP_163 is fixed and does not depend on it.
                        if (chkIncludeCharges) tnAngleselection = 200; else tnAngleselection = 2;
                        returnData = schilobj.ftfrontendportfolio(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcClientfilter, tcSubstring, tchavingfilter, objLDCommon, tcFirmFilter, _AldeRia, tnMarkethistory, tdMarketdate, tlontrade, tcProductfilter, 0);
                    }
                    else
                        returnData = schilobj.Portfoliodetails(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, objLDCommon, tcProductfilter, tcScripFilter, _AldeRia, tlontrade);
                    // Written for both REP_1001 and REP_163, and before the error check below. The
                    // file therefore holds whatever table the library returned.
                    XmlFileWriter.DataTableToXml(returnData, "FinancialSummaryCash.xml", true);
                }
                else
                {
                    returnData = bll.globalnetoutstandingposition(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate, tcFirmFilter, objLDCommon, tcProductfilter, tcScripFilter, _AldeRia, tlontrade);
                }

                string lcErrormsg = objLDCommon.gcErrormessage;
                string userName = _CurrentUser.UserName;

                // A session error throws here, so no history entry or log line is written for a
                // failed fetch.
                if (ErrorHelper.HasError(lcErrormsg))
                    throw new Exception(lcErrormsg);
                string sClientCd = string.Empty;
                // Two spaces when neither filter was given and one space otherwise. The padding is
                // appended only to the angle 1, -1 and 11 text.
                if (tlontrade) sClientCd = "  "; else sClientCd = " ";
                // REP_163 and REP_113 get fixed texts whatever the angle. Other codes go through
                // independent ifs on the angle whose value sets do not overlap, so at most one
                // applies. An unmatched angle such as 5 keeps the field values from an earlier
                // call on this object, or empty text, empty module and 0 on a new object.
                if (OptionType == "REP_163") { gcErrormessage = "FUTURE COST BASIS"; tcExeModuleName = "MARKETPOSITION"; tcExeMenutype = 2879; }
                else if (OptionType == "REP_113") { gcErrormessage = "FUTURE POST TRADE EXPOSURE INCLCHARGES"; tcExeModuleName = "MISCFORMS"; tcExeMenutype = 2936; }
                else
                {
                    if (tnAngleselection == 23)
                    { gcErrormessage = "FUTURE EQ SETTLEMENT PROFIT LOSS CLIENT WISE"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 2936; }
                    if (tnAngleselection == 15)
                    { gcErrormessage = "DER SETTLEMENT PROFIT LOSS CLIENTWISE"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 237; }
                    if (tnAngleselection == 61)
                    { gcErrormessage = "DER UNSETTLED PROFIT AND LOSS"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 383; }
                    if (tnAngleselection == 5015)
                    { gcErrormessage = "SETTLEMENT PROFIT LOSS BILLWISE FOR DERIVATIVE CLIENT WISE"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 2465; }
                    if (tnAngleselection == 16)
                    { gcErrormessage = "DER VARIATION MARGIN"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 283; }
                    if (tnAngleselection == 1 || tnAngleselection == -1 || tnAngleselection == 11)
                    { gcErrormessage = "CASH POST TRADE RISK SEGMENT WISE" + sClientCd; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 235; }
                    if (tnAngleselection == 5001)
                    { gcErrormessage = "POST TRADE RISK BILLWISE CASH "; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 2463; }
                    if (tnAngleselection == 3)
                    { gcErrormessage = "\n\nLEDGER"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 281; }
                    if (tnAngleselection == 32 || tnAngleselection == -32 || tnAngleselection == 82 || tnAngleselection == -82)
                    { gcErrormessage = "CASH VARIATION MARGIN SEGMENT WISE"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 239; }
                    if (tnAngleselection == 42 || tnAngleselection == -42 || tnAngleselection == 20 || tnAngleselection == -20 || tnAngleselection == 43 || tnAngleselection == 21)
                    { gcErrormessage = "\n\nFINANCIAL DETAILS"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 423; }
                    // Both angles share one text and module but record different menus: 5032 gives
                    // 2467 and 5020 gives 183.
                    if (tnAngleselection == 5032 || tnAngleselection == 5020)
                    { gcErrormessage = "POST TRADE RISK CASH WISE"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = tnAngleselection == 5032 ? 2467 : 183; }
                    if (tnAngleselection == 10 || tnAngleselection == 80)
                    { gcErrormessage = "DER SETTLEMENT PROFIT LOSS BILLWISE"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 285; }
                    if (tnAngleselection == 4)
                    { gcErrormessage = "CLIENTWISE ACCOUNT ADDRESS"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 431; }
                    if (tnAngleselection == 34)
                    { gcErrormessage = "CASH INVENTORIES"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 424; }
                    if (tnAngleselection == 26)
                    { gcErrormessage = "CASH PAYIN PAYOUT STATEMENT"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 425; }
                    if (tnAngleselection == 25)
                    { gcErrormessage = "CASH TURNOVER DETAILS"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 426; }
                    if (tnAngleselection == 44)
                    { gcErrormessage = "CASH TRANSACTIONS"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 427; }
                    if (tnAngleselection == 35)
                    { gcErrormessage = "\n\nSUMMARY LEDGER BALANCE CASH"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 428; }
                    if (tnAngleselection == 45)
                    { gcErrormessage = "\n\nLEDGER BALANCE CASH"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 429; }
                    if (tnAngleselection == 75)
                    { gcErrormessage = "DER UNSETTLED PROFIT AND LOSS"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 999; }
                    if (tnAngleselection == 90)
                    { gcErrormessage = "CASH SETTLEMENT PROFIT LOSS"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 385; }
                    if (tnAngleselection == 40)
                    { gcErrormessage = "\n\nSUMMARY FINANCIAL"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 1575; }
                    if (tnAngleselection == 41)
                    { gcErrormessage = "BALANCE SHEET SUMMARY"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 1577; }
                    if (tnAngleselection == 2020)
                    { gcErrormessage = "FUTURE POST TRADE EXPOSURE OPENING POSITION"; tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 2020; }
                }

                // Only the first comma-separated exchange code and book-type code are recorded; a
                // null code leaves its value empty.
                string sExchangeCode = string.Empty;
                if (tcEXchangeCode != null)
                {
                    string[] sExchArray = tcEXchangeCode.Split(new char[] { ',' });
                    sExchangeCode = sExchArray[0];
                }
                string sBookType = string.Empty;
                if (tcBooktypeCode != null)
                {
                    string[] sBookArray = tcBooktypeCode.Split(new char[] { ',' });
                    sBookType = sBookArray[0];
                }

                // Appends "[" and the first client code to the history text; for example,
                // "C01,C02" adds "[C01". When nAccessFrom is 5, the user's ClientCode is set to
                // that code before the history object is built from the user.
                if (!string.IsNullOrWhiteSpace(tcClientfilter))
                {
                    string[] sClientFilterArray = tcClientfilter.Split(new char[] { ',' });
                    gcErrormessage += "[" + sClientFilterArray[0];
                    if (nAccessFrom == 5)
                    {
                        _CurrentUser.ClientCode = sClientFilterArray[0];
                    }
                }
                dalLDClassLibrary dalObj = new dalLDClassLibrary(_CurrentUser);
                // nAccessFrom is passed through to the history entry with fixed empty path, 0 and
                // true.
                dalObj.OptionHistory(tcExeModuleName, gcErrormessage, tcExeMenutype, string.Empty, sExchangeCode, sBookType, 0, true, nAccessFrom);


                // Appends the history text, a hyphen and the angle to a log file under a relative
                // LOG path.
                bllBase.FileWrite("LOG/GETSUMMARY/ShowReport_1_", gcErrormessage + "-" + tnAngleselection);
                return returnData;
            }
            finally
            {
                // Each library object is disposed and cleared in turn, and the session is killed
                // last, after the objects that were given it.
                bll.Dispose();
                bll = null;
                utilobj.Dispose();
                utilobj = null;
                schilobj.Dispose();
                schilobj = null;
                _AldeRia.Dispose();
                _AldeRia = null;
                DBConnection.Kill(objLDCommon);
            }

        }

        /// <summary>
        /// Financial summary through Actprlo, with two extra ldclasslibrary objects besides the
        /// session. No option history is written. The call passes tcExchangecode before
        /// tcFirmfilter, the reverse of this method's own parameter order.
        /// </summary>
        public DataTable getFinancialsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcFirmfilter, int tnAngleselection, string tcMainstring, string tcSubstring, string tcExchangecode, string tcStartclientname, string tcEndclientname)
        {
            DataTable returnData = null;
            Actualprofitloss.Actprlo _ActualProfitloss = new Actualprofitloss.Actprlo();
            Ldcommon.ldclasslibrary _ldmasters = new Ldcommon.ldclasslibrary();
            Ldcommon.ldclasslibrary _AldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                returnData = _ActualProfitloss.getFinancialsummary( tdStartdate,  tdEnddate,  tnIgnorefirmnumber,  tnAngleselection,  tcMainstring,  tcSubstring,  tcExchangecode,  tcFirmfilter,
                 objLDCommon,  _ldmasters,  _AldeRia,  tcStartclientname,  tcEndclientname) ;
                // A local that hides the field of the same name; it holds only the session error
                // text.
                string gcErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return returnData;
            }
            finally
            {
                // Disposes the three library objects before the session is killed, on both success
                // and failure.
                _ActualProfitloss.Dispose();
                _ActualProfitloss = null;

                _ldmasters.Dispose();
                _ldmasters = null;

                _AldeRia.Dispose();
                _AldeRia = null;

                DBConnection.Kill(objLDCommon);
            }

        }

        /// <summary>
        /// Cost-basis report through globalcostbasis. Unlike getCashSegmentCostBasisDB, this method
        /// replaces a null or whitespace client filter with an empty string before the call, so "
        /// " arrives as "".
        /// </summary>
        public DataTable getCashSegmentCostBasis(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend,string tcClientfilter, string tcSubstring, string tchavingfilter, string tcFirmFilter, int tnMarkethistory, DateTime tdMarketdate,string tcProductfilter,int tnShowpendingtrades = 0 , int nAccessFrom = 1)
        {
            DataTable returnData = null;
            costbasis.globalcostbasis bll = new costbasis.globalcostbasis();
            Ldcommon.ldclasslibrary _AldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                // tlontrade is fixed at false, so this report never asks for the no-filter
                // grouping.
                bool tlontrade = false;
                returnData = bll.geteachtranprofitloss(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
                            tnDatasessionid, tcBackend, string.IsNullOrWhiteSpace(tcClientfilter) ? "" : tcClientfilter, tcSubstring, tchavingfilter, objLDCommon, tcFirmFilter, _AldeRia, tnMarkethistory, tdMarketdate, tlontrade, tcProductfilter, tnShowpendingtrades);

                string gcErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                // Independent ifs, so a later match overrides an earlier one. Angle 40 first takes
                // DEALING DETAILS with menu 1338, then COMBINED REPORT with 40000; angle 41 keeps
                // 1338. An angle that matches none, such as 8, is recorded with an empty module,
                // empty text and 0.
                string tcExeModuleName = string.Empty;   string tcExeMenuitemname = string.Empty;    int tcExeMenutype = 0;
                if (tnAngleselection == 2 || tnAngleselection == 200 || tnAngleselection == 92 || tnAngleselection == 93)
                { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "\n\nLEDGER";   tcExeMenutype = 1315; }
                if (tnAngleselection == 9 || tnAngleselection == 900 || tnAngleselection == 95 || tnAngleselection == 950)
                { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "\n\nPROFIT LOSS";   tcExeMenutype = 1535; }
                if (tnAngleselection == 91 || tnAngleselection == 910)
                { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "\n\nPROFIT LOSS EACH TRANSACTION";   tcExeMenutype = 9999; }
                if (tnAngleselection == 4 || tnAngleselection == 40 || tnAngleselection == 400 || tnAngleselection == 41 || tnAngleselection == 7 || tnAngleselection == 70 || tnAngleselection == 71 || tnAngleselection == 700 || tnAngleselection == 7100)
                { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "\n\nDEALING DETAILS";   tcExeMenutype = 1338; }
                // Angles 1, 100, 6 and 600 record POSITION with 1334, and 3 and 300 record
                // VALUATION with 1336. Both use module TRAXLDGP.
                if (tnAngleselection == 1 || tnAngleselection == 3 || tnAngleselection == 100 || tnAngleselection == 300 || tnAngleselection == 6 || tnAngleselection == 600)
                {
                    if (tnAngleselection == 1 || tnAngleselection == 100 || tnAngleselection == 6 || tnAngleselection == 600)
                    { tcExeMenuitemname = "\n\nPOSITION";   tcExeMenutype = 1334; }
                    else if (tnAngleselection == 3 || tnAngleselection == 300)
                    { tcExeMenuitemname = "\n\nVALUATION";   tcExeMenutype = 1336; }
                    tcExeModuleName = "TRAXLDGP";
                }
                if (tnAngleselection == 40 || tnAngleselection == 4000 || tnAngleselection == 7000)
                { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "\n\nCOMBINED REPORT";   tcExeMenutype = 40000; }
                if (tnAngleselection == 5 || tnAngleselection == 500 || tnAngleselection == 97 || tnAngleselection == 98)
                { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "\n\nDETAILED REPORT";   tcExeMenutype = 50000; }
                if (tnAngleselection == 1001) { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "VENDOING MACHINE CLIENT BILL";   tcExeMenutype = 99999; }

                string sExchangeCode = string.Empty;    string sBookType = string.Empty;
                // Angle 1002 skips both the history entry and the client-code update.
                if (tnAngleselection != 1002)
                {
                    if (tcEXchangeCode != null)
                    {
                        string[] sExchArray = tcEXchangeCode.Split(new char[] { ',' });
                        sExchangeCode = sExchArray[0];
                    }
                    if (tcBooktypeCode != null)
                    {
                        string[] sBookArray = tcBooktypeCode.Split(new char[] { ',' });
                        sBookType = sBookArray[0];
                    }
                    if (!string.IsNullOrWhiteSpace(tcClientfilter))
                    {
                        string[] sClientFilterArray = tcClientfilter.Split(new char[] { ',' });
                        // The combined and detailed report angles append " Client Code: " and the
                        // first client code; the others append " [" and the code. For example,
                        // angle 5 with "C9,C10" records the DETAILED REPORT text followed by "
                        // Client Code: C9".
                        if (tnAngleselection == 40 || tnAngleselection == 4000 || tnAngleselection == 7000 || tnAngleselection == 5 || tnAngleselection == 500 || tnAngleselection == 97 || tnAngleselection == 98)
                            tcExeMenuitemname += " Client Code: " + sClientFilterArray[0];
                        else tcExeMenuitemname += " [" + sClientFilterArray[0];

                        // With nAccessFrom 5, the stored user's ClientCode becomes the first
                        // client code before the history object reads the user.
                        if (nAccessFrom == 5)
                        {
                            _CurrentUser.ClientCode = sClientFilterArray[0];
                        }
                    }
                    dalLDClassLibrary dalObj = new dalLDClassLibrary(_CurrentUser);
                    dalObj.OptionHistory(tcExeModuleName, tcExeMenuitemname, tcExeMenutype, string.Empty, sExchangeCode, sBookType, 0, true, nAccessFrom);
                }
                return returnData;
            }
            finally
            {
                // Releases the cost-basis library and the extra ldclasslibrary before killing the
                // session, on both success and failure.
                bll.Dispose();
                bll = null;
                _AldeRia.Dispose();
                _AldeRia = null;
                DBConnection.Kill(objLDCommon);
            }

        }



        /// <summary>
        /// Same library call and history rules as getCashSegmentCostBasis, except that the client
        /// filter reaches the library unchanged, null or blank included.
        /// </summary>
        public DataTable getCashSegmentCostBasisDB(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring, string tchavingfilter, string tcFirmFilter, int tnMarkethistory, DateTime tdMarketdate, string tcProductfilter, int tnShowpendingtrades = 0, int nAccessFrom = 1)
        {
            DataTable returnData = null;
            costbasis.globalcostbasis bll = new costbasis.globalcostbasis();
            Ldcommon.ldclasslibrary _AldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                bool tlontrade = false;
                returnData = bll.geteachtranprofitloss(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
                            tnDatasessionid, tcBackend, tcClientfilter, tcSubstring, tchavingfilter, objLDCommon, tcFirmFilter, _AldeRia, tnMarkethistory, tdMarketdate, tlontrade, tcProductfilter, tnShowpendingtrades);

                string gcErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                // The menu table is identical to getCashSegmentCostBasis, with later ifs
                // overriding earlier ones: angle 40 ends at COMBINED REPORT with 40000, and an
                // unmatched angle records empty texts and 0.
                string tcExeModuleName = string.Empty;   string tcExeMenuitemname = string.Empty;    int tcExeMenutype = 0;
                if (tnAngleselection == 2 || tnAngleselection == 200 || tnAngleselection == 92 || tnAngleselection == 93)
                { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "\n\nLEDGER";   tcExeMenutype = 1315; }
                if (tnAngleselection == 9 || tnAngleselection == 900 || tnAngleselection == 95 || tnAngleselection == 950)
                { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "\n\nPROFIT LOSS";   tcExeMenutype = 1535; }
                if (tnAngleselection == 91 || tnAngleselection == 910)
                { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "\n\nPROFIT LOSS EACH TRANSACTION";   tcExeMenutype = 9999; }
                if (tnAngleselection == 4 || tnAngleselection == 40 || tnAngleselection == 400 || tnAngleselection == 41 || tnAngleselection == 7 || tnAngleselection == 70 || tnAngleselection == 71 || tnAngleselection == 700 || tnAngleselection == 7100)
                { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "\n\nDEALING DETAILS";   tcExeMenutype = 1338; }
                if (tnAngleselection == 1 || tnAngleselection == 3 || tnAngleselection == 100 || tnAngleselection == 300 || tnAngleselection == 6 || tnAngleselection == 600)
                {
                    if (tnAngleselection == 1 || tnAngleselection == 100 || tnAngleselection == 6 || tnAngleselection == 600)
                    { tcExeMenuitemname = "\n\nPOSITION";   tcExeMenutype = 1334; }
                    else if (tnAngleselection == 3 || tnAngleselection == 300)
                    { tcExeMenuitemname = "\n\nVALUATION";   tcExeMenutype = 1336; }
                    tcExeModuleName = "TRAXLDGP";
                }
                if (tnAngleselection == 40 || tnAngleselection == 4000 || tnAngleselection == 7000)
                { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "\n\nCOMBINED REPORT";   tcExeMenutype = 40000; }
                if (tnAngleselection == 5 || tnAngleselection == 500 || tnAngleselection == 97 || tnAngleselection == 98)
                { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "\n\nDETAILED REPORT";   tcExeMenutype = 50000; }
                if (tnAngleselection == 1001) { tcExeModuleName = "TRAXLDGP";  tcExeMenuitemname = "VENDOING MACHINE CLIENT BILL";   tcExeMenutype = 99999; }

                string sExchangeCode = string.Empty;    string sBookType = string.Empty;
                // Angle 1002 records nothing; every other angle writes a history entry with the
                // first exchange and book-type codes.
                if (tnAngleselection != 1002)
                {
                    if (tcEXchangeCode != null)
                    {
                        string[] sExchArray = tcEXchangeCode.Split(new char[] { ',' });
                        sExchangeCode = sExchArray[0];
                    }
                    if (tcBooktypeCode != null)
                    {
                        string[] sBookArray = tcBooktypeCode.Split(new char[] { ',' });
                        sBookType = sBookArray[0];
                    }
                    if (!string.IsNullOrWhiteSpace(tcClientfilter))
                    {
                        string[] sClientFilterArray = tcClientfilter.Split(new char[] { ',' });
                        // The combined and detailed angles append " Client Code: " and the first
                        // client code; every other angle appends " [" and the code.
                        if (tnAngleselection == 40 || tnAngleselection == 4000 || tnAngleselection == 7000 || tnAngleselection == 5 || tnAngleselection == 500 || tnAngleselection == 97 || tnAngleselection == 98)
                            tcExeMenuitemname += " Client Code: " + sClientFilterArray[0];
                        else tcExeMenuitemname += " [" + sClientFilterArray[0];

                        if (nAccessFrom == 5)
                        {
                            _CurrentUser.ClientCode = sClientFilterArray[0];
                        }
                    }
                    dalLDClassLibrary dalObj = new dalLDClassLibrary(_CurrentUser);
                    dalObj.OptionHistory(tcExeModuleName, tcExeMenuitemname, tcExeMenutype, string.Empty, sExchangeCode, sBookType, 0, true, nAccessFrom);
                }
                return returnData;
            }
            finally
            {
                bll.Dispose();
                bll = null;
                _AldeRia.Dispose();
                _AldeRia = null;
                DBConnection.Kill(objLDCommon);
            }

        }


        /// <summary>
        /// Cash plus FO transaction listing through globaldetails. nAccessFrom defaults to 1, goes
        /// to the history entry, and sets the user's client code when it is 5.
        /// </summary>
        public DataTable getCashPlusTransaction(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode,
           int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
           int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring,
           int tnIgnoreexchange, string tchavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, bool tlIgnorebroughtforward,
           string tcClientfilter, string tcFirmFilter, string tcProductfilter, string tcScripFilter, string OptionType, int nAccessFrom = 1)
        {
            DataTable returnData = null;
            globalreports.globaldetails _ObjUn = new globalreports.globaldetails();
            Ldcommon.ldclasslibrary _AldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                // The pending-trades flag passed as the last library argument is fixed at false.
                bool tnViewpendingtrd = false;
                returnData = _ObjUn.globalcashplusfotransaction(tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode,
                                    tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber,
                                    tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring,
                                    tnIgnoreexchange, tchavingfilter, tcCashTransactiontype, tcFoTransactiontype, tlIgnorebroughtforward,
                                    tcClientfilter, tcFirmFilter, objLDCommon, tcProductfilter, tcScripFilter, _AldeRia, tnViewpendingtrd);
                string gcErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                string tcExeModuleName = string.Empty; string tcExeMenuitemname = string.Empty; int tcExeMenutype = 0;
                // For angles 1, 5 and 11, REP_95 records EXPRICE, RATE DETAILS and menu 2392. Any
                // other code records a trade-listing text with menu 229, using the start date in
                // its default ToString form and the end date as dd-MM-yyyy. Angles outside 1 to 6
                // and 11 get an empty module, empty text and 0.
                if (tnAngleselection == 1 || tnAngleselection == 5 || tnAngleselection == 11)
                { if (OptionType == "REP_95") { tcExeModuleName = "EXPRICE"; tcExeMenuitemname = "RATE DETAILS"; tcExeMenutype = 2392; } else { tcExeModuleName = "TRAXLDGP"; tcExeMenuitemname = "TRADE LISTING FROM" + tdStartdate.ToString() + " TO " + tdEnddate.ToString("dd-MM-yyyy") + " CASH AND FO"; tcExeMenutype = 229; } }
                if (tnAngleselection == 6) { tcExeModuleName = "TRAXLDGP"; tcExeMenuitemname = "DAY TRADE DETAILS"; tcExeMenutype = 183; }
                if (tnAngleselection == 2) { tcExeModuleName = "TRAXLDGP"; tcExeMenuitemname = "CASH " + " TRADE DETAILS"; tcExeMenutype = 184; }
                // Angle 3 records STATEMENT INFORMATION with 302 for REP_133, and BROKERAGE
                // DETAILS with 276 for any other code.
                if (tnAngleselection == 3) { if (OptionType == "REP_133") { tcExeModuleName = "TRAXLDGP"; tcExeMenuitemname = "STATEMENT INFORMATION"; tcExeMenutype = 302; } else { tcExeModuleName = "TRAXLDGP"; tcExeMenuitemname = "BROKERAGE DETAILS"; tcExeMenutype = 276; } }
                if (tnAngleselection == 4) { tcExeModuleName = "TRAXLDGP"; tcExeMenuitemname = "ORDER CONTRACT LOG REPORT"; tcExeMenutype = 431; }
                string sExchangeCode = string.Empty;
                if (tcEXchangeCode != null)
                {
                    string[] sExchArray = tcEXchangeCode.Split(new char[] { ',' });
                    sExchangeCode = sExchArray[0];
                }
                string sBookType = string.Empty;
                if (tcBooktypeCode != null)
                {
                    string[] sBookArray = tcBooktypeCode.Split(new char[] { ',' });
                    sBookType = sBookArray[0];
                }
                if (!string.IsNullOrWhiteSpace(tcClientfilter))
                {
                    string[] sClientFilterArray = tcClientfilter.Split(new char[] { ',' });
                    // The choice keys on the menu number, not the angle. Only the 276 entry gets "
                    // Client Code: " before the first client code; every other entry gets " [".
                    if (tcExeMenutype == 276) tcExeMenuitemname += " Client Code: " + sClientFilterArray[0];
                    else tcExeMenuitemname += " [" + sClientFilterArray[0];
                    if (nAccessFrom == 5)
                    {
                        _CurrentUser.ClientCode = sClientFilterArray[0];
                    }
                }
                dalLDClassLibrary dalObj = new dalLDClassLibrary(_CurrentUser);
                dalObj.OptionHistory(tcExeModuleName, tcExeMenuitemname, tcExeMenutype, string.Empty, sExchangeCode, sBookType, 0, true, nAccessFrom);

                return returnData;
            }
            finally
            {
                _ObjUn.Dispose();
                _ObjUn = null;
                _AldeRia.Dispose();
                _AldeRia = null;
                DBConnection.Kill(objLDCommon);
            }
        }


        /// <summary>
        /// Client list. It is read from ClientReport_1.XML in the download path when that file
        /// exists, and fetched through getClientlisttable otherwise. The session error check runs
        /// in both cases.
        /// </summary>
        public DataTable getClientList(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter)
        {
            DataTable returnData = new DataTable();
            globalreports.globaldetails _ObjGlobal = new globalreports.globaldetails();
            try
            {
                if (System.IO.File.Exists(bllBase.getDownloadPath() + "ClientReport_1.XML"))
                {
                    returnData.ReadXml(bllBase.getDownloadPath() + "ClientReport_1.XML");
                    // The table loaded from file is renamed clientlist; a fetched table keeps
                    // whatever name the library gives it.
                    returnData.TableName = "clientlist";

                }else
                returnData = _ObjGlobal.getClientlisttable(_Angleselection, 0, "", _Ordercriteria, _MainString, "", "", objLDCommon, _tcFirmFilter);

                string gcErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return returnData;
            }
            finally
            {
                _ObjGlobal.Dispose();
                _ObjGlobal = null;
                DBConnection.Kill(objLDCommon);
            }
        }

        /// <summary>
        /// Same library call as getClientList, but always from the library and never from the XML
        /// file.
        /// </summary>
        public DataTable getClientListDB(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter)
        {
            DataTable returnData = null;
            globalreports.globaldetails _ObjGlobal = new globalreports.globaldetails();
            try
            {
                // The 0 and the empty strings fill the arguments that this method does not expose;
                // the angle, order criteria, main string and firm filter come from the caller.
                returnData = _ObjGlobal.getClientlisttable(_Angleselection, 0, "", _Ordercriteria, _MainString, "", "", objLDCommon, _tcFirmFilter);

                string gcErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                
                return returnData;
                
            }
            finally
            {
                _ObjGlobal.Dispose();
                _ObjGlobal = null;
                DBConnection.Kill(objLDCommon);
            }
        }

        /// <summary>
        /// Jobbing-delivery and settlement statements through Actprlo.Actualprofitloss. The client
        /// name and code bounds default to null and are passed as given.
        /// </summary>
        public DataTable getJobbingDelivery(int tnAngleselection, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype,
                        string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
                        string tcClientfilter, int tnFirmselection, string tcFirmFilter, string OptType,
                        string tcStartclientname = null, string tcEndclientname = null, string tcStartclientcode = null, string tcEndclientcode = null)
        {
            Actualprofitloss.Actprlo oprofit = new Actualprofitloss.Actprlo();

            DataTable okdatapool = null;
            try
            {
                DateTime ldTransdate;
                // ldTransdate is the default DateTime value and is passed to the library
                // unchanged.
                ldTransdate = new DateTime();

                // REP_150 forces angle 5, whatever the caller sent.
                if (OptType == "REP_150")
                {
                    tnAngleselection = 5;
                }
                // Only REP_80, REP_98, REP_99, REP_162 and REP_150 fetch data. Any other code
                // returns null and still records a history entry with an empty module, empty text
                // and menu 0.
                if (OptType == "REP_80" || OptType == "REP_98" || OptType == "REP_99" || OptType == "REP_162" || OptType == "REP_150")
                    okdatapool = oprofit.Actualprofitloss(tnAngleselection, tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, objLDCommon, tcClientfilter, tnFirmselection, tcFirmFilter, tcStartclientname, tcEndclientname, tcStartclientcode, tcEndclientcode, ldTransdate);
                string gcErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                string sExeMenuitemname = string.Empty, sExeModuleName = string.Empty; int nExeMenutype = 0;
                // Maps each fetching code to a module, text and menu. REP_80 is the only one under
                // TRAXLDGP; the rest use MISCFORMS.
                if (OptType == "REP_80") { sExeModuleName = "TRAXLDGP"; sExeMenuitemname = "\n\nCASH]"; nExeMenutype = 1122; }
                else if (OptType == "REP_98") { sExeModuleName = "MISCFORMS"; sExeMenuitemname = "INDEX SETTLEMENT STATEMENT"; nExeMenutype = 251; }
                else if (OptType == "REP_99") { sExeModuleName = "MISCFORMS"; sExeMenuitemname = "STOCK SETTLEMENT STATEMENT"; nExeMenutype = 253; }
                else if (OptType == "REP_162") { sExeModuleName = "MISCFORMS"; sExeMenuitemname = "SHORT CREATION REPORT"; nExeMenutype = 1375; }
                else if (OptType == "REP_150") { sExeModuleName = "MISCFORMS"; sExeMenuitemname = "JOBBING TO DELIVERY"; nExeMenutype = 290; }
                string sExchangeCode = string.Empty;
                if (tcExchangecode != null)
                {
                    string[] sExchArray = tcExchangecode.Split(new char[] { ',' });
                    sExchangeCode = sExchArray[0];
                }
                string sBookType = string.Empty;
                if (tcBooktypecode != null)
                {
                    string[] sBookArray = tcBooktypecode.Split(new char[] { ',' });
                    sBookType = sBookArray[0];
                }
                dalLDClassLibrary dalObj = new dalLDClassLibrary(_CurrentUser);
                // The access source is fixed at 1 here, so this method never changes the user's
                // client code.
                dalObj.OptionHistory(sExeModuleName, sExeMenuitemname, nExeMenutype, string.Empty, sExchangeCode, sBookType, 0, true, 1);
                return okdatapool;
            }
            finally
            {
                oprofit.Dispose();
                oprofit = null;
                DBConnection.Kill(objLDCommon);
            }
        }

        /// <summary>
        /// Bill summary. The history entry is written first, then the data is fetched through
        /// ldclasslibrary; nAccessFrom goes only to the history call.
        /// </summary>
        public DataTable getBillsummaryInformation(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype,
                            string tcBooktypecode, int tnStartvallan, int tnEndvallan, string MainString, DateTime tdStartDate, DateTime tdEndDate,
                            string OptionType, int nAccessFrom = 1)
        {
            Ldcommon.ldclasslibrary _AldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                DataTable SeriesData;
                int nAngleselection = 0; string lcErrormsg;
                #region  


                // A blank MainString records DAILY REPORT BACKlog under MISCFORMS and menu 181,
                // whatever OptionType is. Otherwise REP_83 records LDREPGRA with a dd-MM-yyyy date
                // range and 513, REP_105 records TRAXLDGP with the same range and 245, and any
                // other code records the cash-and-derivatives bill summary with 226.
                if (string.IsNullOrWhiteSpace(MainString))
                {
                    int nMenutype = 181; string lcExeMenuitemname = "DAILY REPORT BACKlog";
                    dalLDClassLibrary dalObj = new dalLDClassLibrary(_CurrentUser);
                    dalObj.OptionHistory("MISCFORMS", lcExeMenuitemname, nMenutype, "", "", "", 0, true, nAccessFrom);
                }
                else if (OptionType == "REP_83")
                    new dalLDClassLibrary(_CurrentUser).OptionHistory("LDREPGRA", "\n\n" + tdStartDate.ToString("dd-MM-yyyy") + " TO " + tdEndDate.ToString("dd-MM-yyyy") + "]", 513, "", "", "", 0, true, nAccessFrom);
                else if (OptionType == "REP_105")
                    new dalLDClassLibrary(_CurrentUser).OptionHistory("TRAXLDGP", "\n\n" + tdStartDate.ToString("dd-MM-yyyy") + " TO " + tdEndDate.ToString("dd-MM-yyyy") + "]", 245, "", "", "", 0, true, nAccessFrom);
                else
                {
                    int nMenutype = 226; string lcExeMenuitemname = "BILL SUMMARY[CASH AND DER]";
                    dalLDClassLibrary dalObj = new dalLDClassLibrary(_CurrentUser);
                    dalObj.OptionHistory("MISCFORMS", lcExeMenuitemname, nMenutype, "", "", "", 0, true, nAccessFrom);
                }
                #endregion
                SeriesData = new DataTable();
                nAngleselection = 0;
                // Angle 12 for REP_83 or a blank option type, 4 otherwise. For example, REP_105
                // fetches with 4, while a blank MainString with REP_83 records menu 181 yet
                // fetches with 12.
                if (OptionType == "REP_83" || string.IsNullOrWhiteSpace(OptionType)) nAngleselection = 12; else nAngleselection = 4;
                // The 0, _CommonConstants.USER_NAME_NEW and the empty string are fixed arguments;
                // the range, MainString and dates come from the caller.
                SeriesData = _AldeRia.getBillsummaryInformation(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode,
                                    tnStartvallan, tnEndvallan, nAngleselection, 0, _CommonConstants.USER_NAME_NEW,
                                    string.Empty, MainString, objLDCommon, tdStartDate, tdEndDate);
                lcErrormsg = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                    throw new Exception(lcErrormsg);

                return SeriesData;
            }
            finally
            {
                _AldeRia.Dispose();
                _AldeRia = null;
                DBConnection.Kill(objLDCommon);
            }

        }

        /// <summary>
        /// Portfolio position through portpos. The history entry is written before the fetch, so a
        /// failed or empty fetch is still recorded.
        /// </summary>
        public DataTable getPortfolioposition(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, string tcOptionType, int nAccessFrom = 1)
        {
            DataTable returnData = null;
            portfolioposition.portpos bll = new portfolioposition.portpos();
            Ldcommon.ldclasslibrary _AldeRia=new Ldcommon.ldclasslibrary();
            try
            {
                // REP_131 records menu 1006, with MARK TO MARKET STATEMENT for angle 4 and the
                // outstanding-position summary otherwise. It calls the overload that takes the
                // client filter as an extra trailing argument, with an empty string in the eighth
                // position.
                if (tcOptionType == "REP_131")
                {
                    if (tnAngleselection == 4) gcErrormessage = "MARK TO MARKET STATEMENT"; else gcErrormessage = "OUTSTANDING NUMBER OF POSITION SUMMARY";
                    tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 1006;
                    new dalLDClassLibrary(_CurrentUser).OptionHistory(tcExeModuleName, gcErrormessage, tcExeMenutype, "", "", "", 0, true, nAccessFrom);
                    returnData = bll.Portfolioposition(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tcBackend, tcMainstring, tcSubstring, "", tnMarkethistory, tdMarketdate, tcFirmfilter, objLDCommon, _AldeRia, tcClientfilter);
                }
                else
                {
                    // Other codes record menu 889, with OUTSTANDING NUMBER OF POSITION for angle 3
                    // and BILL SUMMARY WITH BROKERAGE otherwise. They pass the client filter in
                    // the eighth position.
                    if (tnAngleselection == 3) gcErrormessage = "OUTSTANDING NUMBER OF POSITION"; else gcErrormessage = "BILL SUMMARY WITH BROKERAGE";
                    tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 889;
                    new dalLDClassLibrary(_CurrentUser).OptionHistory(tcExeModuleName, gcErrormessage, tcExeMenutype, "", "", "", 0, true, nAccessFrom);
                    returnData = bll.Portfolioposition(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tcBackend, tcMainstring, tcSubstring, tcClientfilter, tnMarkethistory, tdMarketdate, tcFirmfilter, objLDCommon, _AldeRia);
                }
                string lcErrormsg = objLDCommon.gcErrormessage;
                // The session error is checked first. An empty table then raises "PORTFOLIO
                // POSITION IS NOT AVAILABLE", so callers never receive a table without rows.
                if (ErrorHelper.HasError(lcErrormsg)) throw new Exception(lcErrormsg);   if (!(returnData.Rows.Count > 0)) throw new Exception("PORTFOLIO POSITION IS NOT AVAILABLE");
                return returnData;
            }
            finally
            {
                bll.Dispose();
                bll = null;
                _AldeRia.Dispose();
                _AldeRia = null;
                DBConnection.Kill(objLDCommon);
            }
        }


        /// <summary>
        /// Futures notional profit and loss through portpos.Futuresnotionalplincl. It records menu
        /// 1006 before the fetch.
        /// </summary>
        public DataTable getDerBillBreakup(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
            DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring,
            string tcSubstring, int tnIgnoreexchange, string tchavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter, int tnIgnoreExtra,
            int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, string tcProductfilter, string tcScripfilter, int tnExcludeOptionsbf)
        {
            DataTable returnData = null;
            portfolioposition.portpos _ObjPos = new portfolioposition.portpos();
            Ldcommon.ldclasslibrary _LDCommon = new Ldcommon.ldclasslibrary();
            Ldcommon.ldclasslibrary _AldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                gcErrormessage = "BILL SUMMARY WITH BROKERAGE";
                // The angle is forced to 1 before both the history entry and the library call, so
                // the caller's tnAngleselection never reaches the library.
                tcExeModuleName = "TRAXLDGP"; tcExeMenutype = 1006; tnAngleselection = 1;
                new dalLDClassLibrary(_CurrentUser).OptionHistory(tcExeModuleName, gcErrormessage, tcExeMenutype, "", "", "", 0, true, 1);

                returnData = _ObjPos.Futuresnotionalplincl( tnEntireexchange,  tcExchangecode,  tnEntirebooktype,  tcBooktypecode,  tnStartsettlement,  tnEndSettlement,
                 tdStartdate,  tdEnddate,  tnIgnorefirmnumber,  tnAngleselection,  tnDatasessionid,  tcBackend,  tcMainstring,  tcSubstring,  tnIgnoreexchange,  tchavingfilter,  tcTransactiontype,  tlIgnorebroughtforward,  tcClientfilter,
                 tnIgnoreExtra,  tnMarkethistory,  tdMarketdate,  tcFirmfilter,  objLDCommon,  tcProductfilter,  tcScripfilter,  _AldeRia,  tnExcludeOptionsbf) ;

                string lcErrormsg = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }

                // A null or empty result raises the same "not available" exception as
                // getPortfolioposition, after any session error.
                if (!(returnData != null && returnData.Rows.Count > 0)) throw new Exception("PORTFOLIO POSITION IS NOT AVAILABLE");
                return returnData;
            }
            finally
            {
                _ObjPos.Dispose();
                _ObjPos = null;
                _AldeRia.Dispose();
                _AldeRia = null;
                _LDCommon = null;
                DBConnection.Kill(objLDCommon);
            }
        }

        /// <summary>
        /// Account address lookup through ldclasslibrary with fixed arguments 1, empty and 1 around
        /// the caller's main string and account filter. No history is written.
        /// </summary>
        public DataTable getAccountaddress(string tcMainstring, string tcAccountFilter)
        {
            Ldcommon.ldclasslibrary _ObjMasters = new Ldcommon.ldclasslibrary();

            try
            {

                DataTable dtAccountDetails = _ObjMasters.getAccountaddress(1, tcMainstring, string.Empty, 1, objLDCommon, tcAccountFilter);
                string gcErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return dtAccountDetails;
            }
            finally
            {
                _ObjMasters.Dispose();
                _ObjMasters = null;
                DBConnection.Kill(objLDCommon);

            }
        }

        /// <summary>
        /// Export or import driver whose OptionType may carry several separator-joined fields.
        /// loDatatable1 starts as an empty table and is filled by reference only on the EPI116
        /// path.
        /// </summary>
        public DataTable getGlobalposaddition(string tcGlobalxmlfile, string OptionType, out string tcOutputfile, out DataTable loDatatable1)
        {
            loDatatable1 = new DataTable();
            string sFileType = string.Empty;
            DateTime ldExchangeDate = new DateTime();
            int nAngleselection = 0;
            string sGlobalCallingFrom = string.Empty;
            string serialnumstr = string.Empty; int eodtranserialnum = 0; string NnfclSeries = "";

            // Splits on each character of SEPERATOR. The fields, in order, are file type, exchange
            // date, angle, calling-from code, serial-number string, an end-of-day marker and a
            // series. A sixth field of "-1" sets eodtranserialnum to 1; any other value sets it to
            // 0. Parsing runs before the try.
            string[] globalValues = OptionType.Split(_CommonConstants.SEPERATOR.ToCharArray());

            if (globalValues != null && globalValues.Length >= (6 - 1))
            {
                sFileType = globalValues[0];
                ldExchangeDate = System.Convert.ToDateTime(globalValues[1]);
                nAngleselection = System.Convert.ToInt32(globalValues[2]);
                sGlobalCallingFrom = globalValues[3];
                serialnumstr = globalValues[4];
                eodtranserialnum = globalValues[5] == "-1" ? 1 : 0;
                NnfclSeries = globalValues[6];

            }

            DataTable loDatatable = new DataTable();
            string errormsg = string.Empty;
            tcOutputfile = string.Empty;
            bool lcChecksms = false;
            paymentrelease.paymentdetermination payobj = new paymentrelease.paymentdetermination();
            schilcustomization.dalderia schilobj = new schilcustomization.dalderia();
            Sydalia.utinew objbll = new Sydalia.utinew();

            try
            {
                // EPI_FILE with EPI116 runs EpiExport and returns its table. EPI_FILE with EPI115
                // runs EpiSms; its boolean stays in a local, and this method returns the empty
                // table created above.
                if (sFileType == "EPI_FILE" && sGlobalCallingFrom == "EPI116")
                { loDatatable = payobj.EpiExport(0, objLDCommon, ldExchangeDate, tcGlobalxmlfile, bllBase.getDownloadPath(), nAngleselection, serialnumstr, ldExchangeDate, eodtranserialnum, NnfclSeries, ref loDatatable1); }
                else if (sFileType == "EPI_FILE" && sGlobalCallingFrom == "EPI115")
                {
                    lcChecksms = payobj.EpiSms(0, objLDCommon, ldExchangeDate, tcGlobalxmlfile, bllBase.getDownloadPath(), nAngleselection);
                }
                else
                {
                    // Compares the whole OptionType string, so a plain REP_129 or REP_1091 reaches
                    // the schil exports. REP_1091 uses the front-end export. Both fill
                    // tcOutputfile by reference with the download path supplied.
                    if (OptionType.Equals("REP_129") || OptionType == "REP_1091")
                    {
                        if (OptionType == "REP_1091") loDatatable = schilobj.ftfrontendPortfolioexport(objLDCommon, tcGlobalxmlfile, ref tcOutputfile, bllBase.getDownloadPath()); else loDatatable = schilobj.Portfolioexport(objLDCommon, tcGlobalxmlfile, ref tcOutputfile, bllBase.getDownloadPath());
                    }
                    else
                    {
                        // Any other value goes to utinew.Globalposaddition, and tcOutputfile stays
                        // empty.
                        loDatatable = objbll.Globalposaddition(tcGlobalxmlfile, objLDCommon);
                    }
                }
                errormsg = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                    throw new Exception(errormsg);

            }
            finally
            {
                objbll.Dispose();
                objbll = null;
                payobj.Dispose();
                payobj = null;
                schilobj.Dispose();
                schilobj = null;
                DBConnection.Kill(objLDCommon);
            }
            return loDatatable;
        }

        /// <summary>
        /// SMS path only. It always calls EpiSms, whatever the file type field holds, and returns
        /// the result as the text "True" or "False".
        /// </summary>
        public string getGlobalposadditionStr(string tcGlobalxmlfile, string OptionType, out string tcOutputfile)
        {
            string sFileType = string.Empty;
            DateTime ldExchangeDate = new DateTime();
            int nAngleselection = 0;
            string callfrommenu = string.Empty;

            // Splits on the whole SEPERATOR string, unlike the per-character split in
            // getGlobalposaddition. Fewer than four fields leave the default DateTime and angle 0
            // to be passed to EpiSms.
            string[] globalValues = OptionType.Split(new string[] { _CommonConstants.SEPERATOR }, StringSplitOptions.None);

            if (globalValues != null && globalValues.Length >= 4)
            {
                sFileType = globalValues[0];
                ldExchangeDate = System.Convert.ToDateTime(globalValues[1]);
                nAngleselection = System.Convert.ToInt32(globalValues[2]);
                callfrommenu = globalValues[3];

            }
            string errormsg = string.Empty;

            tcOutputfile = string.Empty;
            bool lcChecksms = false;
            paymentrelease.paymentdetermination payobj = new paymentrelease.paymentdetermination();

            try
            {

                lcChecksms = payobj.EpiSms(0, objLDCommon, ldExchangeDate, tcGlobalxmlfile, bllBase.getDownloadPath(), nAngleselection);

                errormsg = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                    throw new Exception(errormsg);

            }
            finally
            {
                payobj.Dispose();
                payobj = null;
                DBConnection.Kill(objLDCommon);
            }
            return lcChecksms.ToString();
        }



        /// <summary>
        /// Real-time cost basis through Realglobaldetails. The scrip, strike price, option type,
        /// sort order and direction parameters reach the library as given.
        /// </summary>
        public DataTable getRealCashSegmentCostBasis(int tnEntireExchange, string tcEXchangeCode, int tnEntirebooktype, string tcBooktypeCode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcSubstring, string tchavingfilter, string tcFirmFilter, int tnMarkethistory, DateTime tdMarketdate, string tcProductfilter, string tcScripfilter, int tnShowpendingtrades = 0, int tnStrikeprice = 0, string tcOptiontype = "", string tcSortorder = "", int tnAscdesc = 0)
        {
            DataTable returnData = null;
            Realglobalreports.Realglobaldetails bll = new Realglobalreports.Realglobaldetails();
            Ldcommon.ldclasslibrary _AldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                bool tlontrade = false;
                // tnShowpendingtrades becomes true only when it is exactly 1; for example, 2 or 0
                // gives false.
                returnData = bll.Realgeteachtranprofitloss
                    (tnEntireExchange, tcEXchangeCode, tnEntirebooktype, tcBooktypeCode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
                        tnDatasessionid, tcBackend, tcClientfilter, tcSubstring, tchavingfilter, objLDCommon, tcFirmFilter, tnMarkethistory, tdMarketdate, (tnShowpendingtrades != 1 ? false : true), tcScripfilter, tnStrikeprice, tcOptiontype, tcSortorder, tnAscdesc);

                string gcErrormessage = objLDCommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                // Angles 4, 400 and 23 record CLIENT DETAILS with 2908; 2, 200, 115 and 215 record
                // MARK TO MARKET STATEMENT with 2907; 21 and 210 record SETTLEMENT PROFIT LOSS
                // with 2905. Any other angle records an empty module, empty text and 0.
                string tcExeModuleName = string.Empty; string tcExeMenuitemname = string.Empty; int tcExeMenutype = 0;
                if (tnAngleselection == 4 || tnAngleselection == 400 || tnAngleselection == 23)
                { tcExeModuleName = "TRAXLDGP"; tcExeMenuitemname = "CLIENT DETAILS"; tcExeMenutype = 2908; }
                if (tnAngleselection == 2 || tnAngleselection == 200 || tnAngleselection == 115 || tnAngleselection == 215)
                { tcExeModuleName = "TRAXLDGP"; tcExeMenuitemname = "MARK TO MARKET STATEMENT"; tcExeMenutype = 2907; }
                if (tnAngleselection == 21 || tnAngleselection == 210)
                { tcExeModuleName = "TRAXLDGP"; tcExeMenuitemname = "SETTLEMENT PROFIT LOSS"; tcExeMenutype = 2905; }

                string sExchangeCode = string.Empty; string sBookType = string.Empty;
                // Angle 1002 records nothing. Otherwise the first exchange and book-type codes are
                // recorded with the access source fixed at 1, and no client code is appended or
                // stored.
                if (tnAngleselection != 1002)
                {
                    if (tcEXchangeCode != null)
                    {
                        string[] sExchArray = tcEXchangeCode.Split(new char[] { ',' });
                        sExchangeCode = sExchArray[0];
                    }
                    if (tcBooktypeCode != null)
                    {
                        string[] sBookArray = tcBooktypeCode.Split(new char[] { ',' });
                        sBookType = sBookArray[0];
                    }
                    new dalLDClassLibrary(_CurrentUser).OptionHistory(tcExeModuleName, tcExeMenuitemname, tcExeMenutype, string.Empty, sExchangeCode, sBookType, 0, true, 1);
                }
                return returnData;
            }
            finally
            {
                bll.Dispose();
                bll.Dispose();
                bll = null;
                _AldeRia.Dispose();
                _AldeRia = null;
                DBConnection.Kill(objLDCommon);
            }

        }

    }
}
