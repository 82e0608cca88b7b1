/*
 * Each report method forwards its filter arguments unchanged, as quoted name and value pairs, to
 * the database procedure of the same name through the ldclasslibrary session the caller passes. It
 * then returns a copy of the first result table. The methods share no fields, so they can be
 * called in any order and any number of times. The only shared thing is the session object, which
 * the caller owns and which this class never stores or disposes.
 */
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
    public class Turnover : IDisposable
    {
        /// <summary>The day-wise turnover of each instrument over the period.</summary>
        public DataTable Instrumentturn(
            int tnEntireDate, DateTime tdStartdate, DateTime tdEnddate, int tnEntireexchange, string tcExchangecode,
            int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement,
            string tcMainstring, int tnProductfilter, string tcProductfilter, int tnEntireZone, string tcZonefilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnAngleselection,
            ldclasslibrary loLdcommon, string tcFirmFilter)
        {
            // The pairs follow the signature's order except that loLdcommon is skipped, because
            // the session receives the call rather than being sent. Each int and string filter
            // pair, such as tnEntireZone with tcZonefilter, goes over side by side.
            // Tables[0].Copy() returns a table detached from the DataSet, so the caller may change
            // it freely. If the procedure returns no result set, Tables[0] throws
            // IndexOutOfRangeException.
            return loLdcommon.Ld_Procedure("Instrumentturn", new string[0],
                "tnEntireDate", tnEntireDate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tcMainstring", tcMainstring, "tnProductfilter", tnProductfilter, "tcProductfilter", tcProductfilter,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tnAngleselection", tnAngleselection, "tcFirmFilter", tcFirmFilter).Tables[0].Copy();
        }

        /// <summary>The turnover of each period (week, month or calendar period) with its cumulative total, compared across the periods.</summary>
        public DataTable Turndailpluscumcompare(
            int tnEntireDate, DateTime tdStartdate, DateTime tdEnddate, int tnEntireexchange, string tcExchangecode,
            int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndsettlement,
            string tcMainstring, int tnProductfilter, string tcProductfilter, int tnEntireZone, string tcZonefilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnAngleselection,
            ldclasslibrary loLdcommon, int tnIgnorefirmnumber, string tcFirmFilter, int tnInclstkprice)
        {
            // These are the same pairs as Instrumentturn, in the same order. The differences are
            // that tnIgnorefirmnumber comes in after tnAngleselection and tnInclstkprice is added
            // at the end. A change to the shared filters therefore has to be made in both calls.
            return loLdcommon.Ld_Procedure("Turndailpluscumcompare", new string[0],
                "tnEntireDate", tnEntireDate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndsettlement", tnEndsettlement,
                "tcMainstring", tcMainstring, "tnProductfilter", tnProductfilter, "tcProductfilter", tcProductfilter,
                "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tnAngleselection", tnAngleselection, "tnIgnorefirmnumber", tnIgnorefirmnumber,
                "tcFirmFilter", tcFirmFilter, "tnInclstkprice", tnInclstkprice).Tables[0].Copy();
        }

        /// <summary>
        /// This releases nothing of its own, since the class holds no fields; it only asks the
        /// runtime to skip finalization, and calling it more than once has no further effect.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>The turnover and brokerage of the clients (a summary when tlSummary is set).</summary>
        public DataTable getClientTurnplusbrok(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcLoginid, string tcMainstring, string tcSubstring, int tnIgnoreexchange,
            int tnSebiturnover, int tnAdjustrefund, ldclasslibrary loLdcommon, string tcFirmFilter, int tnEntireZone, string tcZonefilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireproduct,
            string tcProductfilter, string tcClientFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname,
            string tcEndclientname, int tnTurnonStrike, bool tlSummary)
        {
            // This is the widest call here, at thirty-three pairs, with tlSummary sent as a bool
            // while the other flags go as ints. The quoted tnEndSettlement is capitalised
            // differently from tnEndsettlement in the other calls. Only the quoted string, not the
            // C# parameter name, goes out, so renaming the parameter leaves it as written.
            return loLdcommon.Ld_Procedure("getClientTurnplusbrok", new string[0], "tnEntireexchange", tnEntireexchange,
                "tcExchangecode", tcExchangecode, "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndSettlement", tnEndSettlement, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcLoginid", tcLoginid, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tnIgnoreexchange", tnIgnoreexchange, "tnSebiturnover", tnSebiturnover, "tnAdjustrefund", tnAdjustrefund,
                "tcFirmFilter", tcFirmFilter, "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tnEntireproduct", tnEntireproduct, "tcProductfilter", tcProductfilter,
                "tcClientFilter", tcClientFilter, "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode,
                "tcStartclientname", tcStartclientname, "tcEndclientname", tcEndclientname, "tnTurnonStrike", tnTurnonStrike,
                "tlSummary", tlSummary).Tables[0].Copy();
        }

        /// <summary>The clients of the turnover screen, in the order asked.</summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria,
            ldclasslibrary loLdcommon, string tcStartclientcode, string tcEndclientcode, string tcStartclientname,
            string tcEndclientname, string tcClientfilter)
        {
            // tcDbfalias and tcOrdercriteria are passed through as given, with no sort clause
            // built here. The client code and name bounds go over as separate start and end
            // strings alongside tcClientfilter.
            return loLdcommon.Ld_Procedure("getClientlisttable", new string[0], "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcDbfalias", tcDbfalias, "tcOrdercriteria", tcOrdercriteria,
                "tcStartclientcode", tcStartclientcode, "tcEndclientcode", tcEndclientcode, "tcStartclientname", tcStartclientname,
                "tcEndclientname", tcEndclientname, "tcClientfilter", tcClientfilter).Tables[0].Copy();
        }

        /// <summary>The live summary statistics against the previous day's totals.</summary>
        public DataTable Livesumstatistics(DateTime tdPrevdate, int tnAngleselection, ldclasslibrary loLdcommon, int tnIgnorefirmnumber,
            string tcFirmfilter, int tnIncludestrikeprice, double tnCashtotalturnover, double tnFoTotalturnover, string tcCashLastime,
            string tcFoLasttime)
        {
            // The two turnover totals go as doubles and the two last-time values as strings,
            // exactly as the caller worked them out. The quoted name tcCashLastime is sent as
            // spelled.
            return loLdcommon.Ld_Procedure("Livesumstatistics", new string[0], "tdPrevdate", tdPrevdate, "tnAngleselection", tnAngleselection,
                "tnIgnorefirmnumber", tnIgnorefirmnumber, "tcFirmfilter", tcFirmfilter, "tnIncludestrikeprice", tnIncludestrikeprice,
                "tnCashtotalturnover", tnCashtotalturnover, "tnFoTotalturnover", tnFoTotalturnover, "tcCashLastime", tcCashLastime,
                "tcFoLasttime", tcFoLasttime).Tables[0].Copy();
        }

        /// <summary>The live statistics of the day.</summary>
        public DataTable Livestatistics(DateTime tdStartdate, int tnAngleselection, ldclasslibrary loLdcommon, int tnIgnorefirmnumber,
            string tcFirmfilter, int tnIncludestrikeprice)
        {
            // This sends the same filter values as Livesumstatistics, without the totals and
            // times, and with tdStartdate where that call has tdPrevdate.
            return loLdcommon.Ld_Procedure("Livestatistics", new string[0], "tdStartdate", tdStartdate, "tnAngleselection", tnAngleselection,
                "tnIgnorefirmnumber", tnIgnorefirmnumber, "tcFirmfilter", tcFirmfilter, "tnIncludestrikeprice", tnIncludestrikeprice).Tables[0].Copy();
        }
    }
}
