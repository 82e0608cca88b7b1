using System;
using System.Data;
using Ldcommon;

namespace Turnoverdetails
{
    /// <summary>
    /// The turnover reports DAL asks Turnover for: each runs the stored procedure of its name
    /// through the session (ldclasslibrary.Ld_Procedure) and returns the rows it gives; the status
    /// is left in the session's gcErrormessage.
    /// </summary>
    public class Turnover
    {
        /// <summary>The day-wise turnover of each instrument over the period.</summary>
        public DataTable Instrumentturn(
            int tnEntireDate, DateTime tdStartdate, DateTime tdEnddate, int tnEntireexchange, string tcExchangecode,
            int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement,
            string tcMainstring, int tnProductfilter, string tcProductfilter, int tnEntireZone, string tcZonefilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnAngleselection,
            ldclasslibrary loLdcommon, string tcFirmFilter)
        {
            return loLdcommon.Ld_Procedure("Instrumentturn", new string[0],
                "tnEntireDate", tnEntireDate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tcMainstring", tcMainstring, "tnProductfilter", tnProductfilter, "tcProductfilter", tcProductfilter,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tnAngleselection", tnAngleselection, "tcFirmFilter", tcFirmFilter).Tables[0];
        }

        /// <summary>The turnover of each period (week, month or calendar period) with its cumulative total, compared across the periods.</summary>
        public DataTable Turndailpluscumcompare(
            int tnEntireDate, DateTime tdStartdate, DateTime tdEnddate, int tnEntireexchange, string tcExchangecode,
            int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement,
            string tcMainstring, int tnProductfilter, string tcProductfilter, int tnEntireZone, string tcZonefilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnAngleselection,
            ldclasslibrary loLdcommon, int tnIgnorefirmnumber, string tcFirmFilter, int tnInclstkprice)
        {
            return loLdcommon.Ld_Procedure("Turndailpluscumcompare", new string[0],
                "tnEntireDate", tnEntireDate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tcMainstring", tcMainstring, "tnProductfilter", tnProductfilter, "tcProductfilter", tcProductfilter,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tnAngleselection", tnAngleselection, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tcFirmFilter", tcFirmFilter, "tnInclstkprice", tnInclstkprice).Tables[0];
        }
    }
}
