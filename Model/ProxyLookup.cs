/*
 * Holds one lookup row: a client code and name, address and city, tc* fields, tcPan, tcUniqueId10,
 * and a proxy code and relationship.
 */
namespace Model
{
    /// <summary>ProxyLookup: the values the BLL sets and reads on it.</summary>
    public class ProxyLookup
    {
        /// <summary>
        /// receFromCPTIID and tcBenfLedger are doubles while the other ids are strings.
        /// nproxycodelookup is an int and reads 0 when unset.
        /// </summary>
        public double receFromCPTIID { get; set; }
        public string clientcode { get; set; }
        public string clntName { get; set; }
        public string add1 { get; set; }
        public string add2 { get; set; }
        public string add3 { get; set; }
        public string city { get; set; }
        public string tcdpId { get; set; }
        public string tcdppId { get; set; }
        public string tcdpType { get; set; }
        public double tcBenfLedger { get; set; }
        public string tcSubType { get; set; }
        public string tcPan { get; set; }
        public string tcUniqueId10 { get; set; }
        public int nproxycodelookup { get; set; }
        public string cproxyuserrelationship { get; set; }
    }
}
