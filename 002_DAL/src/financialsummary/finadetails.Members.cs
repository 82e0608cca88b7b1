/*
 * Every member here is a thin pass-through: it hands the session object's Ld_Procedure a procedure
 * name equal to its own, an empty string array, and its arguments as alternating name and value
 * pairs, then returns only the first table of the DataSet that comes back. No member checks,
 * converts or defaults any argument, so empty strings, zero flags and DateTime.MinValue reach the
 * procedure exactly as given. No member opens or closes a connection itself. The members share no
 * state; the ldclasslibrary passed in carries the session.
 */
using System;
using System.Data;
using Ldcommon;

namespace DAL.financialsummary
{
    /// <summary>
    /// The trial balance's report members. Each runs, through the session (ldclasslibrary.Ld_Procedure),
    /// a stored procedure of its name with the caller's values and returns the rows it answers.
    /// </summary>
    public partial class finadetails
    {
        /// <summary>
        /// The pairs follow the parameter order, except that loLdcommon, which only carries the
        /// call, is skipped. tnBalancegreaterthanzero, declared after loLdcommon, is sent last.
        /// Each quoted name sits directly before its value, so adding a parameter means adding
        /// both, or every later pair shifts by one place.
        /// </summary>
        public DataTable getFinGroupsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
            string tcSubstring, int tnIgnoreExchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode,
            string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter,
            ldclasslibrary loLdcommon, int tnBalancegreaterthanzero)
        {
            // The quoted names repeat the C# parameter names letter for letter, prefixes included,
            // so renaming a parameter in the signature leaves the name sent here unchanged unless
            // this string is edited too.
            DataSet loResult = loLdcommon.Ld_Procedure("getFinGroupsummary", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend,
                "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnIgnoreExchange", tnIgnoreExchange, "tcExchangecode", tcExchangecode, "tnEntirebranch", tnEntirebranch,
                "tcBranchcode", tcBranchcode, "tcFirmFilter", tcFirmFilter, "tnEntireZone", tnEntireZone,
                "tcZoneFilter", tcZoneFilter, "tnEntireRegion", tnEntireRegion, "tcRegionFilter", tcRegionFilter,
                "tnBalancegreaterthanzero", tnBalancegreaterthanzero);
            // Only Tables[0] is returned, and any further tables in the DataSet are dropped. A
            // null DataSet, or one with no tables, makes this line throw instead of returning an
            // empty table.
            return loResult.Tables[0];
        }

