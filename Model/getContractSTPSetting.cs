/*
 * Carries one client's settings as a flat set of auto-properties with no behaviour or validation.
 * Every member except nFreezeaccount is a string, so numeric or yes/no values are stored as text
 * and the reader interprets them.
 */
namespace Model
{
    public class getContractSTPSetting
    {
        public string CFIRMNUMBER { get; set; }
        public string CLIENTNAME { get; set; }
        public string CLIENTCODE { get; set; }
        public string CTERMINAL { get; set; }
        public string OWNTRADINGAC { get; set; }
        public string INSTCLIENT { get; set; }
        public string FIICLIENT { get; set; }
        public string WAREHOUSINGCLIENT { get; set; }
        public string TURNOVERTAX { get; set; }
        public string SERVICETAX { get; set; }
        public string STAMPCHARGES { get; set; }
        public string OTHERCHARGES { get; set; }
        public string STTTAXES { get; set; }
        /// <summary>
        /// LINE1 to LINE5 are five separate properties rather than a collection, so code that fills
        /// or prints them has to name each one.
        /// </summary>
        public string LINE1 { get; set; }
        public string LINE2 { get; set; }
        public string LINE3 { get; set; }
        public string LINE4 { get; set; }
        public string LINE5 { get; set; }
        public string STPPROVIDER { get; set; }
        public string CLIENTEXCHCD { get; set; }
        public string FUNDSMANGERCODE { get; set; }
        public string CUSTODIANSEBI { get; set; }
        public string BSECUSTODIAN { get; set; }
        public string NSECUSTODIAN { get; set; }
        public string BSEFOCUSTODIAN { get; set; }
        public string NSEFOCUSTODIAN { get; set; }
        public string MCXCASHCUSTODIAN { get; set; }
        public string MCXFOCUSTODIAN { get; set; }
        public string CPRINTBRANCHCONTRACT { get; set; }
        public string CPRINTBRANCHBILL { get; set; }
        public string CONTDELIVERY { get; set; }
        public string CBANKCODE { get; set; }
        public string CTAXINCL { get; set; }
        public string CSBIREGISTRATION { get; set; }
        public string INSTPAGEBREAK { get; set; }
        public string NSECURRCUSTODIAN { get; set; }
        public string BSECURRCUSTODIAN { get; set; }
        /// <summary>
        /// A bool defaults to false, so an object built without assigning this member reads false,
        /// the same as an explicit false.
        /// </summary>
        public bool nFreezeaccount { get; set; }
    }
}
