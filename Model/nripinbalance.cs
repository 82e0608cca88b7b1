/*
 * Holds one client balance row as public properties, mixing double and long numeric fields with
 * text codes, and has no behavior.
 */
namespace Model
{
    /// <summary>nripinbalance: the values the BLL sets and reads on it.</summary>
    public class nripinbalance
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        /// <summary>
        /// Some balances here are double and others long. A long cannot hold a fraction, so a value
        /// such as 10.75 meant for NSAVINGSBALANCE or NPINSBALANCE must be rounded or cut by the
        /// caller first.
        /// </summary>
        public double NCURRBALANCE { get; set; }
        public string CSAVINGSACCOUNTNO { get; set; }
        public long NSAVINGSBALANCE { get; set; }
        public string CPINSACCOUNTNO { get; set; }
        public string CBRCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public long NPINSBALANCE { get; set; }
        public double NSAVINGSTOPINS { get; set; }
        public double NPINSTOBANK { get; set; }
        public string CINTERNETTRADINGCLIENT { get; set; }
        public double NETFBALANCE { get; set; }
        public string CBANKCODE { get; set; }
        public string nclientid { get; set; }
        public double nrowno { get; set; }
    }
}
