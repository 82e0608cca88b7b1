/*
 * Holds one exchange segment's activation flag, agreement and closure dates, registration number
 * and sequence details.
 */
using System;

namespace Model
{
    public class getSegmentActivation
    {
        public string Exchange { get; set; }
        public string Segment { get; set; }
        public string Flag { get; set; }
        public DateTime AgrmntDate { get; set; }
        /// <summary>
        /// cAgrmntDate and cClsrDate are strings kept apart from the DateTime members AgrmntDate
        /// and ClsrDate; setting one does not update the other.
        /// </summary>
        public string cAgrmntDate { get; set; }
        public DateTime ClsrDate { get; set; }
        public string cClsrDate { get; set; }
        public string CAPREGISTRATIONNO { get; set; }
        public int bhvsegment { get; set; }
        public string code { get; set; }
        public string fromdate { get; set; }
        public string todate { get; set; }
        public int seqno { get; set; }
        public string segmentdesccbj { get; set; }
        public string active { get; set; }
    }
}
