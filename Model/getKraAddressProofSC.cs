/*
 * Holds one address-proof lookup row; SNO, ChecksReq and nType are nullable ints, so each stays
 * null until set rather than defaulting to 0.
 */
namespace Model
{
    public class getKraAddressProofSC
    {
        public string Caddressproofcode { get; set; }
        public string Caddressproofdesc { get; set; }
        public string AddressProofCode { get; set; }
        public string AddressProof { get; set; }
        public int? SNO { get; set; }
        public string cLookupCode { get; set; }
        public string cLookupDesc { get; set; }
        public int? ChecksReq { get; set; }
        public int? nType { get; set; }
    }
}
