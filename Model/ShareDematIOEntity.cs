/*
 * One row with quantity, market value and factor value columns repeated for several groups (BEN,
 * PLEDGE, NET, Repledge, Effective), plus many code and name pairs. Every member is an
 * auto-property, so the row computes no totals. All doubles read 0 and all strings read null until
 * a caller assigns them.
 */
namespace Model
{
    /// <summary>ShareDematIOEntity: the values the BLL sets and reads on it.</summary>
    public class ShareDematIOEntity
    {
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CMARGINACCOUNT { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CISINCODE { get; set; }
        /// <summary>
        /// NILLIQUID and NAPPROVED are strings even though most N-prefixed members are numbers, so
        /// they need parsing before numeric use. NPRODUCTCODE is an int that reads 0 when unset.
        /// </summary>
        public string NILLIQUID { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string NAPPROVED { get; set; }
        public double NMARKETRATE { get; set; }
        public double NVALFACTOR { get; set; }
        public double NEXHAIRCUT { get; set; }
        public double NBENQUANTITY { get; set; }
        public double NBENMARKETVALUE { get; set; }
        public double NBENFACTORVALUE { get; set; }
        public double NEXBENFACTORVALUE { get; set; }
        public double NPLEDGEQUANTITY { get; set; }
        public double NPLEDGEMARKETVALUE { get; set; }
        public double NPLEDGEFACTORVALUE { get; set; }
        public double NEXPLEDFACTORVALUE { get; set; }
        /// <summary>
        /// The NET group is stored, not calculated from the BEN and PLEDGE groups. For example,
        /// setting NBENQUANTITY to 100 and NPLEDGEQUANTITY to 40 leaves NNETQUANTITY at 0 until a
        /// caller assigns it.
        /// </summary>
        public double NNETQUANTITY { get; set; }
        public double NNETMARKETVALUE { get; set; }
        public double NNETFACTORVALUE { get; set; }
        public double NEXNETFACTORVALUE { get; set; }
        public double NELMRATE { get; set; }
        public double NSEBIEXFACTORVALUE { get; set; }
        /// <summary>
        /// Codes and their matching names, such as Cbranchcode and Cbranchname, are separate
        /// strings. The class never looks one up from the other, so a code can be present while its
        /// name is null.
        /// </summary>
        public string Ctermcode { get; set; }
        public string Cfamily { get; set; }
        public string Cbranchcode { get; set; }
        public string Csubfamily { get; set; }
        public string Cdealercode { get; set; }
        public string Cteamleader { get; set; }
        public string Cintroducercode { get; set; }
        public string Crelationshipcode { get; set; }
        public string Cregioncode { get; set; }
        public string Czonalcode { get; set; }
        public string Cregionname { get; set; }
        public string Czonalname { get; set; }
        public string Cbranchname { get; set; }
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
        /// The Repledge and Effective doubles are independent of every other group and read 0
        /// unless set.
        /// </summary>
        public double nRepledgeqty { get; set; }
        public double nRepledgeMarketvalue { get; set; }
        public double nRepledgeFactorvalue { get; set; }
        public double nRepledgeExFactorvalue { get; set; }
        public double nEffectiveqty { get; set; }
        public double nEffectivevalue { get; set; }
        /// <summary>
        /// Text identifiers stored exactly as given, with no format check.
        /// </summary>
        public string cNsesymbol { get; set; }
        public string cNseseries { get; set; }
        public string cBsecode { get; set; }
        public string cCashapprovedscrip { get; set; }
    }
}
