/*
 * A plain row of quantity and value doubles with no logic. Nothing ties NVALUE to NQUANTITY or
 * NMARKET, so callers keep them consistent.
 */
namespace Model
{
    public class PayoutDetails
    {
        public string ClientCode { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public double NQUANTITY { get; set; }
        public double NMARKET { get; set; }
        public double NVALFACTOR { get; set; }
        public double NVALUE { get; set; }
        public double NRELEASEVALUE { get; set; }
    }
}
