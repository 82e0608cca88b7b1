/*
 * Holds one reconciliation row per client and script as plain properties, with no logic. The
 * figures are stored as read rather than computed, so nothing here keeps NDIFFERENCE equal to
 * NTODELIVER minus NBENSTOCKS.
 */
using System;

namespace Model
{
    /// <summary>StockRecoBenToDelSC: the values the BLL sets and reads on it.</summary>
    public class StockRecoBenToDelSC
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public double NTODELIVER { get; set; }
        public double NBENSTOCKS { get; set; }
        public double NDIFFERENCE { get; set; }
        /// <summary>
        /// dTransactiondate and dFinancedate are non-nullable, so an unset date reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime dTransactiondate { get; set; }
        public double nFundedstocks { get; set; }
        public DateTime dFinancedate { get; set; }
        public double nFinbalance { get; set; }
        /// <summary>
        /// nDifference and NDIFFERENCE differ only in case. C# treats them as two separate
        /// properties, but a case-insensitive mapper may bind one column to either of them.
        /// </summary>
        public double nDifference { get; set; }
        public string CSUBCODE { get; set; }
        public string CFAMILY { get; set; }
        public double NACCEPTEDQTY { get; set; }
        public double NRETURNEDQTY { get; set; }
        public double NNETRATE { get; set; }
        public double NRUNNINGBALANCE { get; set; }
    }
}
