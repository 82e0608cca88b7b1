/*
 * Holds one lookup row of CorAddProof codes and descriptions; SNO and ChecksReq are nullable ints
 * that stay null until set.
 */
namespace Model
{
    public class getKraCorAddressProofSC
    {
        public string CCoraddressproofcode { get; set; }
        public string CCoraddressproofdesc { get; set; }
        public string CorAddProofCode { get; set; }
        public string CorAddProof { get; set; }
        public int? SNO { get; set; }
        public string cLookupCode { get; set; }
        public string cLookupDesc { get; set; }
        public int? ChecksReq { get; set; }
    }
}
