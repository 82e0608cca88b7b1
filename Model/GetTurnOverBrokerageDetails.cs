/*
 * Holds one turnover detail row: a STARTS and ENDRS pair, four rate values each with a text
 * companion, and a ROWID string.
 */
namespace Model
{
    /// <summary>GetTurnOverBrokerageDetails: the values the BLL sets and reads on it.</summary>
    public class GetTurnOverBrokerageDetails
    {
        public string BROKCODE { get; set; }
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
        /// <summary>
        /// ROWID is a plain string that this class neither creates nor checks, and it is null until
        /// assigned.
        /// </summary>
        public string ROWID { get; set; }
    }
}
