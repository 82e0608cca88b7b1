/*
 * Groups per-client ledger data: header strings, a ListLedger of FinancialStatementEntity items,
 * and balance amounts kept as strings, which need parsing before any arithmetic.
 */
using System.Collections.Generic;

namespace Model
{
    public class FinancialReportEntity
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        /// <summary>
        /// ListLedger is null until a list is assigned.
        /// </summary>
        public List<FinancialStatementEntity> ListLedger { get; set; }
        public string CSGROP { get; set; }
        public string SegmentName { get; set; }
        public string AccountName { get; set; }
        public string OpeningBalance { get; set; }
        public string DRAmount { get; set; }
        public string CRAmount { get; set; }
        public string CloseBalance { get; set; }
        public int Approval { get; set; }
    }
}
