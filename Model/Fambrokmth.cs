/*
 * Holds the same fourteen NFO/NREM double totals as Fambreakupbrokmth, keyed only by CMONTH and
 * without the CFAMILY, CBRANCHCODE, CRO and CZO strings; the two types share no base class, so
 * copying between them is member by member.
 */
namespace Model
{
    public class Fambrokmth
    {
        public string CMONTH { get; set; }
        public double NFOFIRTOTAL { get; set; }
        public double NREMFIRTOTAL { get; set; }
        public double NFOSECTOTAL { get; set; }
        public double NREMSECTOTAL { get; set; }
        public double NFOTHIRTOTAL { get; set; }
        public double NREMTHIRTOTAL { get; set; }
        public double NFOFOURTOTAL { get; set; }
        public double NREMFOURTOTAL { get; set; }
        public double NFOFIFTHTOTAL { get; set; }
        public double NREMFIFTHTOTAL { get; set; }
        public double NFOSIXTHTOTAL { get; set; }
        public double NREMSIXTHTOTAL { get; set; }
        public double NFOOTHERTOTAL { get; set; }
        public double NREMOTHERTOTAL { get; set; }
    }
}
