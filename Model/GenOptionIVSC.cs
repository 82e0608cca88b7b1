/*
 * Holds the fourth group of general option values. It has four numbered sub-code slots, each with
 * a client name and rate and type strings for jobbing, delivery, futures and options. After these
 * come risk, pay category, NBFC, income and net-worth fields. All are public auto-properties with
 * no logic.
 */
namespace Model
{
    public class GenOptionIVSC
    {
        /// <summary>
        /// Slots 1 to 4 repeat the same ten properties with a numeric suffix rather than using a
        /// collection, so adding a fifth slot means adding ten new properties.
        /// </summary>
        public string CSUBCD1 { get; set; }
        public string CLIENTNAME1 { get; set; }
        /// <summary>
        /// The rates are strings, so numeric conversion and empty-value handling happen outside
        /// this class.
        /// </summary>
        public string NJOBBINGRATE1 { get; set; }
        public string CJOBBINGTYPE1 { get; set; }
        public string NDELIVERYRATE1 { get; set; }
        public string CDELIVERYTYPE1 { get; set; }
        public string NFUTURESRATE1 { get; set; }
        public string CFUTURESTYPE1 { get; set; }
        public string NOPTIONSRATE1 { get; set; }
        public string COPTIONSTYPE1 { get; set; }
        public string CSUBCD2 { get; set; }
        public string CLIENTNAME2 { get; set; }
        public string NJOBBINGRATE2 { get; set; }
        public string CJOBBINGTYPE2 { get; set; }
        public string NDELIVERYRATE2 { get; set; }
        public string CDELIVERYTYPE2 { get; set; }
        public string NFUTURESRATE2 { get; set; }
        public string CFUTURESTYPE2 { get; set; }
        public string NOPTIONSRATE2 { get; set; }
        public string COPTIONSTYPE2 { get; set; }
        public string CSUBCD3 { get; set; }
        public string CLIENTNAME3 { get; set; }
        public string NJOBBINGRATE3 { get; set; }
        public string CJOBBINGTYPE3 { get; set; }
        public string NDELIVERYRATE3 { get; set; }
        public string CDELIVERYTYPE3 { get; set; }
        public string NFUTURESRATE3 { get; set; }
        public string CFUTURESTYPE3 { get; set; }
        public string NOPTIONSRATE3 { get; set; }
        public string COPTIONSTYPE3 { get; set; }
        public string CSUBCD4 { get; set; }
        public string CLIENTNAME4 { get; set; }
        public string NJOBBINGRATE4 { get; set; }
        public string CJOBBINGTYPE4 { get; set; }
        public string NDELIVERYRATE4 { get; set; }
        public string CDELIVERYTYPE4 { get; set; }
        public string NFUTURESRATE4 { get; set; }
        public string CFUTURESTYPE4 { get; set; }
        public string NOPTIONSRATE4 { get; set; }
        public string COPTIONSTYPE4 { get; set; }
        /// <summary>
        /// NCLIENTRISKPROFILE is a string, whereas NCHARGZALRIFENAGECESS and NIGNOREOFFLINEACTIVITY
        /// just below are ints.
        /// </summary>
        public string NCLIENTRISKPROFILE { get; set; }
        public string CCLIENTPAYCATEGORY { get; set; }
        public int NCHARGZALRIFENAGECESS { get; set; }
        public int NIGNOREOFFLINEACTIVITY { get; set; }
        public string NNBFCPAYMENTRATIO { get; set; }
        public string CNBFCFINANCIALPICKUP { get; set; }
        public string NTOTALSANCTIONEDLIMIT { get; set; }
        public string NLIMITPENDINGPERSCRIP { get; set; }
        /// <summary>
        /// DVALIDUPTODATE is a string rather than a DateTime, so its format depends entirely on the
        /// code that fills it.
        /// </summary>
        public string DVALIDUPTODATE { get; set; }
        public string CYEAR1 { get; set; }
        /// <summary>
        /// NINCOME, NNETWORTH and NAMLPROFILE are ints and read 0 when unset.
        /// </summary>
        public int NINCOME { get; set; }
        public int NNETWORTH { get; set; }
        public int NAMLPROFILE { get; set; }
    }
}
