/*
 * Records, for one integer option provider, the codes of four heads as strings.
 */
namespace Model
{
    public class ModApprovedpersonSC
    {
        public int NOPTIONPROVIDER { get; set; }
        public string CREGIONHEAD { get; set; }
        public string CRMCHEAD { get; set; }
        public string CCEOHEAD { get; set; }
        public string CSTOCKHEAD { get; set; }
    }
}
