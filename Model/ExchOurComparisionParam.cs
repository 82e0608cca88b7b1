/*
 * Carries filter and range settings with no logic; every value is a string, including the dates
 * and the tn-prefixed values, so nothing here parses, range-checks or validates them, and a caller
 * must supply text in the form the consumer expects.
 */
using System;

namespace Model
{
    /// <summary>ExchOurComparisionParam: the values DAL and BLL set and read on it.</summary>
    public class ExchOurComparisionParam
    {
        /// <summary>
        /// Even though tdStartdate and tdEnddate hold dates, they are strings, so no order between
        /// them is enforced.
        /// </summary>
        public string tnEntiredate { get; set; }
        public string tdStartdate { get; set; }
        public string tdEnddate { get; set; }
        public string tnAngleselection { get; set; }
        public string tnDatasessionid { get; set; }
        public string tcBackend { get; set; }
        public string tcMainstring { get; set; }
        public string tcSubstring { get; set; }
        public string tcFirmFilter { get; set; }
        public string tcProductFilter { get; set; }
        public string tnInclstkprice { get; set; }
        public string tnEntirebranch { get; set; }
        public string tcBranchfilter { get; set; }
        public string tnEntireZone { get; set; }
        public string tcZonefilter { get; set; }
        public string tnEntireregion { get; set; }
        public string tcRegionfilter { get; set; }
        public string tcOptionType { get; set; }
    }
}
