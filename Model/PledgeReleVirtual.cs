/*
 * A plain row holder that mixes text fields carrying numbers, such as Quantity and
 * PLEDGE_OUT_DATE, with typed int counters and codes. Strings start null and ints start at 0.
 */
namespace Model
{
    public class PledgeReleVirtual
    {
        public string ISINCODE { get; set; }
        /// <summary>
        /// Quantity is a string, so it must be parsed before any arithmetic, and a null or blank
        /// value fails int or double parsing. PLEDGE_OUT_DATE is likewise text, not a DateTime.
        /// </summary>
        public string Quantity { get; set; }
        public string REQ_BENEFICIARIES_CODE { get; set; }
        public string BENEFICIARIES_CODE { get; set; }
        public string ACCTNAME { get; set; }
        public string PLEDGE_OUT_DATE { get; set; }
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
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CPLEDGEEDPCODE { get; set; }
        public string CPLEDGEEDPID { get; set; }
        /// <summary>
        /// The transaction counters are ints here, so values above 2,147,483,647 cannot be held;
        /// PledgeAddmodify stores the same names as long.
        /// </summary>
        public int NSEGMENTID { get; set; }
        public int NTRANSACTIONNO { get; set; }
        public int NUNPLEDGECOUNTER { get; set; }
        public int NMAINDPTRANSACTIONNO { get; set; }
        public int NMASTERTRANSACTIONNO { get; set; }
        public int NMASTERSUBTRANSACTIONNO { get; set; }
        public int NREPLEDGEMAINDPTRANSACTIONNO { get; set; }
        public int NPRODUCTCODE { get; set; }
        public double NSTKPICKUP { get; set; }
    }
}
