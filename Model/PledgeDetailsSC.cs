/*
 * Holds one row per client and scrip: depository identifiers, a client's hierarchy codes and
 * names, and quantity and valuation doubles. As a plain property bag, it leaves every string null
 * and every double 0 until assigned.
 */
namespace Model
{
    public class PledgeDetailsSC
    {
        public string CISINCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CPLEDGEEDPID { get; set; }
        public string CPLEDGEEDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CBENDPCODE { get; set; }
        public string CCOMPANYNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALER { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public string CFAMILYNAME { get; set; }
        public string CSUBFAMILYNAME { get; set; }
        public string CDEALERNAME { get; set; }
        public string CTEAMLEADERNAME { get; set; }
        public string CINTRODUCERNAME { get; set; }
        public string CRELATIONSHIPNAME { get; set; }
        public string CNATIONALHEADCODE { get; set; }
        public string CNATIONALHEADNAME { get; set; }
        public string CREGIONALHEADCODE { get; set; }
        public string CREGIONALHEADNAME { get; set; }
        public string CREGIONALMANAGERCODE { get; set; }
        public string CREGIONALMANAGERNAME { get; set; }
        public string CAREAMANAGERCODE { get; set; }
        public string CAREAMANAGERNAME { get; set; }
        public string CBRANCHMANAGERCODE { get; set; }
        public string CBRANCHMANAGERNAME { get; set; }
        public string CCLUSTERHEADCODE { get; set; }
        public string CCLUSTERHEADNAME { get; set; }
        public string CTEAMMANAGERCODE { get; set; }
        public string CTEAMMANAGERNAME { get; set; }
        /// <summary>
        /// NQUANTITY, NUNPLEDGEQTY and NNETQUANTITY are stored separately, and no code here derives
        /// one from the others, so updating one leaves the rest unchanged.
        /// </summary>
        public double NQUANTITY { get; set; }
        public double NUNPLEDGEQTY { get; set; }
        public double NNETQUANTITY { get; set; }
        /// <summary>
        /// NMARKETVALUE, NSCRIPVALVALUE and NSCRIPILLVALVALUE are also stored rather than computed
        /// from NMARKETRATE or the factors, so changing the rate does not change them. Double
        /// arithmetic on them rounds in binary; for example, 3 times 0.1 gives 0.30000000000000004.
        /// </summary>
        public double NMARKETRATE { get; set; }
        public double NMARKETVALUE { get; set; }
        public double NSCRIPVALFACTOR { get; set; }
        public double NSCRIPVALBENFACTOR { get; set; }
        public double NSCRIPILLVALVALUE { get; set; }
        public double NSCRIPVALVALUE { get; set; }
        /// <summary>
        /// CCLIENTBOID is a string, so any leading zeros are kept exactly as assigned.
        /// </summary>
        public string CCLIENTBOID { get; set; }
    }
}
