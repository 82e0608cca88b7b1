/*
 * Pairs a sale-side client with a purchase-side client for one scrip and settlement, each with its
 * own hierarchy codes. Quantities are stored independently: NSALEQTY, NRUNSALE, NMISMATCHQTY,
 * NRUNPUR and NFINALQTY. Three DP triples sit side by side, with codes, ids and depository, for
 * the row itself, the beneficiary and the client.
 */
namespace Model
{
    /// <summary>ModBreakupSC: the values the BLL sets and reads on it.</summary>
    public class ModBreakupSC
    {
        public string CSALECLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NVALLAN { get; set; }
        public string COPERATION { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CRECDEPOSITORY { get; set; }
        /// <summary>
        /// NSALEQTY and the running NRUNSALE are separate doubles.
        /// </summary>
        public double NSALEQTY { get; set; }
        public double NRUNSALE { get; set; }
        /// <summary>
        /// The CPUR fields repeat the sale-side client fields for the purchase client and are
        /// filled independently.
        /// </summary>
        public string CPURCHCLIENTCODE { get; set; }
        public string CPURCLIENTNAME { get; set; }
        public string CPURTERMCODE { get; set; }
        public string CPURFAMILY { get; set; }
        public string CPURBRANCHCODE { get; set; }
        public string CPURSUBFAMILY { get; set; }
        public string CPURDEALERCODE { get; set; }
        public string CPURTEAMLEADER { get; set; }
        public string CPURINTRODUCERCODE { get; set; }
        public string CPURRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// NFINALQTY is stored, not computed from the sale, purchase or mismatch quantities.
        /// </summary>
        public double NMISMATCHQTY { get; set; }
        public double NRUNPUR { get; set; }
        public double NFINALQTY { get; set; }
        /// <summary>
        /// The beneficiary DP triple, separate from CDPCODE, CDPID and CRECDEPOSITORY above.
        /// </summary>
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        /// <summary>
        /// The client DP triple, a third independent set of DP details.
        /// </summary>
        public string CCLIENTDPCODE { get; set; }
        public string CCLIENTDPID { get; set; }
        public string CCLIENTGIVDEPOSITORY { get; set; }
        /// <summary>
        /// The transfer book type and NTRFVALLAN are held apart from CBOOKTYPECODE and NVALLAN.
        /// </summary>
        public string CTRFBOOKTYPECODE { get; set; }
        public int NTRFVALLAN { get; set; }
        /// <summary>
        /// Purchase and sale product codes are separate ints that read 0 when unset.
        /// </summary>
        public int NPURPRODUCTCODE { get; set; }
        public int NSALEPRODUCTCODE { get; set; }
        public string cPayoutstatusquo { get; set; }
    }
}
