/*
 * Carries one summary row of turnover, close-out and stamp figures by state, exchange and date as
 * public auto-properties, and sums nothing itself.
 */
using System;

namespace Model
{
    public class modCashSegmentSummary
    {
        public string cState { get; set; }
        public string cExchCode { get; set; }
        public string COWNACCOUNT { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        /// <summary>
        /// NGSTSTATECODE is a double, not an int as in modCashSegment, so copying between them
        /// needs a conversion.
        /// </summary>
        public double NGSTSTATECODE { get; set; }
        public double NFUTURESTURNOVER { get; set; }
        public double NFUTURESCLOSEOUT { get; set; }
        public double NAGRIFUTURESTURNOVER { get; set; }
        public double NAGRIFUTURESCLOSEOUT { get; set; }
        public double NPREMIUMTURNOVER { get; set; }
        public double NOPTPREMIUMCLOSEOUT { get; set; }
        public double NTOTALCLOSEOUT { get; set; }
        public double NEXVALUE { get; set; }
        public double NASVALUE { get; set; }
        public double NTOTALTURNOVER { get; set; }
        public double nDelvTurn { get; set; }
        public double nSqTurn { get; set; }
        /// <summary>
        /// nTotalTo, nAllStateTotalTo and nOtherStateTo are stored totals, and the class never adds
        /// nDelvTurn and nSqTurn into them.
        /// </summary>
        public double nTotalTo { get; set; }
        public double nAllStateTotalTo { get; set; }
        public double nOtherStateTo { get; set; }
        public double nOwnDelvTurn { get; set; }
        public double nOwnSqTurn { get; set; }
        public double NCLDELSTCHG { get; set; }
        public double NCLJOBSTCHG { get; set; }
        public double NOWNDELSTCHG { get; set; }
        public double NOWNJOBSTCHG { get; set; }
        public double NTOTDELSTCHG { get; set; }
        public double NTOTJOBSTCHG { get; set; }
        /// <summary>
        /// NTOTALSTCHG is also set by the caller and is not the sum of the other stamp fields here.
        /// </summary>
        public double NTOTALSTCHG { get; set; }
    }
}
