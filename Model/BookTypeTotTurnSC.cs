/*
 * Holds one client's turnover and brokerage per segment as double pairs, a total pair and a
 * charges figure, followed by hierarchy codes and their names as strings. Every member is a plain
 * auto-property; no value is derived from another inside this class.
 */
namespace Model
{
    public class BookTypeTotTurnSC
    {
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public double nJobbturn { get; set; }
        public double nJobbbrok { get; set; }
        public double nDelturn { get; set; }
        public double nDelbrok { get; set; }
        public double nFutturn { get; set; }
        public double nFutbrok { get; set; }
        public double nOptturn { get; set; }
        public double nOptbrok { get; set; }
        public double nCurFutturn { get; set; }
        public double nCurFutbrok { get; set; }
        public double nCurOptturn { get; set; }
        public double nCurOptbrok { get; set; }
        /// <summary>
        /// nTotturn and nTotbrok are stored, not summed here: with nJobbturn 100 and nDelturn 50
        /// but nTotturn never set, nTotturn still reads 0, so whoever fills the row must assign the
        /// total.
        /// </summary>
        public double nTotturn { get; set; }
        public double nTotbrok { get; set; }
        /// <summary>
        /// nCharges is kept apart from the brokerage figures and is not included in nTotbrok by
        /// this class.
        /// </summary>
        public double nCharges { get; set; }
        /// <summary>
        /// Hierarchy and location members from here down are strings and default to null when the
        /// source supplies nothing.
        /// </summary>
        public string CBRANCHCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CRELATIONSHIP { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBGROUP { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CREGIONCODE { get; set; }
        public string CREGIONNAME { get; set; }
        public string CZONALCODE { get; set; }
        public string CZONALNAME { get; set; }
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cdealername { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        public string Crelationshipname { get; set; }
        /// <summary>
        /// Head and manager members come in code and name pairs that are set independently of each
        /// other.
        /// </summary>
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
        public string CState { get; set; }
    }
}
