/*
 * Holds two pairs of ID-proof code and description strings for a lookup.
 */
namespace Model
{
    public class getKraIDProofSC
    {
        public string Cidproofcode { get; set; }
        public string Cidproofdesc { get; set; }
        public string IDProofCode { get; set; }
        public string IDProof { get; set; }
    }
}
