/*
 * One row per client and scrip, with purchase, sell and NMTFQTY quantities, the client's hierarchy
 * codes, scrip identifiers and a remark.
 */
namespace Model
{
    /// <summary>modSebiMTFEnrichStatus: the values the BLL sets and reads on it.</summary>
    public class modSebiMTFEnrichStatus
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        /// <summary>
        /// These quantities are ints, so they hold whole units only, and an unset one reads 0.
        /// </summary>
        public int NPURQTY { get; set; }
        public int NSELLQTY { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CBSECODE { get; set; }
        public string CNSESYMBOL { get; set; }
        public string CNSESERIES { get; set; }
        /// <summary>
        /// NMTFQTY is stored as given; the class does not derive it from NPURQTY and NSELLQTY.
        /// </summary>
        public int NMTFQTY { get; set; }
        public string CREMARK { get; set; }
    }
}
