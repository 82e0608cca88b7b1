/*
 * Holds one batch-level settlement summary: transaction, pay-in and voucher dates, a batch number,
 * the settlement mode, and counts and released totals for clients, funds and securities.
 */
using System;

namespace Model
{
    /// <summary>ModSebiFlushOut: the values the BLL sets and reads on it.</summary>
    public class ModSebiFlushOut
    {
        public DateTime dTransactiondate { get; set; }
        public int nBatchnumber { get; set; }
        public string cModeofsettlement { get; set; }
        public DateTime dPayindate { get; set; }
        public int nTotalclients { get; set; }
        public int ntotalactiveclients { get; set; }
        public int nClientssettled { get; set; }
        public int nFundssettled { get; set; }
        public int nSecuritiessettled { get; set; }
        /// <summary>
        /// The two released totals are doubles while the settled counts are ints. An unset member
        /// reads 0, and an unset DateTime reads DateTime.MinValue.
        /// </summary>
        public double nTotalfundsreleased { get; set; }
        public double nTotalsecreleased { get; set; }
        public int nDrconsiderassettled { get; set; }
        public DateTime dVoucherDate { get; set; }
    }
}
