/*
 * Holds one transaction row in two forms: a set of all-string fields, and a typed set with a
 * DateTime date and double quantities and balance.
 */
using System;

namespace Model
{
    /// <summary>MarPOAPLedZoom: the values the BLL sets and reads on it.</summary>
    public class MarPOAPLedZoom
    {
        public string DpId { get; set; }
        public string ClientID { get; set; }
        public string ISIN { get; set; }
        /// <summary>
        /// TranDate and DTRANSACTIONDATE are separate, so setting one leaves the other unchanged.
        /// </summary>
        public string TranDate { get; set; }
        public string TranDesc { get; set; }
        public string SettlementNo { get; set; }
        public string SettlementType { get; set; }
        public string orderNo { get; set; }
        public string orderType { get; set; }
        public string DrCr { get; set; }
        /// <summary>
        /// Qty, Value and Balance are strings, so they must be parsed before any arithmetic.
        /// </summary>
        public string Qty { get; set; }
        public string Value { get; set; }
        public string Balance { get; set; }
        public string pioneerClientId { get; set; }
        public string CertNo { get; set; }
        public string Unq { get; set; }
        public string CCLIENTBOID { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CISINCODE { get; set; }
        public double NNSDLDPMTRANSACTIONNO { get; set; }
        public string CNSDLDESCRIPTION { get; set; }
        public double NDEBITQTY { get; set; }
        public double NRCREDITQTY { get; set; }
        /// <summary>
        /// NRUNNINGBALANCE is stored as given, not computed from NDEBITQTY and NRCREDITQTY.
        /// </summary>
        public double NRUNNINGBALANCE { get; set; }
    }
}
