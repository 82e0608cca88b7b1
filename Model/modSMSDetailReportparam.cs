/*
 * The report's filter values: a date range, each nEntire string beside its filter string, firm,
 * option number and file name.
 */
using System;

namespace Model
{
    /// <summary>modSMSDetailReportparam: the values DAL and BLL set and read on it.</summary>
    public class modSMSDetailReportparam
    {
        /// <summary>
        /// FromDate and ToDate are non-nullable and read DateTime.MinValue if unset. Nothing here
        /// checks that FromDate is not after ToDate.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string nEntireClient { get; set; }
        public string cClients { get; set; }
        public string nEntireBranch { get; set; }
        public string FilteredBranch { get; set; }
        public string nEntireregion { get; set; }
        public string cRegion { get; set; }
        public string nEntirezone { get; set; }
        public string cZone { get; set; }
        public string nEntireMsg { get; set; }
        public string cMSgCode { get; set; }
        public string cFirm { get; set; }
        public int OptOption { get; set; }
        public string cFileName { get; set; }
    }
}
