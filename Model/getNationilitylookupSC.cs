/*
 * Holds one nationality lookup row with code and description pairs and country and category
 * fields; SNO and IdentityReq are nullable ints that stay null until set, so null and 0 can be
 * told apart.
 */
namespace Model
{
    public class getNationilitylookupSC
    {
        public string Cnationalitycode { get; set; }
        public string Cnationalitydesc { get; set; }
        public string NationalityCode { get; set; }
        public string Nationality { get; set; }
        public int? SNO { get; set; }
        public string cLookupCode { get; set; }
        public string cLookupDesc { get; set; }
        public string cLookupField { get; set; }
        public string cCountryCode { get; set; }
        public string cCode { get; set; }
        public string cCategoryName { get; set; }
        public int? IdentityReq { get; set; }
    }
}
