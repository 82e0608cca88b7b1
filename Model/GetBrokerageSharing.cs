/*
 * A brokerage sharing scheme header with code, name, interval, scheme type and row number.
 */
namespace Model
{
    public class GetBrokerageSharing
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string CHARGESINTERVAL { get; set; }
        public string BROKSCHEMETYPE { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
