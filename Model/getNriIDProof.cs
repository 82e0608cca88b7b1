/*
 * Holds two pairs of identity-proof code and description strings for NRI lookups.
 */
namespace Model
{
    public class getNriIDProof
    {
        public string Cidentityprooftypecode { get; set; }
        public string Cidentityprooftypedesc { get; set; }
        public string CNRIPROOF { get; set; }
        public string CNRIPROOFDESC { get; set; }
    }
}
