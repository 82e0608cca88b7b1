/*
 * Provides column-name constants for the GenOptionIISC table, each set to its own identifier, and
 * holds nothing else. The values are compile-time constants, so they can serve in switch cases and
 * attribute arguments as well as in row lookups.
 */
namespace LDentity
{
    /// <summary>
    /// Column names of the GenOptionIISC rows (bllBackOffice), a table that comes from the database:
    /// each holds its own member name (the build's rule for names whose values no file shows).
    /// </summary>
    public static class GenOptionIISC
    {
        /// <summary>
        /// CBENACCOUNT and CBENIFICIARYACCOUNT are two different strings and so two different keys,
        /// even though they share a stem.
        /// </summary>
        public const string CBENACCOUNT = "CBENACCOUNT";
        public const string CBENIFICIARYACCOUNT = "CBENIFICIARYACCOUNT";
        public const string CCHARGESTT = "CCHARGESTT";
        public const string CCHARGETURNOVER = "CCHARGETURNOVER";
        public const string CCHARGETURNOVERBROKERAGE = "CCHARGETURNOVERBROKERAGE";
        public const string CDEFAULT = "CDEFAULT";
        public const string CDELIVERYBROKERAGE = "CDELIVERYBROKERAGE";
        public const string CDPCODE = "CDPCODE";
        public const string CDPID = "CDPID";
        public const string CEXCHANGECODE = "CEXCHANGECODE";
        public const string CFOTURNOVERBROKERAGE = "CFOTURNOVERBROKERAGE";
        public const string CMARGINBENIFIT = "CMARGINBENIFIT";
        /// <summary>
        /// CONESIDZALRIFENAGE is used as it stands; the value must match the member name letter for
        /// letter.
        /// </summary>
        public const string CONESIDZALRIFENAGE = "CONESIDZALRIFENAGE";
        public const string COTHERCHARGE = "COTHERCHARGE";
        /// <summary>
        /// CPOAGIVEN also appears in GenOptionVSC with the same value.
        /// </summary>
        public const string CPOAGIVEN = "CPOAGIVEN";
        public const string CPRODUCTDESCRIPTION = "CPRODUCTDESCRIPTION";
        public const string CRESTRICT = "CRESTRICT";
        public const string CSERVICETAX = "CSERVICETAX";
        public const string CSTAMPCHARGE = "CSTAMPCHARGE";
        /// <summary>
        /// The minimum columns come in pairs, a plain name and one ending in PERCENT, for the CR,
        /// DR, PLEDGE and UNPLEDGE names; each member of a pair is its own key.
        /// </summary>
        public const string NCRCOSTMIN = "NCRCOSTMIN";
        public const string NCRCOSTMINPERCENT = "NCRCOSTMINPERCENT";
        public const string NDRCOSTMIN = "NDRCOSTMIN";
        public const string NDRCOSTMINPERCENT = "NDRCOSTMINPERCENT";
        public const string NGRACEPERIOD = "NGRACEPERIOD";
        public const string NHOLDINGCOST = "NHOLDINGCOST";
        public const string NINTERESTRATE = "NINTERESTRATE";
        public const string NPLEDGECOSTMIN = "NPLEDGECOSTMIN";
        public const string NPLEDGECOSTMINPERCENT = "NPLEDGECOSTMINPERCENT";
        public const string NUNPLEDGECOSTMIN = "NUNPLEDGECOSTMIN";
        public const string NUNPLEDGECOSTMINPERCENT = "NUNPLEDGECOSTMINPERCENT";
    }
}
