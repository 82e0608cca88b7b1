/*
 * Holds one turnover browse row made of the GetTurnOverBrokerage header fields without NROWNUMBER,
 * followed by the GetTurnOverBrokerageDetails value fields without ROWID.
 */
namespace Model
{
    /// <summary>GetTurnOverBrokerageBrowse: the values the BLL sets and reads on it.</summary>
    public class GetTurnOverBrokerageBrowse
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string CDEVICE { get; set; }
        public string BROKDEFAULT { get; set; }
        public int NBROKDEFAULT { get; set; }
        public double MONTHLYCHARGES { get; set; }
        public double CROSSBROKAPPLY { get; set; }
        public string CHARGESINTERVAL { get; set; }
        public double FREEINTRADAYVOLUME { get; set; }
        public double FREEDELIVERYVOLUME { get; set; }
        public double MINBROK { get; set; }
        public string TURNSCHEMETYPE { get; set; }
        public string TURNINTERVAL { get; set; }
        public string MINIMUMONBOTHSIDE { get; set; }
        /// <summary>
        /// BROKRATE, DBROKRATE, JOBBINGSHAREPER and DELIVERYSHAREPER each sit next to a string
        /// companion (BROKRS, DBROKRS, JOBRSORPER, DELRSORPER). Each pair is stored separately, and
        /// no pair is checked against the other.
        /// </summary>
        public double STARTS { get; set; }
        public double ENDRS { get; set; }
        public double BROKRATE { get; set; }
        public string BROKRS { get; set; }
        public double DBROKRATE { get; set; }
        public string DBROKRS { get; set; }
        public double JOBBINGSHAREPER { get; set; }
        public string JOBRSORPER { get; set; }
        public double DELIVERYSHAREPER { get; set; }
        public string DELRSORPER { get; set; }
    }
}
