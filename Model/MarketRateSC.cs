/*
 * Holds one scrip's code and name with its market rate and haircut, both as doubles.
 */
namespace Model
{
    public class MarketRateSC
    {
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NMARKETRATE { get; set; }
        public double NHAIRCUT { get; set; }
    }
}
