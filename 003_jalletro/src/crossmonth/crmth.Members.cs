/*
 * Exposes eight cross-month turnover reports. Each one is a thin wrapper that forwards its
 * arguments unchanged to a stored procedure of the same name, through the ldclasslibrary session
 * the caller passes in. Every method builds the call the same way: the procedure name, an empty
 * string array, then alternating quoted parameter names and values. It returns a copy of the first
 * table of the result. Apart from the procedure name, the methods differ only in
 * getClientcrossmonth, which takes and forwards one extra option. The class keeps no state, so the
 * methods can be called in any order; all they share is the session object supplied by the caller.
 */
using System;
using System.Data;
using Ldcommon;

namespace crossmonth
{
    /// <summary>
    /// The cross-month turnover reports DAL asks crmth for, one a grouping: each runs the stored
    /// procedure of its name through the session (ldclasslibrary.Ld_Procedure) and returns the
    /// rows it gives; the status is left in the session's gcErrormessage.
    /// </summary>
    public partial class crmth
    {
        /// <summary>The turnover of each family month by month across the period.</summary>
        public DataTable getFamilycrossmonth(
            int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund,
            int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon,
            string tcProductFilter, int tnInclstkprice)
        {
            // After the empty array, the arguments go as pairs, each quoted name followed by its
            // value. They follow the signature's order with loLdcommon left out, since the session
            // runs the call and is not a parameter of it. Tables[0] takes only the first table of
            // the returned set. Copy gives a table with the same columns and rows that belongs to
            // no DataSet. The caller can therefore change it, or add it to another DataSet,
            // without touching the set the call returned.
            return loLdcommon.Ld_Procedure("getFamilycrossmonth", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcDbfalias", tcDbfalias,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnIgnoreexchange", tnIgnoreexchange,
                "tnSebiturnover", tnSebiturnover, "tnAdjustrefund", tnAdjustrefund, "tnPreviousyear", tnPreviousyear,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tcFirmFilter", tcFirmFilter, "tcProductFilter", tcProductFilter, "tnInclstkprice", tnInclstkprice).Tables[0].Copy();
        }

        /// <summary>The turnover of each branch month by month across the period.</summary>
        public DataTable getBranchcrossmonth(
            int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund,
            int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon,
            string tcProductFilter, int tnInclstkprice)
        {
            // Identical to the family report except for the procedure name. A parameter added to
            // one report has to be added both in the signature and in the pair list of every
            // method that should pass it. A value that appears in the signature but is missing
            // from the pair list still compiles and is simply never sent to the procedure.
            return loLdcommon.Ld_Procedure("getBranchcrossmonth", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcDbfalias", tcDbfalias,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnIgnoreexchange", tnIgnoreexchange,
                "tnSebiturnover", tnSebiturnover, "tnAdjustrefund", tnAdjustrefund, "tnPreviousyear", tnPreviousyear,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tcFirmFilter", tcFirmFilter, "tcProductFilter", tcProductFilter, "tnInclstkprice", tnInclstkprice).Tables[0].Copy();
        }

        /// <summary>The turnover of each client month by month across the period.</summary>
        public DataTable getClientcrossmonth(
            int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund,
            int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon,
            string tcProductFilter, int tnInclstkprice, int tnCrossmonthoption)
        {
            // The only report with an extra argument. tnCrossmonthoption comes last in the
            // signature and is sent as the last pair, after tnInclstkprice. Callers of this method
            // therefore pass one more value than for the other seven reports.
            return loLdcommon.Ld_Procedure("getClientcrossmonth", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcDbfalias", tcDbfalias,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnIgnoreexchange", tnIgnoreexchange,
                "tnSebiturnover", tnSebiturnover, "tnAdjustrefund", tnAdjustrefund, "tnPreviousyear", tnPreviousyear,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tcFirmFilter", tcFirmFilter, "tcProductFilter", tcProductFilter, "tnInclstkprice", tnInclstkprice,
                "tnCrossmonthoption", tnCrossmonthoption).Tables[0].Copy();
        }

        /// <summary>The turnover of each introducer month by month across the period.</summary>
        public DataTable getIntroducercrossmonth(
            int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund,
            int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon,
            string tcProductFilter, int tnInclstkprice)
        {
            // Nothing here checks or converts the values. Strings such as tcZonefilter,
            // tcRegionfilter or tcFirmFilter reach the procedure as given, null included. The
            // integer flags such as tnEntireZone or tnIgnorefirmnumber are sent as plain numbers,
            // so any meaning of their values is decided by the procedure and not in this code.
            return loLdcommon.Ld_Procedure("getIntroducercrossmonth", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcDbfalias", tcDbfalias,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnIgnoreexchange", tnIgnoreexchange,
                "tnSebiturnover", tnSebiturnover, "tnAdjustrefund", tnAdjustrefund, "tnPreviousyear", tnPreviousyear,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tcFirmFilter", tcFirmFilter, "tcProductFilter", tcProductFilter, "tnInclstkprice", tnInclstkprice).Tables[0].Copy();
        }

        /// <summary>The turnover of each team leader month by month across the period.</summary>
        public DataTable getTeamleadercrossmonth(
            int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund,
            int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon,
            string tcProductFilter, int tnInclstkprice)
        {
            // There is no try block in these methods. An exception from Ld_Procedure, or from
            // indexing Tables when the returned set has no table, therefore reaches the caller
            // directly, and nothing here writes to the session afterwards. A null loLdcommon fails
            // with a NullReferenceException before any procedure is called.
            return loLdcommon.Ld_Procedure("getTeamleadercrossmonth", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcDbfalias", tcDbfalias,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnIgnoreexchange", tnIgnoreexchange,
                "tnSebiturnover", tnSebiturnover, "tnAdjustrefund", tnAdjustrefund, "tnPreviousyear", tnPreviousyear,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tcFirmFilter", tcFirmFilter, "tcProductFilter", tcProductFilter, "tnInclstkprice", tnInclstkprice).Tables[0].Copy();
        }

        /// <summary>The turnover of each dealer month by month across the period.</summary>
        public DataTable getDealercrossmonth(
            int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund,
            int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon,
            string tcProductFilter, int tnInclstkprice)
        {
            // The dates are forwarded as DateTime values, not formatted text, so any time part
            // reaches the procedure unchanged. The settlement numbers tnStartsettlement and
            // tnEndsettlement are sent alongside them in the same call, so this code never chooses
            // between the two ranges; the procedure receives both.
            return loLdcommon.Ld_Procedure("getDealercrossmonth", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcDbfalias", tcDbfalias,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnIgnoreexchange", tnIgnoreexchange,
                "tnSebiturnover", tnSebiturnover, "tnAdjustrefund", tnAdjustrefund, "tnPreviousyear", tnPreviousyear,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tcFirmFilter", tcFirmFilter, "tcProductFilter", tcProductFilter, "tnInclstkprice", tnInclstkprice).Tables[0].Copy();
        }

        /// <summary>The turnover of each region month by month across the period.</summary>
        public DataTable getRegioncrossmonth(
            int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund,
            int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon,
            string tcProductFilter, int tnInclstkprice)
        {
            // Any tables after the first in the returned set are dropped, because only Tables[0]
            // is copied and returned. Each call produces a new table object, so two calls, even
            // with identical arguments, never hand back the same instance.
            return loLdcommon.Ld_Procedure("getRegioncrossmonth", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcDbfalias", tcDbfalias,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnIgnoreexchange", tnIgnoreexchange,
                "tnSebiturnover", tnSebiturnover, "tnAdjustrefund", tnAdjustrefund, "tnPreviousyear", tnPreviousyear,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tcFirmFilter", tcFirmFilter, "tcProductFilter", tcProductFilter, "tnInclstkprice", tnInclstkprice).Tables[0].Copy();
        }

        /// <summary>The turnover of each zone month by month across the period.</summary>
        public DataTable getZonalcrossmonth(
            int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndsettlement, DateTime tdStartdate, DateTime tdEnddate,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, int tnIgnoreexchange, int tnSebiturnover, int tnAdjustrefund,
            int tnPreviousyear, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon,
            string tcProductFilter, int tnInclstkprice)
        {
            // The quoted strings, not the C# parameter names, name each value in the call.
            // Renaming a C# parameter leaves the call unchanged, while editing a quoted string
            // changes the name sent. Every method here keeps the two spelled alike, which lets
            // each pair be checked against the signature by eye.
            return loLdcommon.Ld_Procedure("getZonalcrossmonth", new string[0],
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcDbfalias", tcDbfalias,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tnIgnoreexchange", tnIgnoreexchange,
                "tnSebiturnover", tnSebiturnover, "tnAdjustrefund", tnAdjustrefund, "tnPreviousyear", tnPreviousyear,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tcFirmFilter", tcFirmFilter, "tcProductFilter", tcProductFilter, "tnInclstkprice", tnInclstkprice).Tables[0].Copy();
        }
    }
}
