/*
 * Holds two pairs of NriProof code and description strings for a lookup.
 */
namespace Model
{
    public class getKraNriProofSC
    {
        public string Cnriproofcode { get; set; }
        public string Cnriproofdesc { get; set; }
        public string NriProofCode { get; set; }
        public string NriProof { get; set; }
    }
}
