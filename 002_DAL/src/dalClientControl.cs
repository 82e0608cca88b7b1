/*
 * Reads client control data for the firm of the user given at construction. The two read methods
 * hand their arguments, with that user's FirmNumber, to a stored procedure of matching name over a
 * database resolved once in the constructor, and return its table. The breakup does not use that
 * database. Each call makes its own library object, opens a session on it, runs the breakup and
 * kills the session again. No state changes after construction, so one instance can serve any
 * number of calls in any order.
 */
using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// Client control: the control sheet of the clients under the screen's filters, a client's
    /// mail addresses, and the holdings and span breakup of one client (computed by the
    /// library's clctrl over the session opened here).
    /// </summary>
    public class dalClientControl
    {
        /// <summary>
        /// Resolved once from the user. Only ClientControl and GetClientEmailDetails run over it;
        /// Clientcontrolbreakup opens a separate session.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        /// <summary>
        /// Its FirmNumber fills ICFIRMNUMBER in both procedure calls, and it is also handed to
        /// DBConnection.Initconnection when the breakup's session is opened.
        /// </summary>
        private Model.modUser CurrUserObj;

        public dalClientControl(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        public DataTable ClientControl(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection, int tnDatasessionid, string tcBackend,
            string tcDbfalias, string tcMainstring, string tcSubstring, int tnIgnorefirmnumber, int tnIgnoresubbroker, DateTime tdSpandate,
            int tnApplycredit, int tnIncludebenbalance, DateTime tdPoadate, string tcFirmfilter, int tnEntireZone, string tcZoneFilter,
            int tnEntireRegion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, string tcFamilyfilter, string tcSubgroupfilter,
            string tcTeamleaderfilter, string tcIntroducerfilter, string tcRelmanagerfilter, string tcDealerfilter, DateTime tdMarketdate,
            int tnUptodate, int tnApprovedscrips, string PreFinancialYear, int tnIgnoreCuspastocks, int tnIncludecashmargin, int tnCompletemaster)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_CLIENTCONTROL",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "IDSTARTDATE", tdStartdate, "IDENDDATE", tdEnddate, "INANGLESELECTION", tnAngleselection,
                "INDATASESSIONID", tnDatasessionid, "ICBACKEND", tcBackend, "ICDBFALIAS", tcDbfalias, "ICMAINSTRING", tcMainstring,
                "ICSUBSTRING", tcSubstring, "INIGNOREFIRMNUMBER", tnIgnorefirmnumber, "INIGNORESUBBROKER", tnIgnoresubbroker,
                "IDSPANDATE", tdSpandate, "INAPPLYCREDIT", tnApplycredit, "ININCLUDEBENBALANCE", tnIncludebenbalance, "IDPOADATE", tdPoadate,
                "ICFIRMFILTER", tcFirmfilter, "INENTIREZONE", tnEntireZone, "ICZONEFILTER", tcZoneFilter, "INENTIREREGION", tnEntireRegion,
                "ICREGIONFILTER", tcRegionfilter, "INENTIREBRANCH", tnEntirebranch, "ICBRANCHFILTER", tcBranchfilter,
                "ICFAMILYFILTER", tcFamilyfilter, "ICSUBGROUPFILTER", tcSubgroupfilter, "ICTEAMLEADERFILTER", tcTeamleaderfilter,
                "ICINTRODUCERFILTER", tcIntroducerfilter, "ICRELMANAGERFILTER", tcRelmanagerfilter, "ICDEALERFILTER", tcDealerfilter,
                "IDMARKETDATE", tdMarketdate, "INUPTODATE", tnUptodate, "INAPPROVEDSCRIPS", tnApprovedscrips,
                "ICPREFINANCIALYEAR", PreFinancialYear, "INIGNORECUSPASTOCKS", tnIgnoreCuspastocks,
                "ININCLUDECASHMARGIN", tnIncludecashmargin, "INCOMPLETEMASTER", tnCompletemaster);
        }

        /// <summary>
        /// Returns the procedure's rows for the given client code, always within the current user's
        /// firm.
        /// </summary>
        public DataTable GetClientEmailDetails(string cClientCode)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_CLIENTEMAILDETAILS",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICCLIENTCODE", cClientCode);
        }

        /// <summary>
        /// Runs the library's breakup over a session of its own, closed again before returning;
        /// a message the library leaves in gcErrormessage is raised.
        /// </summary>
        public DataSet Clientcontrolbreakup(int tnAngleselection, string tcMainstring, string tcSubstring, string tcFirmFilter, DateTime tdPoadate, int tnProductgroup, string tcClientcode, string tcBranchcode, int tnIgnorecusaaccount, double tnAboveage, DateTime tdMarketdate, DateTime tdSpandate)
        {
            // A new library object is made on every call, so its session and its gcErrormessage
            // belong to this call alone.
            Ldcommon.ldclasslibrary loLdcommon = new Ldcommon.ldclasslibrary();
            try
            {
                // Runs before clctrl because the library object is passed into the breakup and
                // must already carry the opened session.
                DBConnection.Initconnection(CurrUserObj, loLdcommon, string.Empty);
                DataSet ds = new clientcontroldetails.clctrl().Clientcontrolbreakup("ORACLE", 1, tnAngleselection, tcMainstring, tcSubstring, tcFirmFilter, tdPoadate, loLdcommon, tnProductgroup, tcClientcode, tcBranchcode, tnIgnorecusaaccount, tnAboveage, tdMarketdate, tdSpandate);
                // A message of exactly "OK" never throws, even if HasError would flag it. Any
                // other message that HasError accepts is raised, and the finally block still kills
                // the session.
                if (loLdcommon.gcErrormessage != "OK" && ErrorHelper.HasError(loLdcommon.gcErrormessage))
                    throw new Exception(loLdcommon.gcErrormessage);
                return ds;
            }
            finally
            {
                // Runs on both the return path and the throw path, so the session opened above
                // never outlives this call.
                DBConnection.Kill(loLdcommon);
            }
        }
    }
}
