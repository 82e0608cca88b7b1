/*
 * Holds one row of client activity figures keyed by family, introducer, branch and region codes:
 * client counts, turnover, trade and order totals split by channel, last-trade times, and change
 * and turnover indicators. There is no logic, so totals such as NTOTALTRADES are whatever the
 * filler sets, not sums of the online and offline fields.
 */
namespace Model
{
    /// <summary>livestatic: the values the BLL sets and reads on it.</summary>
    public class livestatic
    {
        public string CFAMILYCODE { get; set; }
        public string CFAMILYNAME { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CINTRODUCERNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        /// <summary>
        /// Client, trade and order counts are doubles, not integers, so turning one into an int
        /// needs an explicit cast that drops any fraction.
        /// </summary>
        public double NTOTALCLIENTS { get; set; }
        public double NTOTALTRADESCLIENTS { get; set; }
        public double NCASHCLIENTS { get; set; }
        public double NCURRENCYCLIENT { get; set; }
        public double NCOMMODITYCLIENT { get; set; }
        public double NONLINECLIENT { get; set; }
        public double NTOTALTURNOVER { get; set; }
        public double NONLINETOTALTURN { get; set; }
        public double NONLINETRADES { get; set; }
        public double NOFFLINETRADES { get; set; }
        public double NTOTALTRADES { get; set; }
        public double NONLINEORDER { get; set; }
        public double NOFFLINEORDER { get; set; }
        public double NTOTALORDER { get; set; }
        public double NOFFLINETOTALTURN { get; set; }
        public double NINTERNETTRADES { get; set; }
        public double NMOBILETRADES { get; set; }
        public double NINTERNETORDER { get; set; }
        public double NMOBILEORDER { get; set; }
        /// <summary>
        /// The last trade and update times are strings, left unparsed here.
        /// </summary>
        public string CCASHLASTTRADETIME { get; set; }
        public string CFOLASTTRADETIME { get; set; }
        public string CLASTCASHUPDATETIME { get; set; }
        public string CLASTFOUPDATETIME { get; set; }
        public string CCATEGORY { get; set; }
        public double NINTERNETCLIENT { get; set; }
        public double NMOBILECLIENT { get; set; }
        public double NCASHINCDEC { get; set; }
        public double NFOINCDEC { get; set; }
        /// <summary>
        /// dCashTrade to dFoTurnover are ints, unlike the double N fields above, and are assigned
        /// directly rather than derived from NCASHINCDEC or NFOINCDEC.
        /// </summary>
        public int dCashTrade { get; set; }
        public int dFOTrade { get; set; }
        public int dCashIncDec { get; set; }
        public int dFoIncDec { get; set; }
        public int dCashTurnover { get; set; }
        public int dFoTurnover { get; set; }
    }
}
