/*
 * Wraps database procedures as deminst methods, each named after the procedure it calls. Every
 * method hands its arguments to the session's Ld_Procedure as alternating name and value pairs.
 * Some return the whole DataSet; the rest return a copy of its first table. None opens, checks or
 * closes a connection, and none catches errors, so connection state and failures are left to
 * Ld_Procedure and the caller. Each argument name repeats the parameter's own name, so editing one
 * of those strings changes what the procedure receives.
 */
using System;
using System.Data;
using Ldcommon;

namespace dematInstructions
{
    /// <summary>
    /// The deminst jobs DAL runs: each hands its values to the database procedure of its own name
    /// through the session (ldclasslibrary.Ld_Procedure) and gives back what the procedure answers.
    /// </summary>
    public partial class deminst
    {
        /// <summary>
        /// Returns the procedure's full DataSet with every table it produced, so the caller picks
        /// the table it needs.
        /// </summary>
        public DataSet BentoclientInstruction(ldclasslibrary loLdcommon, ldclasslibrary loLdcommon2,
            string tcDpid, string tcDepository, string tcExchangecode, DateTime tdDate,
            bool tlInterdepository, string tcValue, string tcOperation, ldclasslibrary loLdcommon3,
            int tnReinitialize, int tnEntireserialno, long tnStartserial, long tnEndserial)
        {
            // After the empty string array the arguments alternate a name and its value in
            // signature order; a new argument must be added as a name and value together,
            // otherwise every later name would be paired with the wrong value.
            DataSet loResult = loLdcommon.Ld_Procedure("BentoclientInstruction", new string[0],
                "tcDpid", tcDpid, "tcDepository", tcDepository, "tcExchangecode", tcExchangecode,
                "tdDate", tdDate, "tlInterdepository", tlInterdepository, "tcValue", tcValue,
                "tcOperation", tcOperation, "tnReinitialize", tnReinitialize,
                "tnEntireserialno", tnEntireserialno, "tnStartserial", tnStartserial,
                "tnEndserial", tnEndserial);
            // The DataSet is returned as Ld_Procedure produced it, with no check for tables or
            // rows, so an empty result reaches the caller unchanged.
            return loResult;
        }

        /// <summary>
        /// tnMarketvalue and tnTotQty default to 0 and are always sent, so a caller that omits them
        /// passes 0 rather than leaving the argument out.
        /// </summary>
        public DataSet DematInstruction(ldclasslibrary loLdcommon, long tnLastserialno, string tcSlipbookPath,
            string tcDpid, string tcDepository, int tnOptionselected, string tcExchangecode, DateTime tdDate,
            int tnEntireserialno, long tnStartserial, long tnEndserial, string tcParentbroker,
            string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby,
            double tnMarketvalue = 0, int tnTotQty = 0)
        {
            // The serial range is taken as long here, while PledgeInstruction takes int, so values
            // above int range only fit this path.
            DataSet loResult = loLdcommon.Ld_Procedure("DematInstruction", new string[0],
                "tnLastserialno", tnLastserialno, "tcSlipbookPath", tcSlipbookPath, "tcDpid", tcDpid,
                "tcDepository", tcDepository, "tnOptionselected", tnOptionselected,
                "tcExchangecode", tcExchangecode, "tdDate", tdDate, "tnEntireserialno", tnEntireserialno,
                "tnStartserial", tnStartserial, "tnEndserial", tnEndserial, "tcParentbroker", tcParentbroker,
                "tcOperation", tcOperation, "tnReinitialize", tnReinitialize, "tnClubisin", tnClubisin,
                "tcOrderby", tcOrderby, "tnMarketvalue", tnMarketvalue, "tnTotQty", tnTotQty);
            return loResult;
        }

