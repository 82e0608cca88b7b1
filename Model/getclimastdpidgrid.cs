/*
 * Holds one grid row of a client's depository account data, almost all as strings, with two bool
 * flags.
 */
namespace Model
{
    public class getclimastdpidgrid
    {
        public string CDPID { get; set; }
        public string CDPNAME { get; set; }
        public string CDPCODE { get; set; }
        public string CBENAC { get; set; }
        public string CDPCDGRID { get; set; }
        public string CDPIDGRID { get; set; }
        public string CBENACNAME { get; set; }
        public string CEXCH { get; set; }
        public string CBENGRAC { get; set; }
        public string CPOA { get; set; }
        public string CRESTRICT { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public string CMB { get; set; }
        /// <summary>
        /// From NPRODUCTCODE on, the N-prefixed fields other than NDefault and NSELECT are strings.
        /// In getclimastdpidmast nFreezeaccount is a bool, so moving NFREEZEACCOUNT between the two
        /// needs an explicit parse.
        /// </summary>
        public string NPRODUCTCODE { get; set; }
        /// <summary>
        /// CDEFAULT is a string and NDefault a bool; they are separate properties, and nothing here
        /// keeps them in agreement.
        /// </summary>
        public string CDEFAULT { get; set; }
        public bool NDefault { get; set; }
        public string CDPTRANSACTIONNO { get; set; }
        public bool NSELECT { get; set; }
        public string CDdpiflag { get; set; }
        public string NDDPIMFTRF { get; set; }
        public string NDDPIPLEDGETRF { get; set; }
        public string NDDPIOFSTRF { get; set; }
        public string NDDPIPAYINTRF { get; set; }
        public string CSTANDINGINSTRUCTION { get; set; }
        public string NFREEZEACCOUNT { get; set; }
    }
}
