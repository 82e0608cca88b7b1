/*
 * Holds one order-entry row as plain properties.
 */
using System;

namespace Model
{
    /// <summary>ModOfflineOrderEntryGrid: the values DAL and BLL set and read on it.</summary>
    public class ModOfflineOrderEntryGrid
    {
        public string ScriptCode { get; set; }
        public string clientCode { get; set; }
        public string BS { get; set; }
        public double Quantity { get; set; }
        public double Price { get; set; }
        public string OT { get; set; }
        public double Market { get; set; }
        public string clientName { get; set; }
        public string SecurityName { get; set; }
        /// <summary>
        /// Stored rather than computed from Quantity and Price, so it holds 0 until assigned even
        /// when both of those are set.
        /// </summary>
        public double MarketValue { get; set; }
    }
}
