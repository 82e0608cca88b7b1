/*
 * A pledge or unpledge row for a client and scrip: totals, quantities, holding, depositories,
 * ledger balance, row state and a selection flag.
 */
using System;

namespace Model
{
    public class modUnMkPledgeStk
    {
        public DateTime dDtoftran { get; set; }
        public string cScripcode { get; set; }
        /// <summary>
        /// Fibsacct and fibsacct differ only in case and are two distinct properties, so setting
        /// one does not set the other.
        /// </summary>
        public string Fibsacct { get; set; }
        public double nTotalpledge { get; set; }
        public double nTotalUnpledge { get; set; }
        /// <summary>
        /// nNetpledge is stored, not derived: nTotalpledge 500 and nTotalUnpledge 200 do not make
        /// it 300 unless a caller sets it.
        /// </summary>
        public double nNetpledge { get; set; }
        public int nTransactionNo { get; set; }
        public string cclientcode { get; set; }
        public string fibsacct { get; set; }
        public string cclientdpcode { get; set; }
        public string cclientdpid { get; set; }
        public double nUnpledgeqty { get; set; }
        public double nPledgeqty { get; set; }
        public double nBenHolding { get; set; }
        public string cISIN { get; set; }
        public string crecdepository { get; set; }
        public string cgivdepository { get; set; }
        public double nLedgerBalance { get; set; }
        public string Rowstate { get; set; }
        public string cPledgeCode { get; set; }
        public bool NSelect { get; set; }
    }
}
