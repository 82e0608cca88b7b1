/*
 * Carries one record of sixteen string auto-properties, each null until set. It does no validation
 * or conversion, so empty and null values pass through unchanged to whatever reads them.
 */
namespace Model
{
    public class ClientDPIDCreationSC
    {
        public string CTERMCODE { get; set; }
        public string CCLIENTDPID { get; set; }
        public string CCLIENTDPCODE { get; set; }
        public string CALLOWDIS { get; set; }
        public string CCTCLIPADDRESS { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CMEMBERSHIPCODE { get; set; }
        public string CFUTURESCLEARINGCODE { get; set; }
        public string CNSDLCMBPID { get; set; }
    }
}
