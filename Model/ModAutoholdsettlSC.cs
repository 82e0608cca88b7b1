/*
 * Holds one client-scrip holding row with delivery, sale, retain and shortage quantities, DP
 * details, and codes and names for each level of the client hierarchy. All quantities are doubles
 * stored independently. TOTALSALE is not summed from NSALEQTY1 to NSALEQTY3, and NSHORTAGE is not
 * derived from the retain fields, so whoever fills the row sets each one. Some names repeat with
 * different case, such as CTEAMLEADERNAME and Cteamleadername. C# treats them as distinct members,
 * so any lookup that ignores case cannot tell them apart.
 */
namespace Model
{
    /// <summary>ModAutoholdsettlSC: the values the BLL sets and reads on it.</summary>
    public class ModAutoholdsettlSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CEXCHCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public int NSETTLEMENT { get; set; }
        public int NPRODUCTCODE { get; set; }
        /// <summary>
        /// A stored double, not computed from the sale or retain fields.
        /// </summary>
        public double NPURDELQTY { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public double NSALEQTY1 { get; set; }
        public double NSALEQTY2 { get; set; }
        public double NSALEQTY3 { get; set; }
        public double NRETAINQTY { get; set; }
        /// <summary>
        /// Stored, not summed: a row with sales of 10, 20 and 30 still shows TOTALSALE as whatever
        /// was assigned.
        /// </summary>
        public double TOTALSALE { get; set; }
        public string cPowerofattorney { get; set; }
        /// <summary>
        /// NACTUALRETAIN is independent of NRETAINQTY, and NSHORTAGE below is independent of both.
        /// </summary>
        public double NACTUALRETAIN { get; set; }
        public double NSHORTAGE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        /// <summary>
        /// Differs from Crelationshipname further down only by case.
        /// </summary>
        public string CRELATIONSHIPNAME { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CTEAMLEADERCODE { get; set; }
        /// <summary>
        /// Differs from Cteamleadername further down only by case.
        /// </summary>
        public string CTEAMLEADERNAME { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cdealername { get; set; }
        /// <summary>
        /// Same name as CTEAMLEADERNAME apart from case; C# keeps both as separate members.
        /// </summary>
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        /// <summary>
        /// Same name as CRELATIONSHIPNAME apart from case.
        /// </summary>
        public string Crelationshipname { get; set; }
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
        public string CROCODE { get; set; }
        public string CZOCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZONAME { get; set; }
    }
}