        /// <summary>
        /// Unlike getFinGroupsummary, this member takes tcMainfilter in place of tcMainstring and
        /// tcSubstring, and sends no tcDbfalias or tnIgnorefirmnumber. tcFirmFilter, declared after
        /// loLdcommon, goes out as the last pair.
        /// </summary>
        public DataTable getFinbranchdtsummary(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,
            int tnDatasessionid, string tcBackend, int tnIgnoreExchange, string tcExchangecode, int tnEntirebranch,
            string tcBranchcode, string tcMainfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion,
            string tcRegionFilter, ldclasslibrary loLdcommon, string tcFirmFilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getFinbranchdtsummary", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tnIgnoreExchange", tnIgnoreExchange,
                "tcExchangecode", tcExchangecode, "tnEntirebranch", tnEntirebranch, "tcBranchcode", tcBranchcode,
                "tcMainfilter", tcMainfilter, "tnEntireZone", tnEntireZone, "tcZoneFilter", tcZoneFilter,
                "tnEntireRegion", tnEntireRegion, "tcRegionFilter", tcRegionFilter, "tcFirmFilter", tcFirmFilter);
            // The table is returned as the procedure produced it; its column names and types come
            // from the procedure, not from this code.
            return loResult.Tables[0];
        }

        /// <summary>
        /// The widest member. Besides the date range and the zone, region, branch and exchange
        /// filters, it forwards tnIgnorestartdate, the club and margin-account flags,
        /// tnIgnoreSubBroker and the pair tcOptional and tnOptional, all as given.
        /// </summary>
        public DataTable getFinancialsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
            string tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange, string tcExchangecode, int tnEntirebranch,
            string tcBranchcode, string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion,
            string tcRegionFilter, ldclasslibrary loLdcommon, ldclasslibrary loLdmaster, ldclasslibrary loAlderia,
            int tnClubotheraccounts, int tnClubmarginaccounts, int tnIgnoreSubBroker, string tcOptional,
            int tnOptional, int tnIncludeMarginaccount)
        {
            // tnIgnorestartdate is sent right after tcSubstring, between the text filters and the
            // exchange pair, so from that point the order differs from getFinGroupsummary.
            DataSet loResult = loLdcommon.Ld_Procedure("getFinancialsummary", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend,
                "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnIgnorestartdate", tnIgnorestartdate, "tnIgnoreExchange", tnIgnoreExchange,
                "tcExchangecode", tcExchangecode, "tnEntirebranch", tnEntirebranch, "tcBranchcode", tcBranchcode,
                "tcFirmFilter", tcFirmFilter, "tnEntireZone", tnEntireZone, "tcZoneFilter", tcZoneFilter,
                "tnEntireRegion", tnEntireRegion, "tcRegionFilter", tcRegionFilter,
                "tnClubotheraccounts", tnClubotheraccounts, "tnClubmarginaccounts", tnClubmarginaccounts,
                "tnIgnoreSubBroker", tnIgnoreSubBroker, "tcOptional", tcOptional, "tnOptional", tnOptional,
                "tnIncludeMarginaccount", tnIncludeMarginaccount);
            return loResult.Tables[0];
        }

        /// <summary>
        /// Takes tnEntireexchange where most siblings take tnIgnoreExchange. It adds two further
        /// dates, tdCashBillDate and tdFoBillDate, which are sent after the region filter as the
        /// last two pairs.
        /// </summary>
        public DataTable getFinForsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
            string tcSubstring, int tnEntireexchange, string tcExchangecode, int tnEntirebranch, string tcBranchcode,
            string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter,
            ldclasslibrary loLdcommon, ldclasslibrary loLdmaster, ldclasslibrary loAlderia,
            DateTime tdCashBillDate, DateTime tdFoBillDate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getFinForsummary", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend,
                "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode, "tnEntirebranch", tnEntirebranch,
                "tcBranchcode", tcBranchcode, "tcFirmFilter", tcFirmFilter, "tnEntireZone", tnEntireZone,
                "tcZoneFilter", tcZoneFilter, "tnEntireRegion", tnEntireRegion, "tcRegionFilter", tcRegionFilter,
                "tdCashBillDate", tdCashBillDate, "tdFoBillDate", tdFoBillDate);
            return loResult.Tables[0];
        }

        /// <summary>
        /// Takes up to six exchange codes in separate slots, tcFirstexchange to tcSixthexchange,
        /// sent in that fixed order; every slot is sent, holding whatever string the caller passes.
        /// The branch filter here is named tcBranchFilter, and tnIgnoreSubBrok goes last.
        /// </summary>
        public DataTable getExchangewisedrcr(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcFirmFilter,
            string tcProductfilter, string tcFirstexchange, string tcSecondexchange, string tcThirdexchange,
            string tcFourthexchange, string tcFifthexchange, string tcSixthexchange, int tnEntireZone, string tcZoneFilter,
            int tnEntireRegion, string tcRegionFilter, int tnEntirebranch, string tcBranchFilter,
            ldclasslibrary loLdcommon, int tnIgnoreSubBrok)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getExchangewisedrcr", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend,
                "tcClientfilter", tcClientfilter, "tcFirmFilter", tcFirmFilter, "tcProductfilter", tcProductfilter,
                "tcFirstexchange", tcFirstexchange, "tcSecondexchange", tcSecondexchange,
                "tcThirdexchange", tcThirdexchange, "tcFourthexchange", tcFourthexchange,
                "tcFifthexchange", tcFifthexchange, "tcSixthexchange", tcSixthexchange,
                "tnEntireZone", tnEntireZone, "tcZoneFilter", tcZoneFilter, "tnEntireRegion", tnEntireRegion,
                "tcRegionFilter", tcRegionFilter, "tnEntirebranch", tnEntirebranch, "tcBranchFilter", tcBranchFilter,
                "tnIgnoreSubBrok", tnIgnoreSubBrok);
            return loResult.Tables[0];
        }

        /// <summary>
        /// The only member whose first pair is tnDatasessionid rather than the start date. It sends
        /// tcHavingfilter and tnGreaterthanzero and carries no zone, region, branch or exchange
        /// filters.
        /// </summary>
        public DataTable mulfinbalance(int tnDatasessionid, DateTime tdStartdate, DateTime tdEnddate,
            int tnAngleselection, string tcDbfalias, string tcBackend, string tcHavingfilter, int tnGreaterthanzero,
            string tcMainstring, string tcSubstring, string tcProductfilter, string tcFirmFilter,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("mulfinbalance", new string[0],
                "tnDatasessionid", tnDatasessionid, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnAngleselection", tnAngleselection, "tcDbfalias", tcDbfalias, "tcBackend", tcBackend,
                "tcHavingfilter", tcHavingfilter, "tnGreaterthanzero", tnGreaterthanzero,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tcProductfilter", tcProductfilter,
                "tcFirmFilter", tcFirmFilter);
            return loResult.Tables[0];
        }

        /// <summary>
        /// Takes a third date, tdLastdate, beside the start and end dates, plus tcSegmentselection
        /// and both tnIgnoreExchange and tnEntireexchange. tnIncludeholidays, declared after
        /// loLdcommon, is sent last.
        /// </summary>
        public DataTable getCurrentandfuturedrcr(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
            string tcSubstring, DateTime tdLastdate, int tnIgnoreExchange, string tcSegmentselection, string tcFirmFilter,
            string tcProductfilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion, string tcRegionFilter,
            int tnEntirebranch, string tcBranchfilter, int tnEntireexchange, string tcExchangecode,
            ldclasslibrary loLdcommon, int tnIncludeholidays)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getCurrentandfuturedrcr", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend,
                "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tdLastdate", tdLastdate, "tnIgnoreExchange", tnIgnoreExchange, "tcSegmentselection", tcSegmentselection,
                "tcFirmFilter", tcFirmFilter, "tcProductfilter", tcProductfilter, "tnEntireZone", tnEntireZone,
                "tcZoneFilter", tcZoneFilter, "tnEntireRegion", tnEntireRegion, "tcRegionFilter", tcRegionFilter,
                "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter, "tnEntireexchange", tnEntireexchange,
                "tcExchangecode", tcExchangecode, "tnIncludeholidays", tnIncludeholidays);
            return loResult.Tables[0];
        }
    }
}
