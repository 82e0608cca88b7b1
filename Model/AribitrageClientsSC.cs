/*
 * Holds one client's trade or position line for arbitrage work. It carries client hierarchy codes,
 * scrip and contract terms, quantities and values bought, sold and net, and rates, with no logic
 * of its own.
 */
namespace Model
{
    /// <summary>AribitrageClientsSC: the values the BLL sets and reads on it.</summary>
    public class AribitrageClientsSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public int NPRODUCTCODE { get; set; }
        public double NMULTIPLIER { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public double NVALLAN { get; set; }
        /// <summary>
        /// Transaction and expiry dates are strings, so comparing them as dates needs parsing
        /// unless the text is in a sortable form.
        /// </summary>
        public string DDTOFTRAN { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string CINSTRUTYP { get; set; }
        public double NBASEUNIT { get; set; }
        public string CUNITOFMEASUREMENT { get; set; }
        public string CUNITOFTRADING { get; set; }
        public double NTRADEABLELOT { get; set; }
        /// <summary>
        /// The numerator and denominator pairs are doubles. If a caller divides one by the other
        /// with a zero denominator, the result is Infinity or NaN, not an exception.
        /// </summary>
        public double NPRICENUMERATOR { get; set; }
        public double NPRICEDENOMINATOR { get; set; }
        public double NGENERALNUMERATOR { get; set; }
        public double NGENERALDENOMINATOR { get; set; }
        public string DEXPIRYDATE { get; set; }
        public string COPERATION { get; set; }
        /// <summary>
        /// Held as a string despite the N prefix used on the numeric members around it, so any test
        /// on it is a text comparison.
        /// </summary>
        public string NTRADINGMEMBEREXIST { get; set; }
        public string CFUTCLEARING { get; set; }
        public string CMEMBERSHIPCODE { get; set; }
        public string COLDCLIENTID { get; set; }
        public string CTRADINGMEMBERCODE { get; set; }
        public double NPURCHQTY { get; set; }
        public double NPURCHVALUE { get; set; }
        public double NSALESQTY { get; set; }
        public double NSALESVALUE { get; set; }
        public double NNETQTY { get; set; }
        public double NNETVALUE { get; set; }
        public double NDELQUANTITY { get; set; }
        public string CSCRIPDOWNLOADCODE { get; set; }
        /// <summary>
        /// A double, while CTRADINGMEMBERCODE above holds a member code as a string; the two are
        /// independent and nothing here keeps them in step.
        /// </summary>
        public double NTRADINGMEMBERCODE { get; set; }
        public double NHAVALARATE { get; set; }
        public double NMARKETRATE { get; set; }
    }
}
