/*
 * Carries the filter and option settings for a turnover report request. These cover the date
 * range, the client, firm, branch, zone, region, exchange, book type and settlement filters,
 * valuation factors and many on/off options. The settings are split between int and string types,
 * so some flags travel as numbers and others as text. Nothing here converts between the two.
 */
using System;

namespace Model
{
    /// <summary>ModTurnoverSC: the values DAL and BLL set and read on it.</summary>
    public class ModTurnoverSC
    {
        public DateTime tdStartdate { get; set; }
        public string tnProductcode { get; set; }
        public string tcProducttype { get; set; }
        public DateTime tdEnddate { get; set; }
        public string tcClientFilter { get; set; }
        public string tcStartclientcode { get; set; }
        public string tcEndclientcode { get; set; }
        public string tcStartclientname { get; set; }
        public string tcEndclientname { get; set; }
        public string tcFirmFilter { get; set; }
        /// <summary>
        /// The valuation factors and risk percentage are strings, so a value such as "0.5" is held
        /// as text and becomes a number only where it is parsed.
        /// </summary>
        public string tnManualvalfactor { get; set; }
        public string tnRiskpercentage { get; set; }
        /// <summary>
        /// tdFoPayindate and tdFopayoutdate are strings, unlike the DateTime start and end dates,
        /// so they carry whatever date format was assigned.
        /// </summary>
        public string tdFoPayindate { get; set; }
        public int tnAngleselection { get; set; }
        public string tdFopayoutdate { get; set; }
        public string tnIncludefobalance { get; set; }
        public string tnIncludemarginaccount { get; set; }
        public string tnClearbalance { get; set; }
        public string tnTransfermodeclearance { get; set; }
        public string tnFundedstockatcost { get; set; }
        public string tnIgnoreelm { get; set; }
        public string tnUseAgreementnumber { get; set; }
        public string tnVaratlower { get; set; }
        public string tnCollatscripvalfactor { get; set; }
        public string tnMfvalfactor { get; set; }
        public string tnFundedstockatglobalval { get; set; }
        public string cFiletyp { get; set; }
        public string tcMainstring { get; set; }
        public int tnSEBIMTFPl { get; set; }
        public string OptionTyp { get; set; }
        public int tnClientAngleselection { get; set; }
        public string tcClientFilterString { get; set; }
        /// <summary>
        /// tnEntireexchange and tnEntirebooktype are ints, while tnEntirebranch and tnEntireproduct
        /// below are strings.
        /// </summary>
        public int tnEntireexchange { get; set; }
        public string tcExchangecode { get; set; }
        public int tnEntirebooktype { get; set; }
        public string tcBooktypecode { get; set; }
        /// <summary>
        /// The settlement range bounds are ints defaulting to 0, and nothing here checks that the
        /// start does not exceed the end.
        /// </summary>
        public int tnStartsettlement { get; set; }
        public int tnEndSettlement { get; set; }
        public int tnIgnorefirmnumber { get; set; }
        public int tnDatasessionid { get; set; }
        public string tcSubstring { get; set; }
        public string tcProductfilter { get; set; }
        public int tnPageSkip { get; set; }
        public string tnEntirebranch { get; set; }
        public string tcBranchfilter { get; set; }
        public string tnEntireproduct { get; set; }
        public int tnTradePending { get; set; }
        public string tcClientCode { get; set; }
        public int tnIgnoreexchange { get; set; }
        public int tnSebiturnover { get; set; }
        public int tnAdjustrefund { get; set; }
        public int tnEntireZone { get; set; }
        public string tcZonefilter { get; set; }
        public int tnEntireregion { get; set; }
        public string tcRegionfilter { get; set; }
        public int tnTurnonStrike { get; set; }
    }
}
