/*
 * Holds a client code and seven double amounts as one row of a delivery request formula. Every
 * amount reads 0 until set.
 */
namespace Model
{
    public class DeliveryRequestFormula
    {
        public string CCLIENTCODE { get; set; }
        public double NFINANCEAMOUNT { get; set; }
        public double NADDDEBIT { get; set; }
        public double NNETMARGIN { get; set; }
        public double NOVERALLPOSITION { get; set; }
        public double NREDOVERALL { get; set; }
        public double NAVLBAL { get; set; }
        public double NMARGINPERCENTAGE { get; set; }
    }
}
