/*
 * Holds one row of client name and codes with nullable decimal amounts and a nullable date, where
 * null means not supplied. The paid and not-paid amounts are separate values with no computed
 * link.
 */
using System;

namespace Model
{
    /// <summary>MarLedger: the values the BLL sets and reads on it.</summary>
    public class MarLedger
    {
        public string ClientName { get; set; }
        public decimal? CreditMargin { get; set; }
        public decimal? DebitMargin { get; set; }
        public string Ourbranchcode { get; set; }
        public string Maincl { get; set; }
        public string Ourclcode { get; set; }
        public decimal? LastPaidAmt { get; set; }
        public DateTime? TransactionDate { get; set; }
        public decimal? lnmarginnotpaidamt { get; set; }
        public decimal? lnmarginpaidamt { get; set; }
    }
}
