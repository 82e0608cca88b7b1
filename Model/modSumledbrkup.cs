/*
 * Holds one client's ledger breakup: sLogUserCode, sExg and a from/to date pair, followed by
 * ledger, clear, receipt, payment, MTF and fund balances, all as plain properties.
 */
namespace Model
{
    public class modSumledbrkup
    {
        public string sLogUserCode { get; set; }
        public string sExg { get; set; }
        /// <summary>
        /// dtfrom and dtto are strings, so no date check or ordering happens here.
        /// </summary>
        public string dtfrom { get; set; }
        public string dtto { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CTERMCODE { get; set; }
        /// <summary>
        /// Each balance with an MTF suffix sits beside its counterpart without one. The class keeps
        /// them separate and computes none of them; for example, NFUNDAVAILABLE is stored as given.
        /// </summary>
        public double NLEDBALANCE { get; set; }
        public double NCLEARBALANCE { get; set; }
        public double NPEAKCLEARCREDIT { get; set; }
        public double NLEDBALANCEMTF { get; set; }
        public double NCLEARBALANCEMTF { get; set; }
        public double NPEAKCLEARCREDITMTF { get; set; }
        public double NTODAYRECEIPT { get; set; }
        public double NTODAYPAYMENT { get; set; }
        public double NTODAYSEPI { get; set; }
        public double NLATERECEIPTS { get; set; }
        public double NUNCLEARCHQ { get; set; }
        public double NUNCLEARRECEIPTS { get; set; }
        public double NSEBIMTFMARGINAC { get; set; }
        public string CACCOUNTNUMBER { get; set; }
        public double NUNSETTLED { get; set; }
        public double NEPIFUNDAMT { get; set; }
        public double NMTFSTOCKVAL { get; set; }
        public double NFUNDAVAILABLE { get; set; }
        public double NTOTALDAYS { get; set; }
        public double NMTFCASHCOLLATERAL { get; set; }
        public double NUNCLEARCHQPAYMENT { get; set; }
        public double NUNCLEAROTHERPAYMENT { get; set; }
        public double NQFORETAINEDAMT { get; set; }
    }
}
