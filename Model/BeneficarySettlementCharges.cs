/*
 * Holds three settlement charge amounts as doubles.
 */
namespace Model
{
    public class BeneficarySettlementCharges
    {
        public double NGLOBALBENTOPOOLCHG { get; set; }
        public double NOFFMARKETCHG { get; set; }
        public double NINTSETTLECHG { get; set; }
    }
}
