using System;

namespace Model
{
    /// <summary>modCstdlTrdPOAReq: the values DAL and BLL set and read on it.</summary>
    public class modCstdlTrdPOAReq
    {
        public bool IsDeletedRecord { get; set; }
        public bool IsExitingRecord { get; set; }
        public string cClientcode { get; set; }
        public string cScripcode { get; set; }
        public string cIsincode { get; set; }
        public string nStkpickup { get; set; }
        public string nBidRate { get; set; }
        public string cCategory { get; set; }
        public string cDpcode { get; set; }
        public string cDpid { get; set; }
        public string cScripname { get; set; }
        public string cBranchcode { get; set; }
        public string cStatus { get; set; }
        public string Exchange { get; set; }
        public string nStkavailable { get; set; }
        public string nRequestedQty { get; set; }
        public string nMaxqtyallowed { get; set; }
        public string nOnlyLedgerCredit { get; set; }
        public string nPurchaseRate { get; set; }
        public string nBuyBackRate { get; set; }
        public string nBlockPercentage { get; set; }
        public string cRequestedby { get; set; }
        public string dEntrydatetime { get; set; }
        public string nStockValue { get; set; }
    }
}
