/*
 * Groups the filter and option values for one cash segment listing into a single mutable object:
 * exchange and book type selections, a settlement range, a date range, several string filters and
 * a set of integer switches. It has no behaviour of its own, and every property is an independent
 * auto-property. A field that is never set keeps its type default: null for strings, 0 for ints,
 * false for the bool and DateTime.MinValue for dates.
 */
using System;

namespace Model
{
    public class CashSegListParam
    {
        public string OptType { get; set; }
        public int tnEntireExchange { get; set; }
        public string tcEXchangeCode { get; set; }
        public int tnEntirebooktype { get; set; }
        public string tcBooktypeCode { get; set; }
        /// <summary>
        /// tnStartsettlement and tnEndsettlement are separate ints, and the class enforces no
        /// ordering between them.
        /// </summary>
        public int tnStartsettlement { get; set; }
        public int tnEndsettlement { get; set; }
        /// <summary>
        /// tdStartdate and tdEnddate are non-nullable, so an unset date cannot be told apart from
        /// DateTime.MinValue.
        /// </summary>
        public DateTime tdStartdate { get; set; }
        public DateTime tdEnddate { get; set; }
        public int tnIgnorefirmnumber { get; set; }
        public int tnAngleselection { get; set; }
        public int tnDatasessionid { get; set; }
        public string tcBackend { get; set; }
        public string tcMainstring { get; set; }
        public string tcSubstring { get; set; }
        public int tnIgnoreexchange { get; set; }
        public string tchavingfilter { get; set; }
        public string tcCashTransactiontype { get; set; }
        public string tcFoTransactiontype { get; set; }
        /// <summary>
        /// This is the only bool here; switches such as tnIgnorefirmnumber are ints and accept any
        /// int value.
        /// </summary>
        public bool tlIgnorebroughtforward { get; set; }
        public string tcFirmFilter { get; set; }
        public string tcProductfilter { get; set; }
        public string tcClientfilter { get; set; }
        public int tnIgnoreExtra { get; set; }
        public int tnMarkethistory { get; set; }
        public DateTime tdMarketDate { get; set; }
        public string tcScripFilter { get; set; }
        public int tnExcludeOptionsbf { get; set; }
        public string tcSpecialMessage { get; set; }
        public int tnShowPendingTrades { get; set; }
    }
}
