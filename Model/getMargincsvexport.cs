/*
 * Holds one client's margin export row: grouping codes as strings, the trade date as DateTime, and
 * ledger, stock and margin amounts as doubles.
 */
using System;

namespace Model
{
    /// <summary>getMargincsvexport: the values the BLL sets and reads on it.</summary>
    public class getMargincsvexport
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public DateTime DTRADEDATE { get; set; }
        /// <summary>
        /// The amounts are doubles, so binary rounding applies; for example 0.1 + 0.2 gives
        /// 0.30000000000000004, not 0.3.
        /// </summary>
        public double NLEDGERBALANCE { get; set; }
        public double NSTOCKVALUE { get; set; }
        public double NADHOCVALUE { get; set; }
        public double NINITIALMARGIN { get; set; }
        public double NEXPOSUREMARGIN { get; set; }
        public double NRMSMARGIN { get; set; }
    }
}
