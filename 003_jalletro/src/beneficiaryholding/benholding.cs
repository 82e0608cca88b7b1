/*
 * Passes each report's arguments to a same-named database procedure through
 * ldclasslibrary.Ld_Procedure and returns the first table of the result. Every method builds the
 * call the same way: the procedure name, an empty string array, then alternating name and value
 * pairs in the order written. The table is returned as a copy outside the returned DataSet. The
 * methods shown use no instance state, so they can be called in any order.
 */
using System;
using System.Data;
using Ldcommon;

namespace beneficiaryholding
{
    /// <summary>
    /// The benholding jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class benholding : IDisposable
    {
        /// <summary>
        /// Dispose only suppresses finalization, since the methods shown hold no resources to
        /// release.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Two pairs are sent, the selection flag and the holding cut-off date. If the result has
        /// no tables, Tables[0] throws IndexOutOfRangeException; Copy lets the caller change the
        /// table without touching the DataSet.
        /// </summary>
        public DataTable DematStockvalue(int tnAngleselection, DateTime tdHoldingupto,
            ldclasslibrary loLdcommon)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("DematStockvalue", new string[0],
                "tnAngleselection", tnAngleselection, "tdHoldingupto", tdHoldingupto);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends the selection flag, the date range and the beneficiary, scrip and demat filter
        /// strings unchanged.
        /// </summary>
        public DataTable DematTransactionReconciliation(int tnAngleselection, DateTime tdStartdate,
            DateTime tdEnddate, ldclasslibrary loLdcommon, string tcBeneficiaryfilter, string tcScripfilter,
            string tcDematfilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("DematTransactionReconciliation", new string[0],
                "tnAngleselection", tnAngleselection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcBeneficiaryfilter", tcBeneficiaryfilter, "tcScripfilter", tcScripfilter,
                "tcDematfilter", tcDematfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// The name literal here is "tnAngleSelection" with a capital S, matching this method's own
        /// parameter, while the other methods send "tnAngleselection". Because the names are
        /// literals, renaming a C# parameter does not change what reaches the procedure.
        /// </summary>
        public DataTable DematholdingReconciliation(int tnAngleSelection, DateTime tdStartdate,
            DateTime tdEnddate, ldclasslibrary loLdcommon, string tcBeneficiaryfilter, string tcScripfilter,
            int tnIncludenotionalentries)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("DematholdingReconciliation", new string[0],
                "tnAngleSelection", tnAngleSelection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcBeneficiaryfilter", tcBeneficiaryfilter, "tcScripfilter", tcScripfilter,
                "tnIncludenotionalentries", tnIncludenotionalentries);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends only the selection flag, the date range and the scrip filter.
        /// </summary>
        public DataTable PoolTransactionReconciliation(int tnAngleselection, DateTime tdStartdate,
            DateTime tdEnddate, ldclasslibrary loLdcommon, string tcScripfilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("PoolTransactionReconciliation", new string[0],
                "tnAngleselection", tnAngleselection, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcScripfilter", tcScripfilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends ten pairs: the operation flag, the transaction date and the beneficiary filter,
        /// then branch, region and zone each as a tnEntire flag followed by its filter, and finally
        /// the market date.
        /// </summary>
        public DataTable getCuspaholding(int tnOperation, DateTime tdTransactiondate,
            ldclasslibrary loLdcommon, string tcBeneficiaryfilter, int tnEntirebranch, string tcBranchfilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter,
            DateTime tdMarketdate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getCuspaholding", new string[0],
                "tnOperation", tnOperation, "tdTransactiondate", tdTransactiondate,
                "tcBeneficiaryfilter", tcBeneficiaryfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirezone", tnEntirezone, "tcZonefilter", tcZonefilter,
                "tdMarketdate", tdMarketdate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Sends all eighteen values except loLdcommon. The exchange flag precedes its code, the
        /// branch, region and zone pairs follow the same flag-then-filter order, and the
        /// notional-entries flag comes last, after the market date.
        /// </summary>
        public DataTable getDematbentransaction(int tnValue, int tnEntireexchange, string tcExchange,
            DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon, string tcBeneficiaryfilter,
            int tnInclDirectpayout, string tcUploadTrantype, string tcScripfilter, string tcClientfilter,
            int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirezone, string tcZonefilter, DateTime tdMarketdate, int tnIncludenotionalentries)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getDematbentransaction", new string[0],
                "tnValue", tnValue, "tnEntireexchange", tnEntireexchange, "tcExchange", tcExchange,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcBeneficiaryfilter", tcBeneficiaryfilter, "tnInclDirectpayout", tnInclDirectpayout,
                "tcUploadTrantype", tcUploadTrantype, "tcScripfilter", tcScripfilter,
                "tcClientfilter", tcClientfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirezone", tnEntirezone, "tcZonefilter", tcZonefilter,
                "tdMarketdate", tdMarketdate, "tnIncludenotionalentries", tnIncludenotionalentries);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Uses the same layout as the transaction call but with a single transaction date in place
        /// of the range, and with no client, scrip or notional pairs.
        /// </summary>
        public DataTable getDematholding(int tnValue, int tnEntireexchange, string tcExchange,
            DateTime tdTransactiondate, ldclasslibrary loLdcommon, string tcBeneficiaryfilter,
            int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter,
            int tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getDematholding", new string[0], "tnValue", tnValue,
                "tnEntireexchange", tnEntireexchange, "tcExchange", tcExchange,
                "tdTransactiondate", tdTransactiondate, "tcBeneficiaryfilter", tcBeneficiaryfilter,
                "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter,
                "tnEntirezone", tnEntirezone, "tcZonefilter", tcZonefilter, "tdMarketdate", tdMarketdate);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Uses the layout of getDematbentransaction without the direct-payout, upload-type,
        /// market-date and notional-entries pairs.
        /// </summary>
        public DataTable getPersonalPoatransaction(int tnValue, int tnEntireexchange, string tcExchange,
            DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon, string tcBeneficiaryfilter,
            string tcScripfilter, string tcClientfilter, int tnEntirebranch, string tcBranchfilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getPersonalPoatransaction", new string[0],
                "tnValue", tnValue, "tnEntireexchange", tnEntireexchange, "tcExchange", tcExchange,
                "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcBeneficiaryfilter", tcBeneficiaryfilter, "tcScripfilter", tcScripfilter,
                "tcClientfilter", tcClientfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirezone", tnEntirezone, "tcZonefilter", tcZonefilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnValue is sent last, after the market date, unlike the methods where it comes first;
        /// the pairs always go in the order written.
        /// </summary>
        public DataTable getPledgeholding(int tnPledgeminus1, DateTime tdTransactiondate,
            ldclasslibrary loLdcommon, string tcBeneficiaryfilter, int tnEntirebranch, string tcBranchfilter,
            int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter,
            DateTime tdMarketdate, int tnValue)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getPledgeholding", new string[0],
                "tnPledgeminus1", tnPledgeminus1, "tdTransactiondate", tdTransactiondate,
                "tcBeneficiaryfilter", tcBeneficiaryfilter, "tnEntirebranch", tnEntirebranch,
                "tcBranchfilter", tcBranchfilter, "tnEntireregion", tnEntireregion,
                "tcRegionfilter", tcRegionfilter, "tnEntirezone", tnEntirezone, "tcZonefilter", tcZonefilter,
                "tdMarketdate", tdMarketdate, "tnValue", tnValue);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// tnValue4, tnValue5 and tnValue6 are sent directly before the branch, region and zone
        /// filters, the same places the other methods send their tnEntire flags.
        /// </summary>
        public DataTable getPooltransaction(int tnValue, int tnValue2, string tcExchangecode,
            string tcTransactiontype, DateTime tdStartdate, DateTime tdEnddate, ldclasslibrary loLdcommon,
            string tcDepository, int tnValue3, string tcScripfilter, string tcClientfilter, int tnValue4,
            string tcBranchfilter, int tnValue5, string tcRegionfilter, int tnValue6, string tcZonefilter)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getPooltransaction", new string[0],
                "tnValue", tnValue, "tnValue2", tnValue2, "tcExchangecode", tcExchangecode,
                "tcTransactiontype", tcTransactiontype, "tdStartdate", tdStartdate, "tdEnddate", tdEnddate,
                "tcDepository", tcDepository, "tnValue3", tnValue3, "tcScripfilter", tcScripfilter,
                "tcClientfilter", tcClientfilter, "tnValue4", tnValue4, "tcBranchfilter", tcBranchfilter,
                "tnValue5", tnValue5, "tcRegionfilter", tcRegionfilter, "tnValue6", tnValue6,
                "tcZonefilter", tcZonefilter);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Uses the same pair layout as getDematholding, with the holding date in the position of
        /// the transaction date.
        /// </summary>
        public DataTable getStockAgeing(int tnValue, int tnEntireexchange, string tcExchange,
            DateTime tdHoldingdate, ldclasslibrary loLdcommon, string tcBeneficiaryfilter, int tnEntirebranch,
            string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone,
            string tcZonefilter, DateTime tdMarketdate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("getStockAgeing", new string[0], "tnValue", tnValue,
                "tnEntireexchange", tnEntireexchange, "tcExchange", tcExchange,
                "tdHoldingdate", tdHoldingdate, "tcBeneficiaryfilter", tcBeneficiaryfilter,
                "tnEntirebranch", tnEntirebranch, "tcBranchfilter", tcBranchfilter,
                "tnEntireregion", tnEntireregion, "tcRegionfilter", tcRegionfilter,
                "tnEntirezone", tnEntirezone, "tcZonefilter", tcZonefilter, "tdMarketdate", tdMarketdate);
            return loResult.Tables[0].Copy();
        }
    }
}
