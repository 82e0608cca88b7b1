/*
 * Holds identity-proof type codes and descriptions under three naming sets, including the PAN
 * exempt ID proof pair, all as strings.
 */
namespace Model
{
    public class getPanIDProof
    {
        public string CIdentityprooftypecode { get; set; }
        public string CIdentityprooftypedesc { get; set; }
        public string CCIdentityTypeDesc { get; set; }
        public string CCIdentityTypeName { get; set; }
        public string CPANEXEMPTIDPROOF { get; set; }
        public string CPANEXEMPTIDDESC { get; set; }
    }
}
