/*
 * Groups eight string parameters with no parsing, so FDT, TDT and MinBrok keep whatever text is
 * supplied, unchecked.
 */
namespace Model
{
    public class getClientBrokerageSummaryParams
    {
        public string FDT { get; set; }
        public string TDT { get; set; }
        public string MinBrok { get; set; }
        public string AccountCode { get; set; }
        public string MemberCode { get; set; }
        public string Exchange { get; set; }
        public string Segment { get; set; }
        public string OrderByKey { get; set; }
    }
}
