/*
 * Provides settable properties with no logic. The numeric members are all double and start at 0.
 */
namespace Model
{
    /// <summary>SebiMTFSC: the values the BLL sets and reads on it.</summary>
    public class SebiMTFSC
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTNAME { get; set; }
        public double NODINDEPOSIT { get; set; }
        public string CCTCLBRANCHCODE { get; set; }
        /// <summary>
        /// cPannumber and the CPANNUMBER further down are two distinct properties because C# names
        /// are case-sensitive. A value set on one is not visible through the other.
        /// </summary>
        public string cPannumber { get; set; }
        public string CBRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CPANNUMBER { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public double NPRIORQTY { get; set; }
        public double NPRIORVALUE { get; set; }
        public double NTODAYQTY { get; set; }
        public double NTODAYAMOUNT { get; set; }
        public double NCURSELLQTY { get; set; }
        public double NENDSELLQTY { get; set; }
        public double NTOTSELLVALUE { get; set; }
        public double NNETQUANTITY { get; set; }
        /// <summary>
        /// NNETVALUE is a stored double. This class does not compute it from NNETQUANTITY or any
        /// other member.
        /// </summary>
        public double NNETVALUE { get; set; }
        public string cIsincode { get; set; }
        public double nCorpquantity { get; set; }
        public double nPayinqty { get; set; }
        public double nBrokerFundedqty { get; set; }
        public double nPayinallocation { get; set; }
        public double nBrokerFundedvalue { get; set; }
        public string cExchangecode { get; set; }
    }
}
