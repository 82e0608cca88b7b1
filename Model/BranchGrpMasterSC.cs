/*
 * Holds four string codes and an int NROWNUMBER that reads 0 until assigned.
 */
namespace Model
{
    public class BranchGrpMasterSC
    {
        public string EltalioBrCode { get; set; }
        public int NROWNUMBER { get; set; }
        public string AdminGrpCode { get; set; }
        public string cEltalioIpAddress { get; set; }
        public string cEltalioBranchCode { get; set; }
    }
}
