/*
 * Holds one turnover brokerage header. It covers code, name, device, defaults, monthly charges and
 * their interval, free intraday and delivery volumes, a minimum, scheme type, interval and a
 * cross-brokerage value.
 */
namespace Model
{
    /// <summary>GetTurnOverBrokerage: the values the BLL sets and reads on it.</summary>
    public class GetTurnOverBrokerage
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string CDEVICE { get; set; }
        public string BROKDEFAULT { get; set; }
        public int NBROKDEFAULT { get; set; }
        public double MONTHLYCHARGES { get; set; }
        public string CHARGESINTERVAL { get; set; }
        public double FREEINTRADAYVOLUME { get; set; }
        public double FREEDELIVERYVOLUME { get; set; }
        public double MINBROK { get; set; }
        public string TURNSCHEMETYPE { get; set; }
        public string TURNINTERVAL { get; set; }
        /// <summary>
        /// MINIMUMONBOTHSIDE is text and CROSSBROKAPPLY is a double, and nothing here limits
        /// either.
        /// </summary>
        public string MINIMUMONBOTHSIDE { get; set; }
        public double CROSSBROKAPPLY { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
