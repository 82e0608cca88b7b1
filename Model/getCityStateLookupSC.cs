/*
 * Holds one lookup record as settable properties with no behaviour; every member is a string
 * except SNo and IdentityReq, which are nullable ints.
 */
namespace Model
{
    public class getCityStateLookupSC
    {
        public string Ccountry { get; set; }
        public string Cstate { get; set; }
        public string Ccity { get; set; }
        public string Ccountry25 { get; set; }
        public string CstateCode { get; set; }
        public string ccountrycode { get; set; }
        public string CityID { get; set; }
        public string City { get; set; }
        public string StateID { get; set; }
        public string State { get; set; }
        public string PinCodeArea { get; set; }
        public string PinCodes { get; set; }
        public string PinCodeAreaLookup { get; set; }
        public string StateEISHAID { get; set; }
        /// <summary>
        /// Nullable, so null means no value was given, which is distinct from 0.
        /// </summary>
        public int? SNo { get; set; }
        public string cLookupCode { get; set; }
        public string cLookupDesc { get; set; }
        public string cLookupField { get; set; }
        /// <summary>
        /// Differs from CstateCode only in letter case; the two are distinct properties, so
        /// anything that matches members by name must compare case-sensitively to keep them apart.
        /// </summary>
        public string cStateCode { get; set; }
        public string cCode { get; set; }
        public string cCategoryName { get; set; }
        public int? IdentityReq { get; set; }
    }
}
