/*
 * Holds one client's collateral and demat stock values, split by category and each paired with an
 * HCUT variant, together with the codes and names of the client's branch, family, dealer and
 * reporting chain. It is a plain data holder: totals such as NTOTCOLLAT and NTOTCOLLATHCUT are
 * stored as read, and nothing here adds the cash and derivative parts into them. All amounts are
 * double and default to 0, so an unset amount and a real zero look the same.
 */
namespace Model
{
    /// <summary>StockViolationSC: the values the BLL sets and reads on it.</summary>
    public class StockViolationSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALER { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public double NCASHCOLLAT { get; set; }
        public double NDERCOLLAT { get; set; }
        public double NTOTCOLLAT { get; set; }
        public double NCASHCOLLATHCUT { get; set; }
        public double NDERCOLLATHCUT { get; set; }
        public double NTOTCOLLATHCUT { get; set; }
        /// <summary>
        /// The NDEMAT columns come in MAR/NONMAR pairs for each split (APPROVED, NBEL, NBFC,
        /// NONAPPROVED), each with an HCUT partner. Some names are shortened to STKVAL or APPR, so
        /// match each column by its exact spelling rather than by a pattern.
        /// </summary>
        public double NDEMATSTOCKVALUE { get; set; }
        public double NDEMATMARSTOCKVALUE { get; set; }
        public double NDEMATNONMARSTOCKVALUE { get; set; }
        public double NDEMATHCUTMARSTOCKVALUE { get; set; }
        public double NDEMATNONMARHCUTSTOCKVALUE { get; set; }
        public double NDEMATAPPROVEDMARSTOCKVALUE { get; set; }
        public double NDEMATAPPROVEDNONMARSTOCKVALUE { get; set; }
        public double NDEMATAPPHCUTMARSTOCKVALUE { get; set; }
        public double NDEMATAPPRHCUTNONMARSTKVAL { get; set; }
        public double NDEMATNBELMARSTOCKVALUE { get; set; }
        public double NDEMATNBELNONMARSTOCKVALUE { get; set; }
        public double NDEMATNBELHCUTMARSTOCKVALUE { get; set; }
        public double NDEMATNBELNONMARHCUTSTOCKVALUE { get; set; }
        public double NDEMATAPPNBFCHCUTMARSTOCKVALUE { get; set; }
        public double NDEMATNONAPPROVEDMARSTOCKVALUE { get; set; }
        public double NDEMATNONAPPRNONMARSTOCKVALUE { get; set; }
        public double NDEMATNONAPPHCUTMARSTOCKVALUE { get; set; }
        /// <summary>
        /// The three names ending in 1 repeat the three properties just above them as separate
        /// values. Nothing in this class relates one set to the other.
        /// </summary>
        public double NDEMATNONAPPROVEDMARSTOCKVALUE1 { get; set; }
        public double NDEMATNONAPPRNONMARSTOCKVALUE1 { get; set; }
        public double NDEMATNONAPPHCUTMARSTOCKVALUE1 { get; set; }
        public double NDEMATNONAPPRHCUTNONMARSTKVAL { get; set; }
        public double NDEMATNBFCNONAPPMARSTKVAL { get; set; }
        public double NDEMATNBFCNONAPPRNONMARSTKVAL { get; set; }
        public double NDEMATNONAPPHCUTNBFCMARSTKVAL { get; set; }
        public double NNONAPPRHCUTNONNBFCMARSTKVAL { get; set; }
        /// <summary>
        /// NDEMATHCUTSTOCKVALUE is a stored value in its own right and is not derived here from the
        /// split columns above it.
        /// </summary>
        public double NDEMATHCUTSTOCKVALUE { get; set; }
        /// <summary>
        /// From here on every field is a string code or name. Code/name pairs such as CROCODE and
        /// CRONAME are set independently, so one can hold a value while the other stays null.
        /// </summary>
        public string CROCODE { get; set; }
        public string CZOCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZONAME { get; set; }
        public string CBRANCHNAME { get; set; }
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        public string Crelationshipname { get; set; }
        public string Cdealername { get; set; }
        public string Cnationalheadcode { get; set; }
        public string Cnationalheadname { get; set; }
        public string Cregionalheadcode { get; set; }
        public string Cregionalheadname { get; set; }
        public string Cregionalmanagercode { get; set; }
        public string Cregionalmanagername { get; set; }
        public string Careamanagercode { get; set; }
        public string Careamanagername { get; set; }
        public string Cbranchmanagercode { get; set; }
        public string Cbranchmanagername { get; set; }
        public string Cclusterheadcode { get; set; }
        public string Cclusterheadname { get; set; }
        public string Cteammanagercode { get; set; }
        public string Cteammanagername { get; set; }
        /// <summary>
        /// CSCRIPCODE and CSCRIPNAME read null on any row that leaves them unset, since string
        /// properties default to null.
        /// </summary>
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
    }
}
