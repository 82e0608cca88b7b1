/*
 * A plain holder for five text values, all null until set, with no behavior.
 */
namespace Model
{
    public class modZonalMaster
    {
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
    }
}
