/*
 * Holds country, state and city codes and names for a lookup, all as strings, with no link
 * enforced between a code and its name.
 */
namespace Model
{
    public class getKraCityStateLookupSC
    {
        public string Ccountry { get; set; }
        public string Cdescription { get; set; }
        public string ccountrycode { get; set; }
        public string CityCode { get; set; }
        public string City { get; set; }
        public string CountryName { get; set; }
        public string StateCode { get; set; }
        public string CountryCode { get; set; }
        public string StateName { get; set; }
    }
}