        /// <summary>
        /// tlPrincipaltoearlypayin defaults to false and tdTransactiondate to default(DateTime),
        /// which is DateTime.MinValue; both are always sent, so an omitted transaction date reaches
        /// the procedure as that minimum value, not as a missing value.
        /// </summary>
        public DataSet EarlyPayininstruction(ldclasslibrary loLdcommon, int tnLastserialno,
            string tcSlipbookxmlfileFullPath, string tcDpid, string tcDepository, int tnOptionselected,
            string tcExchangecode, DateTime tdExecutiondate, int tnEntireserialno, long tnStartserial,
            long tnEndserial, string tcValue, string tcValue2, string tcOperation, int tnReinitialize,
            int tnClubisin, string tcOrderby, string tcDematsettlementfilter,
            bool tlPrincipaltoearlypayin = false, DateTime tdTransactiondate = default(DateTime))
        {
            DataSet loResult = loLdcommon.Ld_Procedure("EarlyPayininstruction", new string[0],
                "tnLastserialno", tnLastserialno, "tcSlipbookxmlfileFullPath", tcSlipbookxmlfileFullPath,
                "tcDpid", tcDpid, "tcDepository", tcDepository, "tnOptionselected", tnOptionselected,
                "tcExchangecode", tcExchangecode, "tdExecutiondate", tdExecutiondate,
                "tnEntireserialno", tnEntireserialno, "tnStartserial", tnStartserial,
                "tnEndserial", tnEndserial, "tcValue", tcValue, "tcValue2", tcValue2,
                "tcOperation", tcOperation, "tnReinitialize", tnReinitialize, "tnClubisin", tnClubisin,
                "tcOrderby", tcOrderby, "tcDematsettlementfilter", tcDematsettlementfilter,
                "tlPrincipaltoearlypayin", tlPrincipaltoearlypayin, "tdTransactiondate", tdTransactiondate);
            return loResult;
        }

        /// <summary>
        /// Returns only the first result table; any further tables the procedure returns are
        /// discarded.
        /// </summary>
        public DataTable Export(string tcValue, string tcCertificatesubject, string tcDpcode,
            int tnDirectexport, int tnExportversion, string tcFilepath, string tcBentopoolXmlfile,
            DateTime tdExecutiondate, int tnEdpmversion, ldclasslibrary loLdcommon, int tnSpeedeexport,
            ldclasslibrary loLdcommon2, int tnPrefixformat, string tcTransferreasoncode,
            string tcTransferreason, int tnPhysicaltransfer, string tcDepository, string tcTransfercriteria,
            string tcInstructiontype, int tnFreezerecords)
        {
            // The call runs on loLdcommon, the tenth parameter, not the first as in most methods
            // here, so swapping it with loLdcommon2 at a call site would run the procedure on the
            // other session.
            DataSet loResult = loLdcommon.Ld_Procedure("Export", new string[0], "tcValue", tcValue,
                "tcCertificatesubject", tcCertificatesubject, "tcDpcode", tcDpcode,
                "tnDirectexport", tnDirectexport, "tnExportversion", tnExportversion,
                "tcFilepath", tcFilepath, "tcBentopoolXmlfile", tcBentopoolXmlfile,
                "tdExecutiondate", tdExecutiondate, "tnEdpmversion", tnEdpmversion,
                "tnSpeedeexport", tnSpeedeexport, "tnPrefixformat", tnPrefixformat,
                "tcTransferreasoncode", tcTransferreasoncode, "tcTransferreason", tcTransferreason,
                "tnPhysicaltransfer", tnPhysicaltransfer, "tcDepository", tcDepository,
                "tcTransfercriteria", tcTransfercriteria, "tcInstructiontype", tcInstructiontype,
                "tnFreezerecords", tnFreezerecords);
            // Copy() clones the schema and rows into a table that belongs to no DataSet, so the
            // caller can add it to another DataSet; if the procedure returns no table, Tables[0]
            // throws.
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// Returns the whole DataSet, so callers receive every table the pay-in procedure produces.
        /// </summary>
        public DataSet Payininstruction(ldclasslibrary loLdcommon, string tcFilepath, string tcDpid,
            string tcDepository, DateTime tdDate, string tcCashsettlementfilter,
            string tcExcashsettlementfilter, string tcOrderby, string tcInstructiontype, int tnProductbreakup)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("Payininstruction", new string[0],
                "tcFilepath", tcFilepath, "tcDpid", tcDpid, "tcDepository", tcDepository, "tdDate", tdDate,
                "tcCashsettlementfilter", tcCashsettlementfilter,
                "tcExcashsettlementfilter", tcExcashsettlementfilter, "tcOrderby", tcOrderby,
                "tcInstructiontype", tcInstructiontype, "tnProductbreakup", tnProductbreakup);
            return loResult;
        }

