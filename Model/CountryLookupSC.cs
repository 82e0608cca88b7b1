/*
 * Holds a country or lookup row as plain auto-properties. SNO and IdentityReq are nullable int, so
 * a missing value reads as null rather than 0.
 */
namespace Model
{
    public class CountryLookupSC
    {
        public string CCOUNTRYCODE { get; set; }
        public string CCOUNTRYDESC { get; set; }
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
