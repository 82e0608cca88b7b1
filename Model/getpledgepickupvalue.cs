/*
 * Holds one client row for a pledge summary: four leading amounts, client and hierarchy codes with
 * their names, and ledger, margin and pledge totals. All amounts are doubles and everything else
 * is a string; no property is computed from another.
 */
namespace Model
{
    /// <summary>getpledgepickupvalue: the values the BLL sets and reads on it.</summary>
    public class getpledgepickupvalue
    {
        /// <summary>
        /// markval, hcpick, adddet and tots are independent doubles; tots holds whatever the filler
        /// assigns and is not a sum taken here.
        /// </summary>
        public double markval { get; set; }
        public double hcpick { get; set; }
        public double adddet { get; set; }
        public double tots { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CBRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        /// <summary>
        /// Region and zone use CREGION and CZONAL names here, unlike CROCODE and CZOCODE in other
        /// row classes, so code that copies between those classes cannot match these fields by
        /// name.
        /// </summary>
        public string CREGIONCODE { get; set; }
        public string CREGIONNAME { get; set; }
        public string CZONALCODE { get; set; }
        public string CZONALNAME { get; set; }
        public string CBRANCHNAME { get; set; }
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
        /// The six totals are doubles set independently; NBALANCEUSED is not derived from the
        /// others in this class.
        /// </summary>
        public double NLEDBALANCE { get; set; }
        public double NTOTALMARGIN { get; set; }
        public double NPLEDGETOTAL { get; set; }
        public double NEXPLEDGETOTAL { get; set; }
        public double NWASTEPLEDGE { get; set; }
        public double NBALANCEUSED { get; set; }
    }
}
