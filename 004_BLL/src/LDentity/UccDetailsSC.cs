/*
 * Holds the column names of the UccDetailsSC table, each a string constant equal to its
 * identifier. Many columns come as a provider or document name, a bill or reference number, and a
 * date, for instance CELECTRICITYPROVIDER, CELECBILLNO and DDATEOFELECBILL. These are separate
 * keys with no link between them in code.
 */
namespace LDentity
{
    /// <summary>
    /// Column names of the UccDetailsSC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class UccDetailsSC
    {
        public const string CAMLCATEGORY = "CAMLCATEGORY";
        public const string CATLASID = "CATLASID";
        /// <summary>
        /// CCOUNTRYOFDOMICLE keeps the spelling of its member name, so it matches only a column
        /// named exactly that.
        /// </summary>
        public const string CCOUNTRYOFDOMICLE = "CCOUNTRYOFDOMICLE";
        public const string CELECBILLNO = "CELECBILLNO";
        public const string CELECTRICITYPROVIDER = "CELECTRICITYPROVIDER";
        public const string CFLATMAINTRECPTORBILLNO = "CFLATMAINTRECPTORBILLNO";
        public const string CGASBILLNO = "CGASBILLNO";
        public const string CGASSERVICEPROVIDER = "CGASSERVICEPROVIDER";
        public const string CINSURANCECOMPANYNAME = "CINSURANCECOMPANYNAME";
        public const string CINSURANCEPOLICYNO = "CINSURANCEPOLICYNO";
        public const string CMASTERPANCODE = "CMASTERPANCODE";
        public const string CMASTERPANRELATIONSHIP = "CMASTERPANRELATIONSHIP";
        public const string COTHERBILLNO = "COTHERBILLNO";
        public const string COTHERSERVICEPROVIDER = "COTHERSERVICEPROVIDER";
        public const string CPLACEOFREGISTRATION = "CPLACEOFREGISTRATION";
        public const string CPLACEOFSALEREGISTRATION = "CPLACEOFSALEREGISTRATION";
        public const string CREGDSALEAGREEMENTNO = "CREGDSALEAGREEMENTNO";
        public const string CREGISTEREDLEASENO = "CREGISTEREDLEASENO";
        public const string CSOCIETYNAME = "CSOCIETYNAME";
        public const string CTELBILLNO = "CTELBILLNO";
        public const string CTELEPHONESERVICEPROVIDER = "CTELEPHONESERVICEPROVIDER";
        public const string CUCCSERVICEREQUIRED = "CUCCSERVICEREQUIRED";
        /// <summary>
        /// Like every constant here, the value fixes only the column name; no date format comes
        /// with it.
        /// </summary>
        public const string DBANKSTATEMENTDATE = "DBANKSTATEMENTDATE";
        public const string DDATEOFBILL = "DDATEOFBILL";
        public const string DDATEOFELECBILL = "DDATEOFELECBILL";
        public const string DDATEOFMAINTENANCE = "DDATEOFMAINTENANCE";
        public const string DDATEOFPREMIUM = "DDATEOFPREMIUM";
        public const string DDATEOFREGISTRATION = "DDATEOFREGISTRATION";
        public const string DDATEOFSALEAGREEMENT = "DDATEOFSALEAGREEMENT";
        public const string DGASBILLDATE = "DGASBILLDATE";
        public const string DOTHERBILLDATE = "DOTHERBILLDATE";
        /// <summary>
        /// NOPTOUTFLAG is the only N-prefixed name in this table.
        /// </summary>
        public const string NOPTOUTFLAG = "NOPTOUTFLAG";
    }
}
