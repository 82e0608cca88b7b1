/*
 * Hands a brokerage-detail request to a fresh brokerage.brokqry, forwarding every argument in its
 * own order and adding two fixed trailing values, 0 and an empty string.
 */
using System.Data;
using Ldcommon;

namespace Jaltemex
{
    public partial class Jaltemexcustomization
    {
        /// <summary>
        /// The brokerage detail as the brokerage library gives it, without other income and with
        /// no further filter (the form DAL calls).
        /// </summary>
        public DataTable getBrokeragedetail(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
            System.DateTime tdStartdate, System.DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias,
            string tcMainstring, string tcSubstring, string tcTransactiontype, int tnEntireZone, string tcZonefilter, int tnEntireregion, string tcRegionfilter, int tnEntirebranch,
            string tcBranchfilter, string tcFirmFilter, ldclasslibrary loLdcommon, ldclasslibrary loAldeRia, int tnEntireproduct, string tcProductfilter)
        {
            // Both sessions go through as given, loLdcommon before loAldeRia, and a new brokqry is
            // made on every call; the trailing 0 and "" are fixed here, so callers of this method
            // can't set them.
            return new brokerage.brokqry().getBrokeragedetail(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate,
                tdEnddate, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring, tcSubstring, tcTransactiontype, tnEntireZone, tcZonefilter,
                tnEntireregion, tcRegionfilter, tnEntirebranch, tcBranchfilter, tcFirmFilter, loLdcommon, loAldeRia, tnEntireproduct, tcProductfilter, 0, "");
        }
    }
}
