namespace Model
{
    /// <summary>
    /// Holds one payment voucher with client and hierarchy codes, narration lines, a bill number
    /// and a set of balance and limit amounts as doubles. Every amount is stored independently,
    /// with no calculation between them.
    /// </summary>
    public class ModAutoPayVoucher
    {
        public string CVOUCHERNO { get; set; }
        public string CBRCODE { get; set; }
        /// <summary>
        /// NVOUAMOUNT and NVOUAMOUNTACTUAL below are two separate amounts; setting one leaves the
        /// other unchanged.
        /// </summary>
        public double NVOUAMOUNT { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CNARRAT1 { get; set; }
        public string CNARRAT2 { get; set; }
        public string CNARRAT3 { get; set; }
        public string CNARRAT4 { get; set; }
        public string CSTATUS { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CBILLNUMBER { get; set; }
        public double NADHOCAMT { get; set; }
        public double NVOUAMOUNTACTUAL { get; set; }
        /// <summary>
        /// The balances and limits from here on are separate doubles that read 0 when unset, so 0
        /// cannot be told apart from a value that was never set.
        /// </summary>
        public double NFINDRCR { get; set; }
        public double NFINACROSS { get; set; }
        public double NEXDRCR { get; set; }
        public double NFIREXBAL { get; set; }
        public double NBILLCAMOUNT { get; set; }
        public double NSECEXBAL { get; set; }
        public double NAPPROVEDADHOC { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
    }
}
