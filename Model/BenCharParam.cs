/*
 * Holds the parameters of a charges run: offset accounts, filters, narration lines, series, a date
 * range and option flags. It has no behaviour.
 */
using System;

namespace Model
{
    /// <summary>BenCharParam: the values DAL and BLL set and read on it.</summary>
    public class BenCharParam
    {
        /// <summary>
        /// The tax offset accounts from here on are independent strings, one per tax kind, and none
        /// falls back to another.
        /// </summary>
        public string tcBroksetoffacc { get; set; }
        public string tcCgstoffsetaccount { get; set; }
        public string tcDematfilter { get; set; }
        public string tcExchangeFilter { get; set; }
        public string tcExchcode { get; set; }
        public string tcFileGenerate { get; set; }
        public string tcIgstoffsetaccount { get; set; }
        /// <summary>
        /// There are four narration lines as separate strings, with no joining or length limit
        /// here.
        /// </summary>
        public string tcNarrationline1 { get; set; }
        public string tcNarrationline2 { get; set; }
        public string tcNarrationline3 { get; set; }
        public string tcNarrationline4 { get; set; }
        public string tcOffsetaccount { get; set; }
        public string tcSeriescode { get; set; }
        public string tcSeriestag { get; set; }
        public string tcServicestate { get; set; }
        public string tcSgstoffsetaccount { get; set; }
        public string tcSpecialbooktypecode { get; set; }
        public string tcSpecialjv { get; set; }
        public string tcUgstoffsetaccount { get; set; }
        /// <summary>
        /// The three dates are non-nullable, so unset ones read DateTime.MinValue. Nothing checks
        /// that tdStartdate is on or before tdEnddate.
        /// </summary>
        public DateTime tdEnddate { get; set; }
        public DateTime tdJournaldate { get; set; }
        public DateTime tdStartdate { get; set; }
        /// <summary>
        /// Most tn-prefixed options are strings rather than numbers. Only tnAngleSelection is an
        /// int, so the class does no numeric conversion.
        /// </summary>
        public string tnActiveclients { get; set; }
        public int tnAngleSelection { get; set; }
        public string tnApplygst { get; set; }
        public string tnChargetype { get; set; }
        public string tnClearbalance { get; set; }
        public string tnExcludePOA { get; set; }
        public string tnIntercharge { get; set; }
        public string tnSpecialvallan { get; set; }
    }
}
