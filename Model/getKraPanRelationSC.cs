/*
 * Holds relationship lookup codes and descriptions together with ClientType, two issue countries
 * and the PPNo and DLNo values.
 */
namespace Model
{
    public class getKraPanRelationSC
    {
        public string Nrelationshipcode { get; set; }
        public string Crelationshipdesc { get; set; }
        public string PanRelationCode { get; set; }
        public string PanRelation { get; set; }
        public string ClientType { get; set; }
        public string IssueCountry1 { get; set; }
        public string IssueCountry2 { get; set; }
        public string PPNo { get; set; }
        /// <summary>
        /// PPExpiry and DLExpiry are strings, not DateTime, so no date format or ordering is
        /// checked here.
        /// </summary>
        public string PPExpiry { get; set; }
        public string DLNo { get; set; }
        public string DLExpiry { get; set; }
    }
}
