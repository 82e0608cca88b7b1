/*
 * Carries one row of client identity and hierarchy values along with three groups of figures as
 * plain auto-properties with no behaviour. Each group is a previous value, a current value and a
 * difference. Nothing here links the groups, so every value is only what a caller last assigned,
 * and an unset double reads as 0.
 */
namespace Model
{
    public class ClientSpanMarginEntity
    {
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string BrCode { get; set; }
        public string TermCode { get; set; }
        public string ExchangeName { get; set; }
        public string ScripCode { get; set; }
        public string ScripName { get; set; }
        /// <summary>
        /// PrevSpan, SpanMargin and SpanDiff are set independently, and SpanDiff is not computed
        /// from the other two. A caller that changes either one must also set SpanDiff itself, and
        /// the same holds for the MVM and Total triples below.
        /// </summary>
        public double PrevSpan { get; set; }
        public double SpanMargin { get; set; }
        public double SpanDiff { get; set; }
        public double PrevMVM { get; set; }
        public double MVMMargin { get; set; }
        public double MVMDiff { get; set; }
        public double PrevTotal { get; set; }
        public double TotalMargin { get; set; }
        public double TotalDiff { get; set; }
        /// <summary>
        /// From here on, the C-prefixed strings come mostly in code and name pairs, such as
        /// Cnationalheadcode with Cnationalheadname, and each starts null until assigned.
        /// </summary>
        public string Cbranchname { get; set; }
        public string Crocode { get; set; }
        public string Croname { get; set; }
        public string Czocode { get; set; }
        public string Czoname { get; set; }
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cdealername { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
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
        public string Family { get; set; }
        public string SubFamily { get; set; }
        public string DealerCode { get; set; }
        public string TeamLeader { get; set; }
        public string IntroCode { get; set; }
        public string RelationCode { get; set; }
        public string SubCode { get; set; }
    }
}
