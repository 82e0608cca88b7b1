/*
 * Holds one dealer's exchange mapping as six strings, with the activation and terminal flags also
 * kept as text.
 */
namespace Model
{
    public class DealerExchangeSC
    {
        public string EXCHANGE { get; set; }
        public string CASHCODE { get; set; }
        public string FOCODE { get; set; }
        public string EXCHANGEUSERID { get; set; }
        public string ACTIVATION { get; set; }
        public string NORMALTERMINAL { get; set; }
    }
}
