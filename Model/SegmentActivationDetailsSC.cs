/*
 * Holds status, code and date values as auto-properties with no behaviour. Dates are split between
 * DateTime members and text members such as dUCCRegddate, and callers must parse the text ones
 * themselves.
 */
using System;

namespace Model
{
    /// <summary>SegmentActivationDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class SegmentActivationDetailsSC
    {
        public string Cexchcode { get; set; }
        public string Csegmentactivation { get; set; }
        public string Cflag { get; set; }
        /// <summary>
        /// Not nullable, so an unset value reads DateTime.MinValue rather than null. Dtclosuredate,
        /// FromDate and ToDate behave the same way, and nothing checks that FromDate comes before
        /// ToDate.
        /// </summary>
        public DateTime Dtagreementdate { get; set; }
        public string Creasonforactivation { get; set; }
        public DateTime Dtclosuredate { get; set; }
        public string dUCCRegddate { get; set; }
        public string dPanValidationdate { get; set; }
        public string cPanstatus { get; set; }
        public string cAadharpanstatus { get; set; }
        public string cPanstatusremark { get; set; }
        public string cTradingallowed { get; set; }
        public string cMobileverstatus { get; set; }
        public string dMobverificationdate { get; set; }
        public string cEmailverstatus { get; set; }
        public string dEmailverificationdate { get; set; }
        public string cAsbauccstatus { get; set; }
        public string dAsbastatusdate { get; set; }
        /// <summary>
        /// Reads 0 until assigned.
        /// </summary>
        public int Id { get; set; }
        public string vcActiveSegment { get; set; }
        public string Flag { get; set; }
        public string IPVUserSegment { get; set; }
        public string SegmentCode { get; set; }
        public string IPVGroupProduct { get; set; }
        public string ActiveUserSegment { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string ClientCode { get; set; }
        public string HoldingAllowed { get; set; }
        public string Holdingflag { get; set; }
        public string SegmentDescription { get; set; }
        public string cOdindietflag { get; set; }
        /// <summary>
        /// cAadharpanstatussave and cPanstatusremarksave are independent of cAadharpanstatus and
        /// cPanstatusremark. Setting one pair leaves the other unchanged.
        /// </summary>
        public string cAadharpanstatussave { get; set; }
        public string cPanstatusremarksave { get; set; }
    }
}
