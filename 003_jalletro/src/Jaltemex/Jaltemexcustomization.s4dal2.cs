using System;
using System.Data;
using Ldcommon;

namespace Jaltemex
{
    /// <summary>
    /// The customization's brokerage detail: hands its values to the database procedure of its own
    /// name through the session (ldclasslibrary.Ld_Procedure) and gives back the rows it answers.
    /// </summary>
    public partial class Jaltemexcustomization
    {
        public DataTable getBrokeragedetail(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
            int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, string tcSubstring,
            string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirebranch, string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon, ldclasslibrary loAldeRia,
            int tnEntireproduct, string tcProductfilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getBrokeragedetail", new string[0], "tnEntireexchange", tnEntireexchange,
                "tcExchangecode", tcExchangecode, "tnEntirebooktype", tnEntirebooktype, "tcBooktypecode", tcBooktypecode,
                "tnStartsettlement", tnStartsettlement, "tnEndSettlement", tnEndSettlement, "tdStartdate", tdStartdate,
                "tdEnddate", tdEnddate, "tnIgnorefirmnumber", tnIgnorefirmnumber, "tnAngleselection", tnAngleselection,
                "tnDatasessionid", tnDatasessionid, "tcBackend", tcBackend, "tcDbfalias", tcDbfalias, "tcMainstring", tcMainstring,
                "tcSubstring", tcSubstring, "tcTransactiontype", tcTransactiontype, "tnEntireZone", tnEntireZone,
                "tcZonefilter", tcZonefilter, "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter,
                "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter, "tcFirmFilter", tcFirmFilter,
                "tnEntireproduct", tnEntireproduct, "tcProductfilter", tcProductfilter);
            return loResult.Tables[0];
        }
    }
}
