/*
 * Holds one record of text details, with a single int member at the end. Members whose names start
 * with D, such as DDATEOFREGISTRATION or DGASBILLDATE, are strings rather than DateTime. No date
 * format is enforced here, so empty, null or malformed text must be handled by whoever parses it.
 */
namespace Model
{
    public class UccDetailsSC
    {
        public string CREGISTEREDLEASENO { get; set; }
        public string CPLACEOFREGISTRATION { get; set; }
        /// <summary>
        /// Because this is a string, sorting the values follows date order only if every value uses
        /// the same fixed-width, year-first layout.
        /// </summary>
        public string DDATEOFREGISTRATION { get; set; }
        public string CREGDSALEAGREEMENTNO { get; set; }
        public string CPLACEOFSALEREGISTRATION { get; set; }
        public string DDATEOFSALEAGREEMENT { get; set; }
        public string CFLATMAINTRECPTORBILLNO { get; set; }
        public string CSOCIETYNAME { get; set; }
        public string DDATEOFMAINTENANCE { get; set; }
        public string CINSURANCECOMPANYNAME { get; set; }
        public string CINSURANCEPOLICYNO { get; set; }
        public string DDATEOFPREMIUM { get; set; }
        public string CTELEPHONESERVICEPROVIDER { get; set; }
        public string CTELBILLNO { get; set; }
        public string DDATEOFBILL { get; set; }
        public string CELECTRICITYPROVIDER { get; set; }
        public string CELECBILLNO { get; set; }
        public string DDATEOFELECBILL { get; set; }
        public string CGASSERVICEPROVIDER { get; set; }
        public string CGASBILLNO { get; set; }
        public string DGASBILLDATE { get; set; }
        public string DBANKSTATEMENTDATE { get; set; }
        public string CUCCSERVICEREQUIRED { get; set; }
        public string COTHERSERVICEPROVIDER { get; set; }
        public string COTHERBILLNO { get; set; }
        public string DOTHERBILLDATE { get; set; }
        public string CAMLCATEGORY { get; set; }
        public string CMASTERPANCODE { get; set; }
        public string CMASTERPANRELATIONSHIP { get; set; }
        public string CATLASID { get; set; }
        public string CCOUNTRYOFDOMICLE { get; set; }
        /// <summary>
        /// This is the only non-string member, and it reads 0 when never set.
        /// </summary>
        public int NOPTOUTFLAG { get; set; }
    }
}
