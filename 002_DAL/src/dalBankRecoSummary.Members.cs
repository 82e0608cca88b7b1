using System;
using System.Data;

namespace DAL
{
    public partial class dalBankRecoSummary
    {
        /// <summary>
        /// The form with the five trailing options (UCC-registered only, gross debtors/creditors,
        /// CC pledge stocks, value date, FD/BG) that the BLL's print callers pass. The built query
        /// takes none of them, so they are not handed on; the rest goes to the written form.
        /// </summary>
        public DataTable BankrecoSummary(DateTime tdRecouptodate, int tnRecomade, string tcOptiontyp,
            int tnAngleselection, int tnIncludemarginaccount, int tnReconciledbalanceonly,
            int tnIncludebenmarginaccount, DateTime tdMarketdate, int tnInExAsVal,
            string tcOperation, string tcReportingexchangecode, int tnExcludecustodian,
            string tcReportingexchangesegment, int tnIncludebentopoolstk,
            DateTime tdBentopoolstartdate, DateTime tdBentopoolenddate,
            int tnIncludecashcollateral, int tnIncludeInstclient, int tnExcludebill,
            int tnExcludePro, string tcOtherchargecode, string tcClearingcode,
            string tcTurnovercode, string tcExchangefilter, int tnDaytodaypledge, string tcCommodityfirmnumber,
            string PreFinancialYear,
            int tnMg13varfile, int tnOnlyUccRegistered, int tnGrossDebtorsCreditors, int tnIncludeccpledgestocks, int tnUsevaluedate, int tnIncludefdbg)
        {
            return BankrecoSummary(tdRecouptodate, tnRecomade, tcOptiontyp, tnAngleselection, tnIncludemarginaccount,
                tnReconciledbalanceonly, tnIncludebenmarginaccount, tdMarketdate, tnInExAsVal, tcOperation,
                tcReportingexchangecode, tnExcludecustodian, tcReportingexchangesegment, tnIncludebentopoolstk,
                tdBentopoolstartdate, tdBentopoolenddate, tnIncludecashcollateral, tnIncludeInstclient, tnExcludebill,
                tnExcludePro, tcOtherchargecode, tcClearingcode, tcTurnovercode, tcExchangefilter, tnDaytodaypledge,
                tcCommodityfirmnumber, PreFinancialYear, tnMg13varfile);
        }
    }
}
