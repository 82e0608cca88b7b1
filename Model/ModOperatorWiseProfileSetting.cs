/*
 * Holds one operator's settings as plain string properties. Switches such as SetAsDefault and
 * AllowZooming are text rather than bool.
 */
using System;

namespace Model
{
    /// <summary>ModOperatorWiseProfileSetting: the values DAL and BLL set and read on it.</summary>
    public class ModOperatorWiseProfileSetting
    {
        public string Operator { get; set; }
        public string ClientCode { get; set; }
        /// <summary>
        /// Being strings, these switches default to null, so readers must handle null as well as
        /// whatever values callers store.
        /// </summary>
        public string SetAsDefault { get; set; }
        public string Exchange { get; set; }
        public string BookType { get; set; }
        public string Settlement { get; set; }
        public string PrintOrder { get; set; }
        public string DecimalPoint { get; set; }
        public string OutstandingPosition { get; set; }
        public string RunningBalance { get; set; }
        public string MarketRate { get; set; }
        public string AllowZooming { get; set; }
        public string DosFormat { get; set; }
        public string FinancialStatement { get; set; }
        public string XpTheme { get; set; }
        /// <summary>
        /// From here the names use lower-case prefixes, but they are still ordinary string
        /// properties like the rest.
        /// </summary>
        public string cemailaddress { get; set; }
        public string cdownloaddirectory { get; set; }
        public string cXbarclose { get; set; }
        public string cEscclose { get; set; }
        public string cDisGrap { get; set; }
        public string cGenPdfloc { get; set; }
        public string ClientName { get; set; }
    }
}
