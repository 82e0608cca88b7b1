/*
 * Holds one client exchange-segment row as plain strings, dates included.
 */
namespace Model
{
    public class modDashCliSeg
    {
        public string CEXCHANGE { get; set; }
        public string CSEGMENT { get; set; }
        public string CACTIVATION { get; set; }
        public string DAGREEMENTDATE { get; set; }
        public string DCLOSUREDATE { get; set; }
        public string CREASONFORACTDEACT { get; set; }
        public string Segment { get; set; }
        public string SubSegment { get; set; }
    }
}
