/*
 * Carries one request row for a client's scrip, with its depository codes, stock quantities, rates
 * and entry details. It is a set of auto-properties and contains no logic.
 */
namespace Model
{
    public class modCstdlTrdPOAReq
    {
        /// <summary>
        /// IsDeletedRecord and IsExitingRecord are independent bools that both start false, and
        /// nothing here stops both from being true.
        /// </summary>
        public bool IsDeletedRecord { get; set; }
        public string cScripcode { get; set; }
        public string cIsincode { get; set; }
        public string cStatus { get; set; }
        public string cClientcode { get; set; }
        public string cDpcode { get; set; }
        public string cDpid { get; set; }
        public string cScripname { get; set; }
        public string cBranchcode { get; set; }
        public double nStkpickup { get; set; }
        public string cCategory { get; set; }
        public string Exchange { get; set; }
        public double nBidRate { get; set; }
        public bool IsExitingRecord { get; set; }
        public double nStkavailable { get; set; }
        public double nRequestedQty { get; set; }
        public double nMaxqtyallowed { get; set; }
        /// <summary>
        /// An int rather than a bool, so any integer can be stored here.
        /// </summary>
        public int nOnlyLedgerCredit { get; set; }
        public double nPurchaseRate { get; set; }
        public double nBuyBackRate { get; set; }
        public double nBlockPercentage { get; set; }
        public string cRequestedby { get; set; }
        /// <summary>
        /// Held as a string, so no date format is parsed or enforced.
        /// </summary>
        public string dEntrydatetime { get; set; }
        /// <summary>
        /// Nothing here derives this value from the quantity and rate properties; the caller must
        /// keep them consistent.
        /// </summary>
        public double nStockValue { get; set; }
    }
}
