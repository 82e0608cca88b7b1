/*
 * Runs the Plbsschedule report jobs. Each method packs the same 18 name/value pairs, dates,
 * filters and int selectors, and runs them through Ld_Procedure on the ldclasslibrary session
 * passed in. Each returns a copy of the first result table. The three methods differ only in the
 * procedure name they pass, so one set of arguments can feed all three, and none reads or writes a
 * field.
 */
using System;
using System.Data;
using Ldcommon;

namespace Finprobsreport
{
    /// <summary>
    /// The Plbsschedule jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Plbsschedule : IDisposable
    {
        /// <summary>
        /// Releases nothing; it only asks the garbage collector to skip finalization, so a using
        /// block around an instance leaves the session untouched.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sends 18 pairs with an empty output array and returns a copy of table 0. Each filter
        /// string is paired with its own int, for example tnEntirebranch with tcBranchfilter.
        /// </summary>
        public DataTable Bsheet(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,
            int tnDatasessionid, string tcCompanyName, string tcMainstring, string tcSubstring,
            string tcFirmFilter, string tcProductFilter, int tnEntirebranch, string tcBranchfilter,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            ldclasslibrary loLdcommon, int tnEntireexchange, string tcExchangecode,
            int tnPreviousyearcomparision)
        {
            // Every value goes in beside its name string; nothing is read back except the first
            // table.
            DataSet loResult = loLdcommon.Ld_Procedure("Bsheet", new string[0], "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcCompanyName", tcCompanyName,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tcFirmFilter", tcFirmFilter,
                "tcProductFilter", tcProductFilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter,
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnPreviousyearcomparision", tnPreviousyearcomparision);
            // Copy detaches the table from loResult so the caller can add it to another DataSet;
            // an empty result makes Tables[0] throw.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Takes exactly the parameters of Bsheet and sends the same 18 pairs, only under the
        /// procedure name Profitloss.
        /// </summary>
        public DataTable Profitloss(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,
            int tnDatasessionid, string tcCompanyName, string tcMainstring, string tcSubstring,
            string tcFirmFilter, string tcProductFilter, int tnEntirebranch, string tcBranchfilter,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            ldclasslibrary loLdcommon, int tnEntireexchange, string tcExchangecode,
            int tnPreviousyearcomparision)
        {
            // Empty output array, so the result holds only tables.
            DataSet loResult = loLdcommon.Ld_Procedure("Profitloss", new string[0],
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcCompanyName", tcCompanyName,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tcFirmFilter", tcFirmFilter,
                "tcProductFilter", tcProductFilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter,
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnPreviousyearcomparision", tnPreviousyearcomparision);
            // Returns a standalone copy of the first table.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Same 18 pairs as Bsheet and Profitloss, sent under the procedure name Schedule.
        /// </summary>
        public DataTable Schedule(DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,
            int tnDatasessionid, string tcCompanyName, string tcMainstring, string tcSubstring,
            string tcFirmFilter, string tcProductFilter, int tnEntirebranch, string tcBranchfilter,
            int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            ldclasslibrary loLdcommon, int tnEntireexchange, string tcExchangecode,
            int tnPreviousyearcomparision)
        {
            // No named outputs are read, so the only answer is the first result table.
            DataSet loResult = loLdcommon.Ld_Procedure("Schedule", new string[0], "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcCompanyName", tcCompanyName,
                "tcMainstring", tcMainstring, "tcSubstring", tcSubstring, "tcFirmFilter", tcFirmFilter,
                "tcProductFilter", tcProductFilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter,
                "tnEntireexchange", tnEntireexchange, "tcExchangecode", tcExchangecode,
                "tnPreviousyearcomparision", tnPreviousyearcomparision);
            // Copied out of loResult, as in the other two reports.
            return loResult.Tables[0].Copy();
        }
    }
}
