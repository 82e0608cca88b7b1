/*
 * Holds one client row of brokerage slab details. It carries turnover and brokerage figures,
 * validity and start dates, exchange and book type, and the client's hierarchy codes and names.
 */
using System;

namespace Model
{
    public class ClientBrokerageSlabDetailSC
    {
        public string CCLIENTNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        /// <summary>
        /// Every numeric and date field is nullable, so a value that was never supplied stays null
        /// instead of becoming 0 or DateTime.MinValue. Readers must check HasValue before using
        /// one.
        /// </summary>
        public double? NJOBBTURN { get; set; }
        public double? NJOBBBROK { get; set; }
        public DateTime? DVALIDUPTO { get; set; }
        public string CBROKCODE { get; set; }
        public double? NAVGTO { get; set; }
        public double? NAVGBRKG { get; set; }
        public double? NINCDCRTO { get; set; }
        public double? NINCDCRBRKG { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBGROUPCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public DateTime? DSTARTDATE { get; set; }
        /// <summary>
        /// NNOOFDAYS is stored on its own; nothing here derives it from DSTARTDATE and DVALIDUPTO.
        /// </summary>
        public double? NNOOFDAYS { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
    }
}
