/*
 * Builds instrument-turnover, cross-month and extra-charge report tables for the current user by
 * passing filter parameters to report engines (Turnoverdetails.Turnover, crossmonth.crmth,
 * brokerage.brokqry). The constructor creates one ldclasslibrary instance, hands it to
 * DBConnection.Initconnection, and resolves a Database for the user. Each public method passes
 * that same instance to its engine and then reads gcErrormessage from it to find failures. A run
 * is logged through dalLDClassLibrary.OptionHistory, and an empty result is raised as a "NO DATA
 * FOUND" exception. Every public method ends by passing the shared instance to DBConnection.Kill
 * in a finally block, whether it returns or throws.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using Ldcommon;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace DAL
{
    public partial class DALCrossMonth
    {
        /// <summary>
        /// Database resolved for the current user by DBHelper in the constructor.
        /// </summary>
        Database gDatabase;
        /// <summary>
        /// Last error text copied from the shared library's gcErrormessage after a report call;
        /// each public method tests it with ErrorHelper.HasError and rethrows it as a plain
        /// Exception.
        /// </summary>
        string errormessage;
        /// <summary>
        /// Shared library object for this instance: created in the constructor, passed to
        /// Initconnection and to every report engine, read back for gcErrormessage, and passed to
        /// DBConnection.Kill in each method's finally block.
        /// </summary>
        ldclasslibrary objldclasslibrary = null;
        private modUser _CurrUserObj;

        /// <summary>
        /// Order matters here: the library must exist and CurrUserObj must be set before
        /// Initconnection and GetDatabase, since both calls take them as input. The string
        /// Initconnection returns is kept only in a local.
        /// </summary>
        public DALCrossMonth(modUser vCurrUserObj)
        {
            objldclasslibrary = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string strDb = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
            gDatabase = DBHelper.GetDatabase(CurrUserObj);
        }
        /// <summary>
        /// Private wrapper over _CurrUserObj, set once in the constructor and passed to
        /// DBConnection, DBHelper and dalLDClassLibrary.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// OptType picks the engine with case-sensitive Equals, so it must not be null. "DAILY"
        /// calls Instrumentturn with tcMainstring and the firm filter. "WEEKLY", "MONTHLY" and
        /// "CALENDAR" call Turndailpluscumcompare with an empty main string plus the ignore-firm
        /// and include-stock-price flags. After the engine runs, the error check, the history log
        /// and the empty-result check follow in that order.
        /// </summary>
        public DataTable Instrumentturn(int tnEntireDate, int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund, int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, string tcProductFilter, int tnInclstkprice, string OptType)
        {

            DataTable vResult = null;
            try
            {
                // The flag reads inverted: 1 means no product filter, 0 means filter by
                // product_filter. For example, "" gives 1 with an empty filter, and "X" gives 0
                // with "X". A null tcProductFilter is not equal to "", so it gives 0 with a null
                // filter.
                int bool_product_filter = 1;
                string product_filter = string.Empty;
                if (tcProductFilter != "")
                {
                    bool_product_filter = 0;
                    product_filter = tcProductFilter;
                }
                Ldcommon.ldclasslibrary library = new Ldcommon.ldclasslibrary();
                Turnoverdetails.Turnover toverdetails = new Turnoverdetails.Turnover();
                if (OptType.Equals("DAILY"))
                    vResult = toverdetails.Instrumentturn(tnEntireDate, tdStartdate, tdEnddate, tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tcMainstring, bool_product_filter, product_filter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tnAngleselection, objldclasslibrary,tcFirmFilter);
                else if (OptType.Equals("WEEKLY") || OptType.Equals("MONTHLY") || OptType.Equals("CALENDAR"))
                    vResult = toverdetails.Turndailpluscumcompare(tnEntireDate, tdStartdate, tdEnddate, tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, "", bool_product_filter, product_filter, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tnAngleselection, objldclasslibrary,tnIgnorefirmnumber,tcFirmFilter,tnInclstkprice);

                // Checked before the history block, so a report whose engine set an error message
                // throws here and is not logged.
                errormessage = objldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);

                #region Option_History
                // All four options log the same date-range text and the same history key; only
                // menuid differs. The DateTime values are concatenated with their default
                // ToString, so the text follows the current culture's date format.
                string strMenuFilterDet = string.Empty;
                string keyHistory = string.Empty;
                int menuid = 0;

                if (OptType.Equals("DAILY"))
                { strMenuFilterDet = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)"; ; keyHistory = "InstrumentTurncover"; menuid = 1706; }
                else if (OptType.Equals("WEEKLY"))
                { strMenuFilterDet = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)"; ; keyHistory = "InstrumentTurncover"; menuid = 1004; }
                else if (OptType.Equals("MONTHLY"))
                {strMenuFilterDet = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)"; ; keyHistory = "InstrumentTurncover"; menuid = 1324;}
                else if (OptType.Equals("CALENDAR"))
                {strMenuFilterDet = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)";; keyHistory = "InstrumentTurncover"; menuid = 1344;}

                // Only the first entry of a comma-separated code list is kept for the log. For
                // example, "A,B" gives "A", "" gives "", and null leaves the empty string.
                string tcNewExchange = string.Empty;
                if(tcExchangecode!=null)
                {
                    var varExchDetails = tcExchangecode.Split(',');
                    tcNewExchange = varExchDetails[0];
                }
                string tcNewBooktype = string.Empty;
                if (tcBooktypecode != null)
                {
                    var varbookTypeDetails = tcBooktypecode.Split(',');
                    tcNewBooktype = varbookTypeDetails[0];
                }
                // Logs this run under keyHistory and menuid with the reduced exchange and book
                // type codes and the start settlement number.
                dalLDClassLibrary dalLDClass = new dalLDClassLibrary(CurrUserObj);
                dalLDClass.OptionHistory(keyHistory, strMenuFilterDet, menuid, string.Empty, tcNewExchange, tcNewBooktype, tnStartsettlement, true);

                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);

                #endregion

                // An empty table is turned into an exception rather than returned, so callers must
                // catch the "NO DATA FOUND" message to tell "no rows" apart from success.
                if (vResult.Rows.Count <= 0)
                    throw new Exception("NO DATA FOUND");

                return vResult;
            }
            finally
            {
                // Runs after a normal return and after every throw above, including "NO DATA
                // FOUND" and engine errors.
                DBConnection.Kill(objldclasslibrary);                      
            }
        }

        /// <summary>
        /// OptType must exactly match one of nine case-sensitive labels such as "Family", "Branch",
        /// "Client" or "Team Leader". Unlike the other two methods, this one logs option history
        /// before running the report. A run is therefore recorded even when the engine later fails
        /// or returns no rows.
        /// </summary>
        public DataTable getCrossmonth(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund, int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, string tcProductFilter, int tnInclstkprice, string OptType)
        {
            DataTable vResult = null;
            try
            {

                #region Option_History

                string strMenu = string.Empty;
                string keyHistory = string.Empty;
                int menuid = 0;

                // Every option logs the same date-range text; only the history key and menuid
                // change per option.
                if (OptType == "Family")
                { strMenu = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)";; keyHistory = "Family-CrossMonth"; menuid = 1378; }
                else if (OptType == "Branch")
                { strMenu = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)"; keyHistory = "Branch-CrossMonth"; menuid = 1122; }
                else if (OptType == "Client")
                {strMenu = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)"; keyHistory = "Client-CrossMonth"; menuid = 1120;}
                else if (OptType == "Introducer")
                {strMenu = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)"; keyHistory = "Introducer-CrossMonth"; menuid = 1988;}
                else if (OptType == "Team Leader")
                {strMenu = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)"; keyHistory = "Team Leader-CrossMonth"; menuid = 1992;}
                else if (OptType == "Dealer")
                {strMenu = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)"; keyHistory = "Delay-CrossMonth"; menuid = 1371;}
                else if (OptType == "Region")
                {strMenu = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)"; keyHistory = "Region-CrossMonth"; menuid = 1326;}
                else if (OptType == "Zone")
                {strMenu = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)"; keyHistory = "Zone-CrossMonth"; menuid = 1346;}
                else if (OptType == "Galtedor Delay charge crossmonth")
                {strMenu = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)"; keyHistory = "delayaed-CrossMonth"; menuid = 2688;}
                
                // The first comma-separated exchange and book type entries are extracted here in
                // the same way as in Instrumentturn.
                string tcNewExchange = string.Empty;
                if (tcExchangecode != null)
                {
                    var varExchDetails = tcExchangecode.Split(',');
                    tcNewExchange = varExchDetails[0];
                }
                string tcNewBooktype = string.Empty;
                if (tcBooktypecode != null)
                {
                    var varbookTypeDetails = tcBooktypecode.Split(',');
                    tcNewBooktype = varbookTypeDetails[0];
                }
                // Records the run under the chosen key and menu id before any report data is
                // fetched.
                dalLDClassLibrary dalLDClass = new dalLDClassLibrary(CurrUserObj);
                dalLDClass.OptionHistory(keyHistory, strMenu, menuid, string.Empty, tcExchangecode, tcBooktypecode, tnStartsettlement, true);
                
                #endregion

                // Each get*crossmonth call receives the same filter list plus the shared library
                // for error reporting. The delay-charge variant takes a shorter list without book
                // type, settlement range, SEBI turnover, refund adjustment or stock-price flags.
                crossmonth.crmth crossmonthobj = new crossmonth.crmth();
                if (OptType == "Family")
                    vResult = crossmonthobj.getFamilycrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, objldclasslibrary,tcProductFilter, tnInclstkprice);
                else if (OptType == "Branch")
                    vResult = crossmonthobj.getBranchcrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, objldclasslibrary,tcProductFilter, tnInclstkprice);
                else if (OptType == "Client")
                {
                    // The Client variant alone takes an extra option argument, fixed at 0 here.
                    int crossmonthoption =0;
                    vResult = crossmonthobj.getClientcrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, objldclasslibrary, tcProductFilter, tnInclstkprice, crossmonthoption);
                }
                else if (OptType == "Introducer")
                    vResult = crossmonthobj.getIntroducercrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, objldclasslibrary,tcProductFilter, tnInclstkprice);
                else if (OptType == "Team Leader")
                    vResult = crossmonthobj.getTeamleadercrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, objldclasslibrary,tcProductFilter, tnInclstkprice);
                else if (OptType == "Dealer")
                    vResult = crossmonthobj.getDealercrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, objldclasslibrary,tcProductFilter, tnInclstkprice);
                else if (OptType == "Region")
                    vResult = crossmonthobj.getRegioncrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, objldclasslibrary,tcProductFilter, tnInclstkprice);
                else if (OptType=="Zone")
                    vResult = crossmonthobj.getZonalcrossmonth(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnSebiturnover, tnAdjustrefund, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, objldclasslibrary, tcProductFilter, tnInclstkprice);
                else if (OptType == "Galtedor Delay charge crossmonth")
                    vResult = crossmonthobj.getdelayaedchargescrossmonth(tnEntireexchange, tcExchangecode, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnIgnoreexchange, tnPreviousyear, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, objldclasslibrary, tcProductFilter);
                // The engine reports failure only through the shared library's gcErrormessage, so
                // it is read back after the call and rethrown.
                errormessage = objldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);

                // An empty table is raised as "NO DATA FOUND", the same as in Instrumentturn.
                if (vResult.Rows.Count <= 0)
                    throw new Exception("NO DATA FOUND");

                return vResult;
            }
            finally
            {
                // Runs on every exit path, so the shared library is always handed to Kill, even if
                // OptionHistory or the engine throws.
                DBConnection.Kill(objldclasslibrary);                      
            }
            
        }

        /// <summary>
        /// A single fixed report: it runs getExtralevies, checks for an engine error, logs history,
        /// and then rejects an empty result. The product selection is passed through unchanged as
        /// tnEntireproduct and tnProductcode, not converted into a flag-and-filter pair as in
        /// Instrumentturn.
        /// </summary>
        public DataTable getExtraCharges(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, int tnEntireproduct, string tnProductcode)
        {
            DataTable vResult = null;
            try
            {
                // The history text and key are built before the query so that they are ready for
                // the log step after it.
                string strMenu = "For the date between " + tdStartdate + " and " + tdEnddate + "(Settlement date will get ignored)";
                string keyHistory = "ExtraCharges-CrossMonth"; int menuid = 1274;

                // getExtralevies receives the shared library so that its error text can be read
                // back from gcErrormessage below.
                brokerage.brokqry brkQry = new brokerage.brokqry();
                vResult = brkQry.getExtralevies(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndsettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tnEntireZone, tcZonefilter, tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, objldclasslibrary, tnEntireproduct, tnProductcode);
                // This check comes before logging, so a failed query is not recorded in option
                // history.
                errormessage = objldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                {
                    throw new Exception(errormessage);
                }

                #region Option_History

                // The first comma-separated exchange and book type entries are extracted here,
                // with null left as an empty string.
                string tcNewExchange = string.Empty;
                if (tcExchangecode != null)
                {
                    var varExchDetails = tcExchangecode.Split(',');
                    tcNewExchange = varExchDetails[0];
                }
                string tcNewBooktype = string.Empty;
                if (tcBooktypecode != null)
                {
                    var varbookTypeDetails = tcBooktypecode.Split(',');
                    tcNewBooktype = varbookTypeDetails[0];
                }
                // Records this run under the fixed extra-charges key and menu id after the query
                // has succeeded.
                dalLDClassLibrary dalLDClass = new dalLDClassLibrary(CurrUserObj);
                dalLDClass.OptionHistory(keyHistory, strMenu, menuid, string.Empty, tcExchangecode, tcBooktypecode, tnStartsettlement, true);
                #endregion

                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);

                // An empty table throws "NO DATA FOUND" instead of being returned.
                if (vResult.Rows.Count <= 0)
                    throw new Exception("NO DATA FOUND");

                return vResult;
            }
            finally
            {
                // Runs whether the method returns or throws, passing the shared library to Kill.
                DBConnection.Kill(objldclasslibrary);
            }
        }
    }
}
