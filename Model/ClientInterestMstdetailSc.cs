/*
 * Holds interest detail rows. slab and rate are doubles, but the N-prefixed rates, the start and
 * end dates, and nrownum are all strings here. Any arithmetic or date comparison on them therefore
 * needs parsing first.
 */
namespace Model
{
    /// <summary>ClientInterestMstdetailSc: the values the BLL sets and reads on it.</summary>
    public class ClientInterestMstdetailSc
    {
        public string mstcode { get; set; }
        public double slab { get; set; }
        public double rate { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string NNORMALINTEREST { get; set; }
        public string NCREDITINTEREST { get; set; }
        public string NMTFINTEREST { get; set; }
        public string NSPANINTEREST { get; set; }
        public string DSTARTDATE { get; set; }
        public string DENDDATE { get; set; }
        public string nrownum { get; set; }
    }
}
