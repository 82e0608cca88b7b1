/*
 * A plain row of DP identifiers and three int fields, all starting null or 0; NEXCHANGEMARGIN and
 * NFUNDEDSTOCK are ints, not bools.
 */
namespace Model
{
    public class PledgeeDetails
    {
        public string CDPID { get; set; }
        public string CPLEDGEENAME { get; set; }
        public string CDPCODE { get; set; }
        public string DPIDCODE { get; set; }
        public int NEXCHANGEMARGIN { get; set; }
        public int NFUNDEDSTOCK { get; set; }
        public int nproductcode { get; set; }
    }
}
