/*
 * Holds one row with nullable amounts and a nullable date, so null marks a value never supplied,
 * as distinct from zero. Current codes and lcOld codes sit side by side.
 */
using System;

namespace Model
{
    /// <summary>MarBrk: the values the BLL sets and reads on it.</summary>
    public class MarBrk
    {
        public string ClientName { get; set; }
        public decimal? CreditMargin { get; set; }
        public decimal? DebitMargin { get; set; }
        public string Ourbranchcode { get; set; }
        public string Maincl { get; set; }
        public string Ourclcode { get; set; }
        public decimal? LastPaidAmt { get; set; }
        public DateTime? TransactionDate { get; set; }
        public string lcOldBranchCode { get; set; }
        public string lcOldMainCl { get; set; }
        public string lcOldOurClCode { get; set; }
    }
}
