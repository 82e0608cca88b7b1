/*
 * Carries thirty-nine parameters for one run, and every one is a string, including dates such as
 * tdStartdt and tdEnddt and numeric-looking tn fields such as tnVallan. Because nothing is typed,
 * parsing, range checks and defaults all fall to whoever reads these values, and each unset field
 * is null rather than empty.
 */
using System;

namespace Model
{
    /// <summary>dealerranking: the values DAL and BLL set and read on it.</summary>
    public class dealerranking
    {
        public string passCSVFile { get; set; }
        public string tcoutputselc { get; set; }
        public string tdEnddt { get; set; }
        public string tcBranchfilter { get; set; }
        public string tcseriestag { get; set; }
        public string tcExchangefilter { get; set; }
        /// <summary>
        /// The narration text is split over four separate strings rather than a list, and each may
        /// be left null on its own.
        /// </summary>
        public string tcNarrationline1 { get; set; }
        public string tcNarrationline2 { get; set; }
        public string tcNarrationline3 { get; set; }
        public string tcNarrationline4 { get; set; }
        public string tcSpecialjv { get; set; }
        public string tcOffsetaccount { get; set; }
        public string tdJournaldate { get; set; }
        public string tcSpecialbooktypecode { get; set; }
        public string tnSpecialvallan { get; set; }
        public string tcCgstoffsetaccount { get; set; }
        public string tcSgstoffsetaccount { get; set; }
        public string tcIgstoffsetaccount { get; set; }
        public string tcoptname { get; set; }
        public string tdStartdt { get; set; }
        /// <summary>
        /// The tnEntire fields are strings, not bools or ints, so a value such as 1 must be parsed
        /// by the reader. Each one sits beside a tc filter field, such as tcZonefilter.
        /// </summary>
        public string tnEntireZone { get; set; }
        public string tcZonefilter { get; set; }
        public string tnEntireregion { get; set; }
        public string tcRegionfilter { get; set; }
        public string tnEntirebranch { get; set; }
        public string tnEntirefirm { get; set; }
        public string tcFirmFilter { get; set; }
        public string tnEntireExchange { get; set; }
        public string tnEntireBooktype { get; set; }
        public string tcBooktypefilter { get; set; }
        public string tcProductfilter { get; set; }
        public string tnangleselection { get; set; }
        public string tcPledgeId { get; set; }
        public string tnpledgeselction { get; set; }
        public string tnVallan { get; set; }
        public string tcFileName { get; set; }
        public string tnIntraDayReporting { get; set; }
        public string tcExchangeOperation { get; set; }
        public string tcExchangecode { get; set; }
    }
}
