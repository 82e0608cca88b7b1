/*
 * Describes one depository account tied to a product code: DP code and id, depository and product
 * names, and several single-value settings held as strings.
 */
namespace Model
{
    public class ModADMDpIdDepository
    {
        /// <summary>
        /// The only numeric member, reading 0 when unset.
        /// </summary>
        public int NPRODCODE { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string cFirmBen { get; set; }
        public string cDefault { get; set; }
        public string CRESTRICTOUTGOING { get; set; }
        public string cExchange { get; set; }
        public string cPOA { get; set; }
        public string cPayoutstatusquo { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CDEPOSITORYNAME { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public string cSelectionstring { get; set; }
    }
}
