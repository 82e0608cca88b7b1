/*
 * Holds one region row with its code, name, zone and three address lines; RegCode and RegDesc are
 * separate strings and are not derived from CROCODE or CRONAME.
 */
namespace Model
{
    public class GetRegionMaster
    {
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CZONAME { get; set; }
        public string RegCode { get; set; }
        public string RegDesc { get; set; }
    }
}