        /// <summary>
        /// Serial bounds are int here, unlike the long bounds of DematInstruction and
        /// EarlyPayininstruction.
        /// </summary>
        public DataTable PledgeInstruction(ldclasslibrary loLdcommon, int tnEntireserial, int tnStartserialno,
            int tnEndserialno, DateTime tdExecutiondate, DateTime tdMarketdate)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("PledgeInstruction", new string[0],
                "tnEntireserial", tnEntireserial, "tnStartserialno", tnStartserialno,
                "tnEndserialno", tnEndserialno, "tdExecutiondate", tdExecutiondate,
                "tdMarketdate", tdMarketdate);
            // As in Export, a detached copy of the first table is returned, and a result with no
            // tables makes the indexer throw.
            return loResult.Tables[0].Copy();
        }

        public DataTable StockstoUnpledge(ldclasslibrary loLdcommon, int tnValue, int tnValue2,
            string tcValue, string tcMainString, string tcSubstring, string tcExchangecode,
            string tcBooktypecode, int tnStartsettlement, string tcNodelfilter, string tcPhysicalfilter,
            string tcDematfilter, string tcSettlementfilter, string tcDpid, DateTime tdHoldingupto,
            string tcBentopoolFilter, int tnShortagebuffer)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("StockstoUnpledge", new string[0], "tnValue", tnValue,
                "tnValue2", tnValue2, "tcValue", tcValue, "tcMainString", tcMainString,
                "tcSubstring", tcSubstring, "tcExchangecode", tcExchangecode,
                "tcBooktypecode", tcBooktypecode, "tnStartsettlement", tnStartsettlement,
                "tcNodelfilter", tcNodelfilter, "tcPhysicalfilter", tcPhysicalfilter,
                "tcDematfilter", tcDematfilter, "tcSettlementfilter", tcSettlementfilter, "tcDpid", tcDpid,
                "tdHoldingupto", tdHoldingupto, "tcBentopoolFilter", tcBentopoolFilter,
                "tnShortagebuffer", tnShortagebuffer);
            // Same detached first-table copy; with no result table the call throws instead of
            // returning null.
            return loResult.Tables[0].Copy();
        }

        public DataTable cdslprincipalexport(string tcValue, DataTable toTblbentopool,
            DateTime tdExecutiondate, int tnDirectexport, string tcValue2, string tcDpCode,
            ldclasslibrary loLdcommon, int tnPrefixformat, int tnPhysicaltransfer, int tnEasiformat)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("cdslprincipalexport", new string[0],
                "tcValue", tcValue, "tdExecutiondate", tdExecutiondate, "tnDirectexport", tnDirectexport,
                "tcValue2", tcValue2, "tcDpCode", tcDpCode, "tnPrefixformat", tnPrefixformat,
                "tnPhysicaltransfer", tnPhysicaltransfer, "tnEasiformat", tnEasiformat);
            // Only the first table is returned, detached from its DataSet by Copy().
            return loResult.Tables[0].Copy();
        }

        /// <summary>The early pay-in export with the daily scrip master, the SLBM reversal pay-in and the demat settlements of the exchange and operation.</summary>
        public DataTable ExportEarlyPayin(ldclasslibrary loLdcommon, ldclasslibrary loAldeRia, string tcFilepath, string tcDelPosXmlFile, string tcDpid,
            int tnSpeedeformat, int tnActualpayin, int tnDirectexport, DateTime tdExecutiondate, int tnNsdledpm, string tcDepository, int tnTransnet,
            DateTime tdPreviousexecutiondate, int tnDailyscripmaster, DateTime tdTransactiondate, int tnSLBMrevpaying, string tcDematsettlementfilter,
            string tcExchange, string tcOperation)
        {
            DataSet loResult = loLdcommon.Ld_Procedure("ExportEarlyPayin", new string[0], "tcFilepath", tcFilepath, "tcDelPosXmlFile", tcDelPosXmlFile,
                "tcDpid", tcDpid, "tnSpeedeformat", tnSpeedeformat, "tnActualpayin", tnActualpayin, "tnDirectexport", tnDirectexport,
                "tdExecutiondate", tdExecutiondate, "tnNsdledpm", tnNsdledpm, "tcDepository", tcDepository, "tnTransnet", tnTransnet,
                "tdPreviousexecutiondate", tdPreviousexecutiondate, "tnDailyscripmaster", tnDailyscripmaster, "tdTransactiondate", tdTransactiondate,
                "tnSLBMrevpaying", tnSLBMrevpaying, "tcDematsettlementfilter", tcDematsettlementfilter, "tcExchange", tcExchange, "tcOperation", tcOperation);
            // The first table is copied out of the DataSet, so changes to it never reach the
            // DataSet Ld_Procedure built.
            return loResult.Tables[0].Copy();
        }
    }
}
