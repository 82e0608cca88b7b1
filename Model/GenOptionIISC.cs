/*
 * Holds a second group of general option values: charge and brokerage strings, rate and cost
 * values, depository and exchange codes, and five bool flags. All are public auto-properties with
 * no logic.
 */
namespace Model
{
    public class GenOptionIISC
    {
        public string CSERVICETAX { get; set; }
        public string CCHARGETURNOVER { get; set; }
        public string CSTAMPCHARGE { get; set; }
        public string COTHERCHARGE { get; set; }
        public string CCHARGESTT { get; set; }
        public string CONESIDZALRIFENAGE { get; set; }
        public string CDELIVERYBROKERAGE { get; set; }
        public string CCHARGETURNOVERBROKERAGE { get; set; }
        public string CFOTURNOVERBROKERAGE { get; set; }
        /// <summary>
        /// The N-prefixed rate and cost values are strings, so parsing, and the handling of empty
        /// or non-numeric text, is left entirely to whoever reads them.
        /// </summary>
        public string NINTERESTRATE { get; set; }
        public string NDRCOSTMIN { get; set; }
        public string NDRCOSTMINPERCENT { get; set; }
        public string NCRCOSTMIN { get; set; }
        public string NCRCOSTMINPERCENT { get; set; }
        public string NGRACEPERIOD { get; set; }
        public string NHOLDINGCOST { get; set; }
        public string NPLEDGECOSTMIN { get; set; }
        public string NPLEDGECOSTMINPERCENT { get; set; }
        public string NUNPLEDGECOSTMIN { get; set; }
        public string NUNPLEDGECOSTMINPERCENT { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        /// <summary>
        /// CBENIFICIARYACCOUNT (a string) and CBENACCOUNT (a bool) are separate properties, and
        /// setting one leaves the other unchanged.
        /// </summary>
        public string CBENIFICIARYACCOUNT { get; set; }
        public string CEXCHANGECODE { get; set; }
        /// <summary>
        /// The bool flags default to false, so an object built without setting them reports every
        /// flag as off.
        /// </summary>
        public bool CBENACCOUNT { get; set; }
        public bool CPOAGIVEN { get; set; }
        public bool CRESTRICT { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public bool CMARGINBENIFIT { get; set; }
        public string CDEFAULT { get; set; }
    }
}
