/*
 * Holds brokerage code, name, interval and scheme type as strings, plus the int NROWNUMBER.
 */
namespace Model
{
    public class GetInterestSharing
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string CHARGESINTERVAL { get; set; }
        public string BROKSCHEMETYPE { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
