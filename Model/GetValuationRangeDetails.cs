/*
 * Holds one valuation range: start and end doubles, an NVALFACTOR double, and a ROWID string.
 */
namespace Model
{
    public class GetValuationRangeDetails
    {
        public double NSTARTRANGE { get; set; }
        public double NENDRANGE { get; set; }
        public double NVALFACTOR { get; set; }
        public string ROWID { get; set; }
    }
}
