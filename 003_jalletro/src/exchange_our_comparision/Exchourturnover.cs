using System;
using System.Data;
using Ldcommon;

namespace exchange_our_comparision
{
    /// <summary>
    /// The Exchourturnover jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class Exchourturnover
    {
        public DataTable getExchOurcomparison(string tnEntiredate, string tdStartdate, string tdEnddate,
            string tnAngleselection, string tnDatasessionid, string tcBackend, string tcMainstring,
            string tcSubstring, string tcFirmFilter, string tcProductFilter, string tnInclstkprice,
            string tnEntirebranch, string tcBranchfilter, string tnEntireZone, string tcZonefilter,
            string tnEntireregion, string tcRegionfilter, ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getExchOurcomparison", new string[0],
                "tnEntiredate", tnEntiredate, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tnAngleselection", tnAngleselection, "tnDatasessionid", tnDatasessionid,
                "tcBackend", tcBackend, "tcMainstring", tcMainstring, "tcSubstring", tcSubstring,
                "tcFirmFilter", tcFirmFilter, "tcProductFilter", tcProductFilter,
                "tnInclstkprice", tnInclstkprice, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tnEntireZone", tnEntireZone, "tcZonefilter", tcZonefilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>Exchourturnover holds nothing of its own to free; DAL disposes it after each report.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
