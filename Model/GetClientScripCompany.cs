/*
 * Holds seven text values: two codes, DEMAT, the location fields CITY, STATE and COUNTRY, and
 * CATEGORY. All are null until assigned.
 */
namespace Model
{
    public class GetClientScripCompany
    {
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string DEMAT { get; set; }
        public string CITY { get; set; }
        public string STATE { get; set; }
        public string COUNTRY { get; set; }
        public string CATEGORY { get; set; }
    }
}
