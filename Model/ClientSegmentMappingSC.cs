/*
 * Holds a login id, an exchange code, exchange user details and CACTIVATION as strings, null until
 * set.
 */
namespace Model
{
    public class ClientSegmentMappingSC
    {
        public string CLOGINID { get; set; }
        public string CEXCHCODE { get; set; }
        public string CEXCHANGEUSERID { get; set; }
        public string CEXCHANGEUSERINFO { get; set; }
        public string CACTIVATION { get; set; }
    }
}
