/*
 * Holds twenty-four properties in two naming styles: lower-case fields such as cl_code and maincl,
 * and the c- and n-prefixed ones from cClientcode on.
 */
namespace Model
{
    /// <summary>cuspaGlbBrk: the values the BLL sets and reads on it.</summary>
    public class cuspaGlbBrk
    {
        public string cl_code { get; set; }
        /// <summary>
        /// trcct_totmar_collob and tr_totamt are the only decimals here, so they keep exact
        /// base-ten values, while the n-prefixed figures are doubles. Mixing decimal and double in
        /// arithmetic needs an explicit cast.
        /// </summary>
        public decimal trcct_totmar_collob { get; set; }
        public decimal tr_totamt { get; set; }
        public string branchcode { get; set; }
        public string maincl { get; set; }
        public string ourclcode { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cBranchcode { get; set; }
        public string cFamilycode { get; set; }
        public string cSubcode { get; set; }
        public string cTerminalcode { get; set; }
        public string cSubfamily { get; set; }
        public string cDealercode { get; set; }
        public string cTeamleader { get; set; }
        public string cIntroducercode { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public double nCusarecord { get; set; }
        public double nBenfactor { get; set; }
        public double nMarketrate { get; set; }
        public double nOpenqty { get; set; }
        public double nQuantity { get; set; }
        public double nPledgevalue { get; set; }
    }
}
