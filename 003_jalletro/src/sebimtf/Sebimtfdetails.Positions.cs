/*
 * Three thin wrappers each turn their arguments into one procedure call and hand back tables
 * detached from the returned DataSet through Copy. Arguments travel as alternating name and value
 * pairs, so each name string must match the procedure's parameter and stay directly before its
 * value. Only the export reads past the first result set, pulling four more through ResultTable in
 * a fixed index order.
 */
using System;
using System.Data;
using Ldcommon;

namespace sebimtf
{
    /// <summary>
    /// The SEBI MTF position, export and square-off forms the newer data layer (dalNBFCValuation)
    /// calls, with the T+1, multi-exchange and new-circular options, which no file holds. Each runs
    /// the procedure of its name through the session (ldclasslibrary.Ld_Procedure), its values as
    /// parameters; the export's further tables come back as the procedure's further result sets
    /// (empty when it answers none). The status is left in the session's gcErrormessage.
    /// </summary>
    public partial class Sebimtfdetails
    {
        /// <summary>
        /// Twenty values go to the procedure, in the same order as the signature. Flags such as
        /// tnIgnorePrevioustrades, tnPartialsquareoff and tnNewCircular pass through as plain ints,
        /// so only the procedure gives them meaning.
        /// </summary>
        public DataTable Sebimtfposition(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcExchangecode,
            string tcBooktypecode, int tnSettlement, string tcBuyExchangecode, string tcBuyBooktypecode, int tnBuySettlement, int tnIgnorePrevioustrades,
            DateTime tdPreviousdate, int tnPartialsquareoff, string tcT1Booktypecode, int tnT1Settlement, string tcT1SqBooktypecode, int tnT1SqSettlement,
            string tcExchangeOperation, int tnStoredOpeningposition, int tnMultiexchange, int tnNewCircular)
        {
            // Tables[0] is read with no count check, unlike the export's extra sets. A procedure
            // that answers no result set therefore fails here instead of producing an empty table.
            return loLdcommon.Ld_Procedure("Sebimtfposition", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tdTransactiondate", tdTransactiondate, "tcExchangecode", tcExchangecode, "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tcBuyExchangecode", tcBuyExchangecode, "tcBuyBooktypecode", tcBuyBooktypecode, "tnBuySettlement", tnBuySettlement,
                "tnIgnorePrevioustrades", tnIgnorePrevioustrades, "tdPreviousdate", tdPreviousdate, "tnPartialsquareoff", tnPartialsquareoff,
                "tcT1Booktypecode", tcT1Booktypecode, "tnT1Settlement", tnT1Settlement, "tcT1SqBooktypecode", tcT1SqBooktypecode,
                "tnT1SqSettlement", tnT1SqSettlement, "tcExchangeOperation", tcExchangeOperation, "tnStoredOpeningposition", tnStoredOpeningposition,
                "tnMultiexchange", tnMultiexchange, "tnNewCircular", tnNewCircular).Tables[0].Copy();
        }

        /// <summary>
        /// The four out tables are assigned before a normal return. If the procedure call throws,
        /// the exception leaves the method and the caller receives none of them.
        /// </summary>
        public DataTable Sebimtfexport(ldclasslibrary loLdcommon, int tnProductcode, string tcProducttype, DateTime tdTransactiondate, string tcOperation,
            string tcLenderxmlfile, string tcSebimtfxmlfile, double tnTotalfundsrequired, string tcBuyExchangecode, string tcFilepath, ldclasslibrary loAddoncommon,
            DateTime tdMarketdate, int tnApplyelmrate, DateTime tdFinancedate, out DataTable tblCollatexport, out DataTable tblFinexport,
            out DataTable tblFdrcollatexport, DateTime tdFinanceplusdate, out DataTable tblStartdate, int tnIncluderepledgestocks, int tnActualLedgermethod,
            int tnUseAgreementnumber, int tnMtfcashmargin, int tnCompleteMtfreporting, int tnNewCircular, int tnGrossSettlement, int tnMultiexchange, DateTime tdVardate)
        {
            // The call order differs from the signature: tdFinanceplusdate comes directly after
            // tdFinancedate, and the out tables have no counterpart among the parameters sent.
            DataSet loResult = loLdcommon.Ld_Procedure("Sebimtfexport", new string[0], "tnProductcode", tnProductcode, "tcProducttype", tcProducttype,
                "tdTransactiondate", tdTransactiondate, "tcOperation", tcOperation, "tcLenderxmlfile", tcLenderxmlfile, "tcSebimtfxmlfile", tcSebimtfxmlfile,
                "tnTotalfundsrequired", tnTotalfundsrequired, "tcBuyExchangecode", tcBuyExchangecode, "tcFilepath", tcFilepath, "tdMarketdate", tdMarketdate,
                "tnApplyelmrate", tnApplyelmrate, "tdFinancedate", tdFinancedate, "tdFinanceplusdate", tdFinanceplusdate,
                "tnIncluderepledgestocks", tnIncluderepledgestocks, "tnActualLedgermethod", tnActualLedgermethod, "tnUseAgreementnumber", tnUseAgreementnumber,
                "tnMtfcashmargin", tnMtfcashmargin, "tnCompleteMtfreporting", tnCompleteMtfreporting, "tnNewCircular", tnNewCircular,
                "tnGrossSettlement", tnGrossSettlement, "tnMultiexchange", tnMultiexchange, "tdVardate", tdVardate);
            // Set 0 is the returned main table, then sets 1 to 4 feed tblCollatexport,
            // tblFinexport, tblFdrcollatexport and tblStartdate in that order. For example, a
            // result of three sets fills the first two out tables and leaves the last two empty.
            tblCollatexport = ResultTable(loResult, 1);
            tblFinexport = ResultTable(loResult, 2);
            tblFdrcollatexport = ResultTable(loResult, 3);
            tblStartdate = ResultTable(loResult, 4);
            return loResult.Tables[0].Copy();
        }

        /// <summary>
        /// This overload is picked by its nine arguments. The seventeen-argument form of the same
        /// name builds its own SQL over gcConn instead of calling a procedure.
        /// </summary>
        public DataTable SebimtfSquareoffposition(ldclasslibrary loLdcommon, DateTime tdTransactiondate, DateTime tdLedgerdate, int tnMtfvalfactor,
            double tnManualvalfactor, int tnAngleselection, int tnOnlinesquareoff, string tcSebimtfsqoff, int tnAboveaamount)
        {
            return loLdcommon.Ld_Procedure("SebimtfSquareoffposition", new string[0], "tdTransactiondate", tdTransactiondate, "tdLedgerdate", tdLedgerdate,
                "tnMtfvalfactor", tnMtfvalfactor, "tnManualvalfactor", tnManualvalfactor, "tnAngleselection", tnAngleselection,
                "tnOnlinesquareoff", tnOnlinesquareoff, "tcSebimtfsqoff", tcSebimtfsqoff, "tnAboveaamount", tnAboveaamount).Tables[0].Copy();
        }

        /// <summary>
        /// Returns a detached copy of set tnTable when the result holds it, and otherwise a new
        /// DataTable with no columns and no rows. Only indexes 1 to 4 are passed to it here.
        /// </summary>
        private static DataTable ResultTable(DataSet toResult, int tnTable)
        {
            return toResult.Tables.Count > tnTable ? toResult.Tables[tnTable].Copy() : new DataTable();
        }
    }
}
