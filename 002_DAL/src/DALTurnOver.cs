/*
 * Runs turnover-style and client-scrip reports against the brokerage data layer for one user and
 * returns each result as a DataTable. The constructor sets up the database connection through a
 * shared error reporter, which every query then receives and which is read for errors afterwards.
 * GetTurnover maps its report type to an audit label and form id, writes a history entry, then
 * routes to the dashboard or brokerage query. GetClientScrip runs its query first and writes
 * history only after the error check passes. Both methods turn reported errors and empty results
 * into exceptions and close the connection in a finally block.
 */
using System;
using System.Data;
using System.Data.Common;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DAL;
using Oracle.ManagedDataAccess.Client;
using brokerage;
using clientdashboard;

namespace DAL
{
    /// <summary>
    /// Wraps report queries for one user; each public call creates its own query objects and
    /// releases them before returning or throwing.
    /// </summary>
    public class DALTurnOver : DalDispose
    {
        /// <summary>
        /// The user passed to the constructor; it is used both to open the connection and to build
        /// each audit history entry.
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the error text last read from objErrRep after a query; both report methods
        /// overwrite it before checking it.
        /// </summary>
        private string mcErrormsg;
        /// <summary>
        /// Shared error reporter and connection handle: the constructor passes it to
        /// DBConnection.Initconnection, every query receives it, and each finally block passes it
        /// to DBConnection.Kill.
        /// </summary>
        Ldcommon.ldclasslibrary objErrRep = null;
        /// <summary>
        /// The reporter must exist before Initconnection runs, because the connection is set up
        /// against it together with the stored user and an empty string argument.
        /// </summary>
        public DALTurnOver(Model.modUser vCurrUserObj)
        {
            objErrRep = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            String lcRetval = DBConnection.Initconnection(CurrUserObj, objErrRep, "");
        }
        //********************************************************************************
        public DataTable GetTurnover(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
                                        int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate,
                                        int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend,
                                        string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund,
                                        string tcFirmFilter, int tnEntireZone, string tcZonefilter, int tnEntireregion,
                                        string tcRegionfilter, int tnEntirebranch, string tcBranchFilter, int tnEntireproduct,
                                        string tcProductFilter, string OptType, int tnIncludeotherincome, int tnTopXnumber, int tnMethodtype, string tcClientCode = "")
        {
            // Stays null unless one of the query branches assigns it.
            DataTable loDt = null;
            // Both query objects are created before the try block, even though each call uses only
            // one of them, so that the finally block can always release them.
            clientdashboard.clientdashboard Dal = new clientdashboard.clientdashboard();
            brokerage.brokqry BrokDal = new brokerage.brokqry();
            try
            {

                // Audit Report Start
                string mMainString = String.Empty;
                // The audit title, main string and form id keep these empty or zero defaults when
                // OptType matches none of the known report types.
                string mstrUserHistoryAudit = String.Empty;
                int mintSystemFormId = 0;

                // Only TURNOVER depends on a client code; every other report type gets a fixed
                // label followed by its start and end dates, and its own form id.
                if (OptType == "TURNOVER")
                {
                    if (!string.IsNullOrWhiteSpace(tcClientCode))
                    {
                        // Only angle selections 1012 and 1013 set a main string, and each uses
                        // just the first comma-separated client code, so "C1,C2" with 1012 gives
                        // "Client Turnover Code:C1". Any other angle leaves the main string empty,
                        // but the title "Client Turnover" and form id 2775 below still apply.
                        if (tnAngleselection == 1012)
                            mMainString = "Client Turnover Code:" + (!string.IsNullOrWhiteSpace(tcClientCode) ? tcClientCode.Split(',').GetValue(0) : "");
                        else if (tnAngleselection == 1013)
                            mMainString = "Branch wise Client Turnover Code:" + (!string.IsNullOrWhiteSpace(tcClientCode) ? tcClientCode.Split(',').GetValue(0) : "");

                        mstrUserHistoryAudit = "Client Turnover";
                        mintSystemFormId = 2775;
                    }
                    else
                    {
                        mMainString = "Turnover";
                        // The dates use the "dd/MMM/yyyy" pattern: two-digit day, month
                        // abbreviation from the current culture, four-digit year, separated by the
                        // culture's date separator.
                        mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                        mstrUserHistoryAudit = "Report";
                        mintSystemFormId = 580;
                    }
                }
                else if (OptType == "DEALERWISEPERFORMANCE")
                {
                    mMainString = "Dealerwise Performance";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 582;
                }

                // These are separate if statements rather than an else-if chain, but every
                // compared value is a different literal, so at most one block assigns the audit
                // values.
                if (OptType == "EXCHANGETURNOVER")
                {
                    mMainString = "Exchange turnover";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 913;
                }
                if (OptType == "GENERATEEXCHANGEDATA")
                {
                    mMainString = "Exchange Data File Generation";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 927;
                }
                if (OptType == "BOOKTYPEWISETURNOVER")
                {
                    mMainString = "Booktypewise Turnover";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 991;
                }
                if (OptType == "CLIENTWISETURNOVER")
                {
                    mMainString = "Clientwise Turnover";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 547;
                }
                if (OptType == "USERLOGINREPORT")
                {
                    mMainString = "Userlogin Report";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 1320;
                }
                if (OptType == "USERLOGINTAD")
                {
                    mMainString = "Userlogin Turnover Analysis";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 1332;
                }
                if (OptType == "USERLOGINTADCLIENTWISE")
                {
                    mMainString = "Userlogin Turnover Analysis(Client Wise)";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 1369;
                }
                if (OptType == "REALTIMETAD")
                {
                    mMainString = "Real Time TAD";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 915;
                }
                if (OptType == "REALTIMETAD_Valranex")
                {
                    mMainString = "Real Time TAD Valranex";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 929;
                }
                if (OptType == "EXPIRYDATEWISETAD")
                {
                    mMainString = "Expirydate wise TAD";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 1342;
                }
                if (OptType == "CLIENTANALYTICS")
                {
                    mMainString = "Client Analytics";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 1002;
                }
                if (OptType == "TRANSTAD")
                {
                    mMainString = "Trans wise TAD";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 377;
                }
                if (OptType == "PROFITANDLOSS")
                {
                    mMainString = "Profit & Loss";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 930;
                }
                if (OptType == "CLIENTWISEPROFITANDLOSS")
                {
                    mMainString = "Clientwise Profit & Loss";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 1990;
                }
                if (OptType == "CLOSEOUTPANDLLOSS")
                {
                    mMainString = "Closeout Profit & Loss";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 1986;
                }
                if (OptType == "CLOSEOUTRISKPANDLLOSS")
                {
                    mMainString = "Closeout Risk Profit & Loss";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 1322;
                }
                if (OptType == "CARRY FORWARD")
                {
                    mMainString = "Carry Forward";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 555;
                }
                if (OptType == "CLIENTREGISTRATIONSTATISTICS")
                {
                    mMainString = "Client registration statistics";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 1654;
                }
                if (OptType == "XBRLCLIENTTURNOVER")
                {
                    mMainString = "XBRL Client Turnover";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 993;
                }
                if (OptType == "XBRLCLIENTTPROFITANDLOSS")
                {
                    mMainString = "XBRL Client Profit&Loss";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 557;
                }
                if (OptType == "OPTTYPE922")
                {
                    mMainString = "Report 922";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 922;
                }
                // Both report types write the same "Dealer Performance" label and form id 2924,
                // and below they share the dealer-performance query.
                if (OptType == "EXCHANGESPECIFIC" || OptType == "DEALERPERFORMANCE")
                {
                    mMainString = "Dealer Performance";
                    mMainString += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                    mstrUserHistoryAudit = "Report";
                    mintSystemFormId = 2924;
                }
                // end

                string tcExchangecode1 = string.Empty;
                // The history entry takes only the first comma-separated exchange code. "A,B"
                // gives "A", an empty string gives an empty string, and null keeps the empty
                // default.
                if (tcExchangecode != null)
                {
                    String[] strlist = tcExchangecode.Split(new char[] { ',' });
                    tcExchangecode1 = strlist[0];
                }

                string tcBooktypecode1 = string.Empty;
                // Same first-item rule as the exchange code, applied to the book type list.
                if (tcBooktypecode != null)
                {
                    String[] strlist = tcBooktypecode.Split(new char[] { ',' });
                    tcBooktypecode1 = strlist[0];
                }

                // new addon for history
                dalLDClassLibrary msg = new dalLDClassLibrary(CurrUserObj);
                // History is written before any query runs. A failed query, an empty result, or an
                // unrecognised OptType still leaves an entry; in the last case it carries the
                // empty defaults and form id 0.
                msg.OptionHistory(mstrUserHistoryAudit, mMainString, mintSystemFormId, "", tcExchangecode1, tcBooktypecode1, tnStartsettlement, true, 1);


                // A non-blank client code sends TURNOVER to the client dashboard query, which
                // receives the full client code list. With a blank code, TURNOVER falls through to
                // the brokerage turnover query below.
                if (!string.IsNullOrWhiteSpace(tcClientCode) && OptType == "TURNOVER")
                {
                    loDt = Dal.getTurnplusbrok(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode,
                                                       tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate,
                                                       tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                                       tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, objErrRep,
                                                       tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion,
                                                       tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntireproduct,
                                                       tcProductFilter, tnIncludeotherincome, tnTopXnumber, tnMethodtype, tcClientCode);
                }
                else
                {
                    Ldcommon.ldclasslibrary Dal1 = new Ldcommon.ldclasslibrary();
                    // All listed report types share one brokerage query and differ only in the
                    // parameters the caller passes, such as the angle selection and method type.
                    if (OptType == "EXCHANGETURNOVER" || OptType == "CLIENTWISETURNOVER" || OptType == "BOOKTYPEWISETURNOVER"
                        || OptType == "USERLOGINREPORT" || OptType == "USERLOGINTAD" || OptType == "USERLOGINTADCLIENTWISE"
                        || OptType == "GENERATEEXCHANGEDATA" || OptType == "REALTIMETAD" || OptType == "REALTIMETAD_Valranex"
                        || OptType == "EXPIRYDATEWISETAD" || OptType == "CLIENTANALYTICS" || OptType == "TRANSTAD"
                        || OptType == "CLOSEOUTPANDLLOSS" || OptType == "TURNOVER" || OptType == "XBRLCLIENTTURNOVER"
                        || OptType == "CARRY FORWARD" || OptType == "REALTIMETAD" || OptType == "PROFITANDLOSS"
                        || OptType == "CLOSEOUTRISKPANDLLOSS" || OptType == "CLIENTWISEPROFITANDLOSS"
                        || OptType == "XBRLCLIENTTPROFITANDLOSS" || OptType == "DEALERWISEPERFORMANCE"
                        || OptType == "CLIENTREGISTRATIONSTATISTICS" || OptType == "OPTTYPE922")
                    {
                        // The three trailing arguments are fixed as "", "" and 0 for every report
                        // type routed here.
                        loDt = BrokDal.getTurnplusbrok(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode,
                                                        tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate,
                                                        tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                                        tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, objErrRep,
                                                        tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion,
                                                        tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntireproduct,
                                                        tcProductFilter, tnIncludeotherincome, tnTopXnumber, tnMethodtype, "", "", 0);
                    }
                    else if (OptType == "EXCHANGESPECIFIC" || OptType == "DEALERPERFORMANCE")
                    {
                        // Here the fixed values 0 and "" sit before tnMethodtype, so the argument
                        // order after tnTopXnumber differs from the turnover call above.
                        loDt = BrokDal.getDealerPerformance(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode,
                                                        tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate,
                                                        tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                                        tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, objErrRep,
                                                        tcFirmFilter, tnEntireZone, tcZonefilter, tnEntireregion,
                                                        tcRegionfilter, tnEntirebranch, tcBranchFilter, tnEntireproduct,
                                                        tcProductFilter, tnIncludeotherincome, tnTopXnumber, 0, "", tnMethodtype);
                    }
                    else
                    {
                        // Reached only for a report type neither branch recognises; the audit
                        // entry has already been written by this point.
                        throw new Exception("No Option to Get Report!");
                    }
                }

                // The query reports failures through objErrRep rather than by throwing. This
                // message must be checked before the row count, so that a failure surfaces with
                // its own text.
                mcErrormsg = objErrRep.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormsg))
                {
                    throw new Exception(mcErrormsg);
                }
                // An empty table is never returned: no rows becomes an exception, so callers see
                // both failures and empty results as exceptions.
                if (loDt.Rows.Count <= 0)
                {
                    throw new Exception("No Conditional field Data selected. Please Verify...");
                }
                return loDt;

            }
            finally
            {
                // Runs on success and on every throw. It closes the connection tied to objErrRep
                // and disposes the query objects that are disposable (the dashboard query is not).
                DBConnection.Kill(objErrRep);
                (Dal as IDisposable)?.Dispose();
                // Clearing the local reference after disposal ensures the finally block cannot
                // touch the object again.
                Dal = null;
                ((IDisposable)BrokDal).Dispose();
                BrokDal = null;
            }
        }

        /// <summary>
        /// Runs the client scrip position query, with filters passed through unchanged, and records
        /// a "Client Scrip Position" history entry under form id 1646.
        /// </summary>
        public DataTable GetClientScrip(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
                                        int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate,
                                        int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend,
                                        string tcDbfalias, string tcMainstring, string tcSubstring, string tcTransactiontype,
                                        int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
                                        int tnEntirebranch, string tcBranchFilter, string tcFirmFilter, string OptType, string tcProductFilter)
        {
            // Stays null unless the query assigns it.
            DataTable loDt = null;
            // Created before the try block so that the finally block can always dispose it.
            brokerage.brokqry Dal = new brokerage.brokqry();
            try
            {
                // The query receives objErrRep and reports failures through it, so its message is
                // checked straight after this call.
                loDt = Dal.getClientscripbrok(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode,
                                              tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate,
                                              tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend,
                                              tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype,
                                              tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter,
                                              tnEntirebranch, tcBranchFilter, tcFirmFilter, objErrRep, tcProductFilter);

                // Unlike GetTurnover, this check comes before the audit step, so a query error
                // throws and no history entry is written.
                mcErrormsg = objErrRep.gcErrormessage;
                if (ErrorHelper.HasError(mcErrormsg))
                {
                    throw new Exception(mcErrormsg);
                }

                // Audit Report Start
                string tcMainStrings = "Client Scrip Position";
                // The main string uses the same label, start date and end date layout as the
                // turnover reports.
                tcMainStrings += ", StartDate:" + tdStartdate.ToString("dd/MMM/yyyy") + ", EndDate:" + tdEnddate.ToString("dd/MMM/yyyy") + ", Report";
                String mstrUserHistoryAudit = "Report";
                int mintSystemFormId = 1646;

                // Only the first comma-separated exchange code goes into the history entry, and
                // null gives an empty string.
                string tcExchangecode1 = string.Empty;
                if (tcExchangecode != null)
                {
                    String[] strlist = tcExchangecode.Split(new char[] { ',' });
                    tcExchangecode1 = strlist[0];
                }

                // Book type codes follow the same first-item rule, with null giving an empty
                // string.
                string tcBooktypecode1 = string.Empty;
                if (tcBooktypecode != null)
                {
                    String[] strlist = tcBooktypecode.Split(new char[] { ',' });
                    tcBooktypecode1 = strlist[0];
                }

                // new addon for history
                dalLDClassLibrary msg = new dalLDClassLibrary(CurrUserObj);
                // History is written after the error check but before the row count check, so a
                // query that succeeds with no rows is still logged.
                msg.OptionHistory(mstrUserHistoryAudit, tcMainStrings, mintSystemFormId, "", tcExchangecode1, tcBooktypecode1,
                                  tnStartsettlement, true, 1);
                // As in GetTurnover, no rows becomes an exception rather than an empty table.
                if (loDt.Rows.Count <= 0)
                {
                    throw new Exception("No Conditional field Data selected. Please Verify...");
                }
                return loDt;
            }
            finally
            {
                // Runs on success and on every throw, closing the connection tied to objErrRep and
                // disposing the query object.
                DBConnection.Kill(objErrRep);
                ((IDisposable)Dal).Dispose();
                Dal = null;
            }
        }
    }
}
