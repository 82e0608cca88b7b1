/*
 * Holds one client's balances and valuations beside its hierarchy codes. Every number is a double
 * starting at 0, and the payout status is the only text flag.
 */
namespace Model
{
    public class AutoBenFormula
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// The balance, stock, margin, collateral and release figures are independent; nothing here
        /// derives one from another.
        /// </summary>
        public double NEFFBALANCE { get; set; }
        public double NFINBALANCE { get; set; }
        public double NSTOCKVALUE { get; set; }
        public double NSTOCKVALUEWITHHC { get; set; }
        public double N1VLOSVAL { get; set; }
        public double N2VLOSVAL { get; set; }
        public double NEFFBALANCEMAR { get; set; }
        public double FINAMTMAR { get; set; }
        public double NPOASTOCK { get; set; }
        public double NTOTALMARGIN { get; set; }
        public double NCOLLCASH { get; set; }
        public double NRELEASEAMOUNT { get; set; }
        public string CPAYOUTSTATUSQUO { get; set; }
    }
}
